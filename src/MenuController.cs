/*
 * Runs the main menu scene. Start scales fonts to the screen height, picks random textures for the
 * two display cars and enables one wing. Update cycles three cameras and advances a slide-in
 * timer, which OnGUI reads to offset the title and three buttons. Each button spawns a sound and
 * starts a coroutine that quits or loads a scene after a delay.
 */
using System;
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour
{
    public GameObject pushSound;

    public Material CarBody_M_Material;
    public Texture[] CarBody_M_Texture;
    public GameObject car_M_Wings;

    public Material RivalBody_M_Material;
    public Texture[] RivalBody_M_Texture;

    public Camera Camera1, Camera2, Camera3;
    /// <summary>
    /// timer drives the camera cycle and wraps at 6 seconds. timer2 grows to 0.8 seconds and then
    /// holds, which drives the slide-in of the title and buttons.
    /// </summary>
    private float timer, timer2;
    /// <summary>
    /// The screen size is read once in Start, so the OnGUI layout keeps using the size from scene
    /// start.
    /// </summary>
    private int sw, sh;

    public GUIStyle labelStyle1, labelStyle2, labelStyle3, labelStyle4;

    // Use this for initialization
    public void Start()
    {
        sw = Screen.width;
        sh = Screen.height;

        // Font sizes are scaled from a layout 480 pixels high using integer math, so at 960 pixels
        // high, 28 becomes 56.
        labelStyle1.fontSize = 28 * sh / 480;
        labelStyle2.fontSize = 88 * sh / 480;
        labelStyle3.fontSize = 22 * sh / 480;
        labelStyle4.fontSize = 88 * sh / 480;

        int RandomBodyMR;
        // Range with int bounds excludes the maximum, so the index is 0 to 3 and each texture
        // array needs at least four entries.
        RandomBodyMR = UnityEngine.Random.Range(0, 4);
        CarBody_M_Material.mainTexture = CarBody_M_Texture[RandomBodyMR];

        int RandomWing;
        RandomWing = UnityEngine.Random.Range(0, 3);
        string[] StrRandomWing = { "wing1", "wing2", "wing3" };
        // Only one of the three wing children is enabled here, and the others keep the renderer
        // state the scene gives them.
        car_M_Wings.transform.FindChild(StrRandomWing[RandomWing]).GetComponent<Renderer>().enabled = true;

        int RandomBodyMR2;
        RandomBodyMR2 = UnityEngine.Random.Range(0, 4);
        RivalBody_M_Material.mainTexture = RivalBody_M_Texture[RandomBodyMR2];



        // This leaves Camera1 as the only enabled camera of the three until Update takes over.
        Camera2.GetComponent<Camera>().enabled = false;
        Camera3.GetComponent<Camera>().enabled = false;
    }

    // Update is called once per frame
    public void Update()
    {
        timer += Time.deltaTime;
        // This wraps the 6-second cycle, and the branches below give each camera a 2-second slot.
        if (timer > 6)
            timer = 0;

        if (timer < 2)
        {
            Camera1.GetComponent<Camera>().enabled = true;
            Camera2.GetComponent<Camera>().enabled = false;
            Camera3.GetComponent<Camera>().enabled = false;
        }
        else if (timer >= 2 && timer < 4)
        {
            Camera1.GetComponent<Camera>().enabled = false;
            Camera2.GetComponent<Camera>().enabled = true;
            Camera3.GetComponent<Camera>().enabled = false;
        }
        else
        {
            Camera1.GetComponent<Camera>().enabled = false;
            Camera2.GetComponent<Camera>().enabled = false;
            Camera3.GetComponent<Camera>().enabled = true;
        }

        if (timer2 < 0.8f)
            timer2 += Time.deltaTime;
        else
            timer2 = 0.8f;
    }

    public void OnGUI()
    {
        // (0.8 - timer2) / 0.8 falls from 1 to 0 as timer2 rises, so the title slides up into
        // place from one screen height below; at timer2 = 0.4 it sits half a screen lower. This
        // copy is drawn first, 5 pixels right and down, so the next label draws over it. The
        // buttons use the same factor, times the screen width, to slide in from the right.
        GUI.Label(new Rect(sw * 1 / 20 + 5, sh * 5 / 50 + 5 + (0.8f - timer2) / 0.8f * sh, 0, 0), "Drift Battle Racing 3D", labelStyle4);
        GUI.Label(new Rect(sw * 1 / 20, sh * 5 / 50 + (0.8f - timer2) / 0.8f * sh, 0, 0), "Drift Battle Racing 3D", labelStyle2);
        GUI.Label(new Rect(sw * 1 / 2, sh * 49 / 50, 0, 0), "DorraVan", labelStyle3);

        // Close button
        if (GUI.Button(new Rect(sw * 1 / 6 + (0.8f - timer2) / 0.8f * sw, sh * 6 / 8, sw / 6, sh / 8), "EXIT", labelStyle1))
        {
            Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
            // The sound object is created before the delayed action, so it can be heard during the
            // wait.
            StartCoroutine(GoExit());
        }

        // Garage button
        if (GUI.Button(new Rect(sw * 2.5f / 6 + (0.8f - timer2) / 0.8f * sw, sh * 6 / 8, sw / 6, sh / 8), "GARAGE", labelStyle1))
        {
            Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
            StartCoroutine(GoGarage());
        }

        // Go Race button
        if (GUI.Button(new Rect(sw * 4 / 6 + (0.8f - timer2) / 0.8f * sw, sh * 6 / 8, sw / 6, sh / 8), "GO RACE", labelStyle1))
        {
            Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
            StartCoroutine(GoSabMenu());
        }
    }


    // GoExit : The function to quit the application.
    public IEnumerator GoExit()
    {
        // The half-second wait gives the push sound time to play before the app quits.
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    // GoGarage : The function to load level.
    public IEnumerator GoGarage()
    {
        yield return new WaitForSeconds(0.5f);
        // This loads the scene by name, so a scene called Garage must be in the build.
        Application.LoadLevel("Garage");
    }

    // GoSabMenu : The function to load level.
    public IEnumerator GoSabMenu()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("SabMenu");
    }
}
