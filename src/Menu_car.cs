using UnityEngine;

public class Menu_car : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        // Sways the car between x = -1 and 1, one cycle about every 6.3 seconds.
        float CarX = 0 + (Mathf.Sin(Time.time * 1f) * 1f);
        Vector3 temp_position = transform.position;
        temp_position.x = CarX;
        transform.position = temp_position;
    }
}
