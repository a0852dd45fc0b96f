/*
 * Shakes the camera for 60 frames with a random offset that shrinks each frame, and also lets the
 * S key trigger a shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoBehaviour 
{
    #region MonoBehaviour
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Shake();
        }
    }
    #endregion

    public void Shake()
    {
        // Stopping first restarts the shake at full strength instead of running two shakes that
        // fight over the position.
        StopCoroutine("UpdateShake");
        StartCoroutine("UpdateShake");
    }

    #region Enumerators
    public IEnumerator UpdateShake()
    {
        float shakeDistance = 0.2f;
        for (int shakeIndex = 0; shakeIndex < 60; shakeIndex++)
        {           
            // The offset has length shakeDistance: 0.2, then 0.19, falling to about 0.0097 on the
            // last frame.
            GetComponent<Transform>().localPosition = Random.insideUnitCircle.normalized * shakeDistance;
            GetComponent<Transform>().localPosition += Vector3.back * 10;
            yield return null;
            shakeDistance *= 0.95f;
        }
        // Restores the rest position, keeping z at -10.
        GetComponent<Transform>().localPosition = Vector3.back * 10;

    }
    #endregion
}
