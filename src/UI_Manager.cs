/*
 * Runs the main menu: car selection, level selection and the timed hand-off to scene 1. The
 * current car index starts from the "SelectedVehicle" PlayerPref and moves with Next and Previous.
 * Each of those reruns CarsLocker to set the select button and lock icon, then shows only that
 * car. A car other than 0 counts as unlocked when its "VehicleN" key is non-empty.
 * SaveSelectedVehicleAndAds uses the button label to decide between saving the choice and
 * unlocking the car. Level buttons follow the same "LevelN" keys as GamePlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UI_Manager : MonoBehaviour
{

    [Space(10)]
    [Header("Hello There !! ")]
    public GameObject Ad;



    [Space(10)]
    [Header("Menu GameObjects")]
    public GameObject CarsSelection;
    public GameObject LevelSelection;



    [Space(10)]
    [Header("Car Selection GameObjects")]

    [SerializeField]
    private int CurrentActiveCarIndex;
    public GameObject LockIcon;
    public GameObject SelectButton;
    public GameObject[] AdsResult;
    /// <summary>
    /// Indexed by car number. Car 0 needs no unlock key.
    /// </summary>
    public GameObject[] Cars;


    [Space(10)]
    [Header("Level Selection GameObjects")]
    public GameObject[] Levels;
    public GameObject[] LockedLevels;

    [Space(10)]
    [Header("LoadingScreen")]
    public GameObject LoadingScreen;
  
    public Sprite Selectb;
    public Sprite wachadd;
    // Use this for initialization
    void Start()
    {

        // An empty "Start" key marks the first launch, when audio defaults to on.
        if (PlayerPrefs.GetString("Start") == string.Empty)
        {
            PlayerPrefs.SetString("Audio", "On");
            PlayerPrefs.SetString("Start", "On");
        }
        if (PlayerPrefs.GetString("Audio") != "On")
        {

            transform.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            transform.GetComponent<AudioSource>().mute = false;

        }

        Time.timeScale = 1;

        #region CarSelection
        CurrentActiveCarIndex = PlayerPrefs.GetInt("SelectedVehicle");

        // Only the saved car is switched on here. The others keep their scene state until Next or
        // Previous calls HideInactiveCarsAndShowActiveOnly.
        Cars[CurrentActiveCarIndex].SetActive(true);
        #endregion

        Locker();

        CarsLocker();
    }

    // Update is called once per frame
    void Update()
    {
        // Hides Next on the last car and Previous on the first; for example, with 5 cars Next
        // hides at index 4. The children must be named "Next" and "Previous".
        if (CarsSelection.activeInHierarchy == true)
        {
            if (CurrentActiveCarIndex >= Cars.Length - 1)
                CarsSelection.transform.Find("Next").gameObject.SetActive(false);

            else
                CarsSelection.transform.Find("Next").gameObject.SetActive(true);

            if (CurrentActiveCarIndex <= 0)
                CarsSelection.transform.Find("Previous").gameObject.SetActive(false);

            else
                CarsSelection.transform.Find("Previous").gameObject.SetActive(true);
        }
    }


    #region CarSelection
    void HideInactiveCarsAndShowActiveOnly()
    {
         for (int i = 0; i < Cars.Length; i++)
        {
            if (i != CurrentActiveCarIndex)
            {
                Cars[i].SetActive(false);
            }
        }

        Cars[CurrentActiveCarIndex].SetActive(true);
    }

    void CarsLocker()
    {
        // Car 0 always gets "Select", since both loops below start at index 1.
        if (CurrentActiveCarIndex == 0)
        {
            SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
            SelectButton.GetComponent<Image>().sprite = Selectb;

            LockIcon.SetActive(false);

        }
        // Both loops act only on the slot equal to the current index, so together they set one
        // label: "Watch Ad To Unlock" when the key is empty, "Select" otherwise.
        for (int i = 1; i < Cars.Length; i++)
        {
            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) == string.Empty)
            {
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Watch Ad To Unlock";
                SelectButton.GetComponent<Image>().sprite = wachadd;
               

                LockIcon.SetActive(true);

            }



        }
        for (int i = 1; i < Cars.Length; i++)
        {
            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) != string.Empty)
            {
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
                SelectButton.GetComponent<Image>().sprite = Selectb;

                LockIcon.SetActive(false);


            }



        }

    }




    public void Next()
    {
        if (CurrentActiveCarIndex < Cars.Length - 1)
        {

            CurrentActiveCarIndex++;
        }

        CarsLocker();


        HideInactiveCarsAndShowActiveOnly();
    }
    public void Previous()
    {
        if (CurrentActiveCarIndex > 0)
        {

            CurrentActiveCarIndex--;
        }
        CarsLocker();



        HideInactiveCarsAndShowActiveOnly();
    }


    #endregion

    #region LevelSelection
    void Locker()
    {

        // Same mapping as GamePlay.Locker: slot i shows level i + 2, and a missing key shows the
        // locked object.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (PlayerPrefs.GetString("Level" + (i + 2)) == string.Empty)
            {
                LockedLevels[i].SetActive(true);
                Levels[i].SetActive(false);
            }
            if (PlayerPrefs.GetString("Level" + (i + 2)) != string.Empty)
            {
                LockedLevels[i].SetActive(false);
                Levels[i].SetActive(true);
            }
        }
    }
    #endregion
    public void SaveSelectedVehicleAndAds()
    {
        // The button text doubles as the lock state, so it must match "Select" exactly as
        // CarsLocker writes it.
        if (SelectButton.transform.Find("Text").GetComponent<Text>().text == "Select")
        {
            PlayerPrefs.SetInt("SelectedVehicle", CurrentActiveCarIndex);
            CarsSelection.SetActive(false);
            LevelSelection.SetActive(true);
            print("hello");
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Turning it off and back on restarts the result object, so anything it runs on enable
            // starts again on repeat presses.
            AdsResult[0].SetActive(false);
            AdsResult[0].SetActive(true);
           
        }
        else
        {
            ADManager.GameplayAd();
           
                // Writes the current car's unlock key; for example, index 2 gives "Vehicle2" =
                // "Unlocked". CarsLocker then switches the button to "Select".
                PlayerPrefs.SetString("Vehicle" + CurrentActiveCarIndex, "Unlocked");
                AdsResult[2].SetActive(false);
                AdsResult[2].SetActive(true);
                CarsLocker();
        }
          
    }
    public void SaveSelectedLevel()
    {
        ADManager.ShowInterstitial();

        // Stores the clicked button's name as the level number, which GamePlay and ParkingLot
        // parse as an int.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        LevelSelection.SetActive(false);
        LoadingScreen.SetActive(true);
        // loadwait waits 6 s of scaled time before loading scene 1. Start set the time scale to 1,
        // so the wait advances.
        StartCoroutine(loadwait());

    }

    public void Backad()
    {
        ADManager.ShowCBInterstitial();
        print("back");

    }
    public void RateUs()
    {
        // Opens a store page through the system's URL handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bus.tracks");
    }
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");

    }
    public void More1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");

    }
    public void More2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2&hl=en");

    }
    public void More3()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3&hl=en");

    }
    IEnumerator loadwait()
    {
        yield return new WaitForSeconds(6);
        SceneManager.LoadScene(1);
        ADManager.ShowInterstitial();
    }

    public void Quitad()
    {
        ADManager.GameplayAd();
    }
    public void Exit()
    {
        Application.Quit();
    }

    public void no()
    {
        ADManager.ShowCBInterstitial();
        print("no");
    }

    public void ad1()
    {
    }
    public void ad3()
    {
    }
    public void ad4()
    {
    }
}
