/*
 * Drives the in-level UI: pause and resume, restart, return to the menu and level skipping. Pause
 * and resume switch Time.timeScale, the Controls object, the RCC_Camera component on the main
 * camera and child 3 of the UI-tagged object, in opposite directions. Progress lives in
 * PlayerPrefs as strings: "Level" holds the chosen level number as text, and "LevelN" is non-empty
 * once level N is unlocked. Locker reads those keys to show each level button as locked or
 * unlocked, and Skip, SaveSelectedLevel and next each run it. Scene loads go to build index 0 for
 * the menu and 1 for play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GamePlay : MonoBehaviour
{
    public GameObject Ground;
    public Texture[] groundTextures;
    public GameObject Controls;
    public GameObject runBotton;
    public Sprite run;
    public Sprite stop;
    /// <summary>
    /// Start sets it to false. After each runstop call, true goes with the run sprite and false
    /// with the stop sprite.
    /// </summary>
    public bool checkengine;
    public GameObject message;


    [Space(10)]
    [Header("Level Selection GameObjects")]
    public GameObject[] Levels;
    /// <summary>
    /// Indexed in step with Levels, so it needs at least as many entries. Entry i stands for level
    /// i + 2.
    /// </summary>
    public GameObject[] LockedLevels;
    /// <summary>
    /// Indexed by the saved level number minus one, so level 1 uses entry 0.
    /// </summary>
    public GameObject[] HelpGameObjects;







    // Use this for initialization
    void Start()
    {
       checkengine = false;

        // Any value other than "On" mutes the audio, including a missing key, which reads as
        // empty.
        if (PlayerPrefs.GetString("Audio") != "On")
        {

            transform.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            transform.GetComponent<AudioSource>().mute = false;

        }

        // Time.timeScale is global and Pause sets it to 0, so a scene entered after a pause would
        // otherwise start frozen.
        Time.timeScale = 1;

        Locker();
    }

    // Update is called once per frame
    void Update()
    {
     
    }


    public void Pause()
    {
        Controls.transform.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = false;
        // Child 3 of the UI-tagged object is the same child Resume hides again, so reordering
        // those children changes what opens here.
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(true);
        // At a time scale of 0, WaitForSeconds and Invoke delays stop advancing until Resume sets
        // it back to 1.
        Time.timeScale = 0;

        ADManager.ShowStartappBanner();
        ADManager.GameplayAd();
    }

    public void Locker()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Slot i stands for level i + 2 because level 1 has no entry in these arrays. For
            // example, i = 0 reads "Level2", and a missing key shows the locked object. The two
            // tests are exact opposites, so each slot gets exactly one state.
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

    void focus()
    {
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = true;
          
      
    }

    public void Resume()
    {
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = true;
        Time.timeScale = 1;
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(false);
        Controls.transform.gameObject.SetActive(true);
        // focus enables the camera component again 0.1 s later. Invoke runs on scaled time, which
        // is back at 1 by this point.
        Invoke("focus", 0.1f);
        ADManager.RemoveStartappBanner();

    }



    public void MainMenu()
    {
        ADManager.RemoveStartappBanner();
        // HoldToStart reads this "no" on the next menu load, skips its hold screen and shows the
        // loading screen at once.
        PlayerPrefs.SetString("Hold", "no");
        Application.LoadLevel(0);
    }
    void res()
    {
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = true;

       SceneManager.LoadScene(1);
        ADManager.RemoveStartappBanner();
    }
    public void Restart()
    {
        ADManager.RemoveStartappBanner();
        // Invoke runs on scaled time, so the scale must be 1 first, or a paused game at 0 would
        // never reach res.
        Time.timeScale = 1;
        Invoke("res", 0.1f);
    }

    public void SaveSelectedLevel()
    {
       

        Locker();

        // The clicked button's GameObject name is stored as the level. The buttons must therefore
        // be named with their number, such as "3", for the int.Parse calls in Skip, show and
        // ParkingLot.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);

        SceneManager.LoadScene(1);

    }
    public void Skip()
    {
        // Unlocks the level after the current one: with "Level" = "4", this writes "Level5" =
        // "unlocked". int.Parse throws if "Level" is empty or not a number.
        PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");
        Locker();
        ADManager.RemoveStartappBanner();
    }
    public  void Help()
    {
        StartCoroutine(show());
    }


    IEnumerator show()
    {
        // Shows the current level's help object for three seconds of scaled time. For example,
        // level 2 uses entry 1.
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(true);

        yield return new WaitForSeconds(3);
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(false);

    }

    public void hidead()
    {
        ADManager.RemoveStartappBanner();

    }

    public void next()
    {
        Locker();
    }

    public void runstop()
    {
       // Flips checkengine, shows the sprite for the new state, then hides the message.
       if (checkengine)
        {
            runBotton.GetComponent<Image>().sprite = stop;
            checkengine = false;
        }
        else if (!checkengine)
        {
            runBotton.GetComponent<Image>().sprite = run;
            checkengine = true;
        }
        message.SetActive(false);

        ADManager.RemoveStartappBanner();
    }

}
