/*
 * Tracks which wheels of a vehicle are inside this trigger: OnTriggerStay sets a flag per wheel
 * tag, and OnTriggerExit clears it. Start finds "refuler" and "Ground1" by name and hides refuler
 * and parkm. The coroutines show parkm for a few seconds, and P1false also shows refuler and then
 * hides Ground1. Success is static, so every Parking instance shares it, and each instance's Start
 * resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



public class Parking : MonoBehaviour
{

    public bool FrontLeft;
    public bool FrontRight;
    public bool RearLeft;
    public bool RearRight;
    public static bool Success;
    public GameObject parking1;
    public GameObject refuler;


    public bool successcounter1;
    public bool successcounter2;
    public bool successcounter3;
    string currentlevel;
    public string currentparking;
    public GameObject parkm;

    void Start()
    {
        // GameObject.Find returns only active objects, so "refuler" must be active when this runs.
        // Start hides it a few lines later.
        refuler = GameObject.Find("refuler");

        parking1 = GameObject.Find("Ground1");

        Success = false;
        StartCoroutine(Blink());

        parkm.SetActive(false);
        refuler.SetActive(false);
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs on every physics step while a collider stays inside, so the flags are reasserted each
    /// step rather than counted.
    /// </summary>
    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == "WheelFR")
        {
            // Only the front-right wheel records which spot this is.
            currentparking = gameObject.name;
            FrontRight = true;
        }


        if (col.gameObject.tag == "WheelFL")
        {
            FrontLeft = true;
        }
       
        if (col.gameObject.tag == "WheelRR")
        {
            RearRight = true;
        }
       
        if (col.gameObject.tag == "WheelRL")
        {
            RearLeft = true;
        }
       

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "WheelFR")
        {
            FrontRight = false;
        }
        

        if (col.gameObject.tag == "WheelFL")
        {
            FrontLeft = false;
        }
        
        if (col.gameObject.tag == "WheelRR")
        {
            RearRight = false;
        }
       
        if (col.gameObject.tag == "WheelRL")
        {
            RearLeft = false;
        }
    }

   


    IEnumerator Blink()
    {
        yield return new WaitForSeconds(.5f);
    }


    IEnumerator P1false()
    {
       
        parkm.SetActive(true);
        refuler.SetActive(true);
        yield return new WaitForSeconds(4);
        parkm.SetActive(false);
      
        parking1.SetActive(false);
    }

    IEnumerator P2false()
    {
      
        parkm.SetActive(true);

        yield return new WaitForSeconds(4);
        parkm.SetActive(false);
       
    }
    IEnumerator parkme()
    {
        parkm.SetActive(true);

        yield return new WaitForSeconds(5);
        parkm.SetActive(false);
    }

    
}
