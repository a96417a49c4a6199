/*
 * Each time this object is enabled, Wait calls ADManager.ShowInterstitial at 1 s and again at 5 s.
 * At 6 s it sets playing and enables the Animator, and Update then activates CarSelection and
 * disables this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


using UnityEngine.UI;





public class LoadingWait : MonoBehaviour
{
    private bool playing;
    public GameObject CarSelection;




    void OnEnable()
    {
        StartCoroutine(Wait());
        // This runs after the coroutine starts, but Wait's first yield keeps it from setting
        // playing before this line.
        playing = false;
       
    }

    // Update is called once per frame
    void Update()
    {
        if (playing)
        {
            CarSelection.SetActive(true);

            transform.gameObject.SetActive(false);

        }

    }



    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        ADManager.ShowInterstitial();
        yield return new WaitForSeconds(4);
        ADManager.ShowInterstitial();
        yield return new WaitForSeconds(1);
        playing = true;
        transform.GetComponent<Animator>().enabled = true;
    }

   

}
