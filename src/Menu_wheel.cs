using UnityEngine;

public class Menu_wheel : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        // Spins about local x at 888 degrees per second, independent of the road speed.
        transform.Rotate(888 * Time.deltaTime, 0, 0);
    }
}
