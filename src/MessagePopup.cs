using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    [SerializeField] private Text Label;
    [SerializeField] private TweenAnimationAnchorTranslation TweenAnimationAnchorTranslation; 
    #region Interface
    public void Show(string message)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine("UpdateAnimation", message);
    }
    #endregion

    #region Enumerators
    private IEnumerator UpdateAnimation(string message)
    {
        // Update the message
        Label.text = message;

        // Animate in.
        this.TweenAnimationAnchorTranslation.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.down * Screen.height, Vector3.zero, 0.5f);
        
        // Wait for the animation to be done
        yield return new WaitForSeconds(0.5f);

        // Update the input
        StartCoroutine("UpdateInput");

        // Wait some time
        yield return new WaitForSeconds(5.0f);

        // Animate out to notify that there was no input
        StartCoroutine("UpdateHide");
    }

    private IEnumerator UpdateInput()
    {
        while (true)
        {
            yield return null;
            if (Input.GetMouseButtonUp(0))
            {
                StartCoroutine("UpdateHide");
                break;
            }
        }
    }

    private IEnumerator UpdateHide()
    {
        // Stop
        StopCoroutine("UpdateAnimation");
        StopCoroutine("UpdateInput");

        // Animate out
        this.TweenAnimationAnchorTranslation.StartAnimation(EasingFunctions.Type.In, this.TweenAnimationAnchorTranslation.GetComponent<Transform>().localPosition, Vector3.down * Screen.height, 0.5f);

        // Wait for the animation to be done
        yield return new WaitForSeconds(0.5f);

        // We were out all this time!
        gameObject.SetActive(false);
    }
    #endregion
}
