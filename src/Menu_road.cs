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
        // Road scrolls toward negative z at 50 units per second.
        float zz = this.transform.position.z - 50 * Time.deltaTime;
        Vector3 temp_position = transform.position;
        temp_position.z = zz;
        transform.position = temp_position;

        // After passing -100 it snaps back to zero, so the road tiling must repeat every 100 units
        // to hide the jump.
        if (this.transform.position.z < -100)
        {
            float ZZ = 0;
            Vector3 TEMP_position = transform.position;
            TEMP_position.z = ZZ;
            transform.position = TEMP_position;
        }
    }
}
