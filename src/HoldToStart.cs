/*
 * Runs the press-and-hold start screen. Down starts fillip, which drains i, the image fill and the
 * canvas group alpha together, then swaps this object for the loading screen. Start reads
 * PlayerPrefs first: "Loader" = "no" writes first-run defaults. "Hold" = "no", which
 * GamePlay.MainMenu writes, skips the hold screen at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HoldToStart : MonoBehaviour
{
    public Image img;
    public bool Pressed;
    public CanvasGroup start;
    public GameObject LoadingScreen;

    public float i = 1;
    // Use this for initialization
    void Start()
    {
        #region Loader
        if (PlayerPrefs.GetString("Loader") == "no")
        {
            PlayerPrefs.SetString("Hold", "Yes");
            PlayerPrefs.SetString("Loader", "Yes");
            PlayerPrefs.SetInt("SelectedVehicle", 0);
        }
        #endregion Loader

        #region loading

        if (PlayerPrefs.GetString("Hold") == "no")
        {
            LoadingScreen.SetActive(true);
            PlayerPrefs.SetString("Hold", "Yes");
            transform.gameObject.SetActive(false);
            ADManager.ShowStartappBanner();
        }
        #endregion loading
        i = 1;
        Pressed = false;
    }

    // Update is called once per frame
    void Update()
    {
    }


    IEnumerator fillip()
    {
        while (img.fillAmount > 0)
        {
            // A step of 0.02 every 0.01 s takes about 50 steps from 1 down to 0. The loop ends
            // once the image's fillAmount, which Image clamps to 0–1, reaches 0.
            i -= 0.02f;
            start.alpha = i;
            img.fillAmount = i;
            yield return new WaitForSeconds(.01f);

        }

        LoadingScreen.SetActive(true);

        transform.gameObject.SetActive(false);
    }
    public void Down()
    {
        StartCoroutine(fillip());
    }

    public void UP()
    {
      
    }
}
