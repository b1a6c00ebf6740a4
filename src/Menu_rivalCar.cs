/*
 * Moves the object back and forth on X and Z, each axis following its own sine wave set in the
 * inspector, while Y is left unchanged.
 */
using UnityEngine;

public class Menu_rivalCar : MonoBehaviour
{
    public float positionX;
    public float timeX;
    public float widthX;
    public float positionZ;
    public float timeZ;
    public float widthZ;

    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        // The position is centre plus sine times amplitude. With timeX 2 and widthX 3, X swings
        // between positionX - 3 and positionX + 3 every π seconds.
        float RivalCarX = positionX + (Mathf.Sin(Time.time * timeX) * widthX);
        Vector3 temp_position = transform.position;
        temp_position.x = RivalCarX;
        transform.position = temp_position;

        float RivalCarZ = positionZ + (Mathf.Sin(Time.time * timeZ) * widthZ);
        temp_position = transform.position;
        temp_position.z = RivalCarZ;
        transform.position = temp_position;
    }
}
