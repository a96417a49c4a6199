/*
 * Measures how far the bus is parked in this trigger. Each wheel collider named FL, FR, RR or RL
 * adds 0.25 to fill on entry and removes it on exit, so all four inside gives 1. Update copies
 * fill to the progress image and shows FullImage while fill is above 0. On a full bar it unlocks
 * the next level in PlayerPrefs, freezes the bus, shows the UI's first child and hides the Player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


public class ParkingLot : MonoBehaviour
{


    public GameObject bus;
    public Image progress;
    public GameObject FullImage;
    /// <summary>
    /// Quarter steps are exact in binary floating point, so four additions of 0.25 compare equal to
    /// 1 in Update.
    /// </summary>
    float fill;
    public bool stay;
    public bool exit;
    public GameObject player;
    // Use this for initialization
    void Start()
    {
        bus = GameObject.FindGameObjectWithTag("bus");
    }

    // Update is called once per frame
    void Update()
    {
        progress.fillAmount = fill;

        if (fill == 0)
        {
            FullImage.SetActive(false);
        }
        else if (fill > 0)
        {
            FullImage.SetActive(true);
        }

        // Runs once, because resetting fill to 0 drops the progress below 1 on the next frame.
        if (progress.fillAmount == 1)
        {

            // With "Level" = "2", this writes "Level3" = "unlocked", which Locker later reads to
            // show that level's button.
            PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");

            bus.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("Player").transform.gameObject.SetActive(false);
            fill = 0;
            FullImage.SetActive(false);

            ADManager.ShowStartappBanner();
            ADManager.GameplayAd();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "FL")
        {
            fill = fill + .25f;

        }
        if (col.gameObject.name == "FR")
        {
            fill = fill + .25f;

        }
        if (col.gameObject.name == "RR")
        {
            fill = fill + .25f;

        }
        if (col.gameObject.name == "RL")
        {
            fill = fill + .25f;

        }
       
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "FL")
        {
            fill = fill - .25f;

        }
        if (col.gameObject.name == "FR")
        {
            fill = fill - .25f;

        }
        if (col.gameObject.name == "RR")
        {
            fill = fill - .25f;

        }
        if (col.gameObject.name == "RL")
        {
            fill = fill - .25f;

        }
      
    }



}
