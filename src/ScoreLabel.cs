/*
 * Copies Game's score into this object's Text component every frame, from a coroutine started on
 * enable; since Game raises Score one point at a time, the label counts up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreLabel : MonoBehaviour 
{
    [SerializeField] private Game Game;

    #region MonoBehaviour
    public void OnEnable()
    {
        StartCoroutine("UpdateScore");
    }
    #endregion

    #region Enumerators
    private IEnumerator UpdateScore()
    {
        Text label = GetComponent <Text>() ;
        while(true)
        {
            label.text = Game.GetScore().ToString();
            yield return null;
        }
    }
    #endregion
}
