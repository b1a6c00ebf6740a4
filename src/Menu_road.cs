/*
 * Scrolls the object toward negative Z at 50 units per second and snaps it back to Z = 0 past
 * -100, so the motion loops about every 2 seconds.
 */
using UnityEngine;

public class Menu_road : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        Vector3 temp_position = transform.position;
        temp_position.z = this.transform.position.z - 50 * Time.deltaTime;
        transform.position = temp_position;

        // The reset sets Z to exactly 0 and drops any overshoot.
        if (this.transform.position.z < -100)
        {
            temp_position = transform.position;
            temp_position.z = 0;
            transform.position = temp_position;
        }
    }
}
