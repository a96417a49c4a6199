using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


/// <summary>
/// Counts wheels in the bay: each of FL, FR, RR and RL adds 0.25, so 4 wheels give a fill of 1 and
/// finish the level.
/// </summary>
public class ParkingLot : MonoBehaviour
{


    public GameObject bus;
    public Image progress;
    public GameObject FullImage;
    float CFS;
    public bool stay;
    public bool exit;
    public GameObject player;
    // Use this for initialization
    void Start()
    {
        // There must be an object tagged "bus" with a Rigidbody.
        bus = GameObject.FindGameObjectWithTag("bus");
    }

    // Update is called once per frame
    void Update()
    {
        progress.fillAmount = CFS;

        // Exact comparisons hold because 0.25 steps are exact in float: 0.25 × 4 = 1.0 with no
        // rounding.
        if (CFS == 0)
        {
            FullImage.SetActive(false);
        }
        else if (CFS > 0)
        {
            FullImage.SetActive(true);
        }

        // Runs once, because resetting CFS to 0 drops the fill below 1 on the next frame.
        if (progress.fillAmount == 1)
        {

            // Unlocks the next level, for example "Level" = "2" writes "Level3".
            PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");

            // Making the bus kinematic stops it in place, and the first child of "UI" is the
            // completion panel.
            bus.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("Player").transform.gameObject.SetActive(false);
            CFS = 0;
            FullImage.SetActive(false);

            ADManager.ShowStartappBanner();
            ADManager.GameplayAd();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "FL")
        {
            CFS = CFS + .25f;

        }
        if (col.gameObject.name == "FR")
        {
            CFS = CFS + .25f;

        }
        if (col.gameObject.name == "RR")
        {
            CFS = CFS + .25f;

        }
        if (col.gameObject.name == "RL")
        {
            CFS = CFS + .25f;

        }
       
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "FL")
        {
            CFS = CFS - .25f;

        }
        if (col.gameObject.name == "FR")
        {
            CFS = CFS - .25f;

        }
        if (col.gameObject.name == "RR")
        {
            CFS = CFS - .25f;

        }
        if (col.gameObject.name == "RL")
        {
            CFS = CFS - .25f;

        }
      
    }



}
