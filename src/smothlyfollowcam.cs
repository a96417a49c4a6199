/*
 * Moves this camera between the car positions in Cars. next and previous each restart a coroutine
 * that changes the index by one, then lerps from the camera's current position to that car's over
 * 1.5 seconds. Each frame it also copies the rotation of a Camera on that car. The index and
 * target are fields shared by both directions, so a move either way continues from the last chosen
 * car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class smothlyfollowcam : MonoBehaviour
{

    public GameObject[] Cars;
    int CurrentActiveCarIndex;

    Vector3 targetPosition;
    const float MOVEMENT_TIME = 1.5f;
    // Use this for initialization
    void Start()
    {

    }

    void Targetcars()
    {
        // Increments only while the index is 3 or less, so it stops at 4 and Cars needs at least
        // five entries. Each car needs a Camera component for the rotation copy.
        if (CurrentActiveCarIndex <= 3)
        {
            CurrentActiveCarIndex = CurrentActiveCarIndex + 1;

            targetPosition = Cars[CurrentActiveCarIndex].transform.position;


        }
    }
    void PreviousCar()
    {
        // Decrements only while the index is at least 1, so it stops at 0.
        if (CurrentActiveCarIndex >= 1)
        {
            CurrentActiveCarIndex = CurrentActiveCarIndex - 1;

            targetPosition = Cars[CurrentActiveCarIndex].transform.position;


        }
    }

    IEnumerator MoveObject()
    {
        Vector3 currentPosition = this.transform.position;

        Targetcars();



        float currentTime = 0f;
        while (currentTime <= MOVEMENT_TIME)
        {
            // Runs from 0 toward 1; for example, 0.75 s gives 0.5, the halfway point.
            // Time.deltaTime is scaled, so the move halts while the time scale is 0.
            float movementFactor = currentTime / MOVEMENT_TIME;

            this.transform.position = Vector3.Lerp(currentPosition, targetPosition, movementFactor);

            GetComponent<Camera>().transform.rotation = Cars[CurrentActiveCarIndex].gameObject.GetComponent<Camera>().transform.rotation;
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator PreviousObject()
    {
        Vector3 currentPosition = this.transform.position;

        PreviousCar();



        float currentTime = 0f;
        while (currentTime <= MOVEMENT_TIME)
        {
            float movementFactor = currentTime / MOVEMENT_TIME;

            this.transform.position = Vector3.Lerp(currentPosition, targetPosition, movementFactor);

            GetComponent<Camera>().transform.rotation = Cars[CurrentActiveCarIndex].gameObject.GetComponent<Camera>().transform.rotation;
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    public void next()
    {
        // A new press stops the move under way, so only one move runs, from where the camera is now.
        StopAllCoroutines();
        StartCoroutine("MoveObject");
    }
    public void previous()
    {
       
        StopAllCoroutines();
        StartCoroutine("PreviousObject");
    }
}
