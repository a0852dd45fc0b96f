/*
 * Shows a reward result. Show sets the description and starts the Spinner with FinishedSpin as its
 * callback. When the spin reports a result icon, UpdateEnding clones it, tweens it together with
 * the label and chat bubble, and after EndingAnimationTime calls the action passed to Show.
 * Disabling the panel destroys the clone and hides the label, title and bubble, so each Show
 * starts from the same state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardPanel : MonoBehaviour
{
    [SerializeField] private Spinner Spinner;

    private GameObject Icon;
    [SerializeField] private Text Label;
    [SerializeField] private TweenAnimationScaling ChatBubble;

    private System.Action FinishedSpnningAction;
    [SerializeField] private GameObject Title;
    [SerializeField] private float EndingAnimationTime = 0.25f;
    [SerializeField] private float IconOffset = 50;

    public void Show(RewardManager.Reward reward, System.Action finishedSpnningAction)
    {
        // Only one pending action is kept; a second Show before the first finishes replaces it.
        FinishedSpnningAction = finishedSpnningAction;

        gameObject.SetActive(true);
        this.Label.text = reward.Description;
        this.Spinner.StartSpin(reward, FinishedSpin);
        this.Title.gameObject.SetActive(true);
    }

    public void OnDisable()
    {
        Destroy(this.Icon);
        this.Label.gameObject.SetActive(false);
        this.Title.gameObject.SetActive(false);
        this.ChatBubble.gameObject.SetActive(false);
    }

    #region Sequencers
    private void FinishedSpin(GameObject resultIcon)
    {
        // StartCoroutine by name passes a single argument, so the time and icon are packed into an
        // array: index 0 is the float duration and index 1 the icon.
        StartCoroutine("UpdateEnding", new object[] { EndingAnimationTime, resultIcon });
    }
    #endregion

    #region Enumerators
    private IEnumerator UpdateEnding(object[] parameterTable)
    {
        // Instantiate the result icon
        Icon = Instantiate((GameObject)parameterTable[1]);
        // true keeps the clone's world position while parenting it under the panel.
        Icon.GetComponent<Transform>().SetParent(GetComponent<Transform>(), true);
        // Shrinks from full to half size while the next tween moves it down by IconOffset (50 by
        // default) from the anchor origin.
        Icon.GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.one, Vector3.one * 0.5f, (float)parameterTable[0]);
        Icon.GetComponent<TweenAnimationAnchorTranslation>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.down * IconOffset, (float)parameterTable[0]);

        // Show label
        this.Label.gameObject.SetActive(true);
        this.Label.GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.one, (float)parameterTable[0]);

        // Show chat bubble
        this.ChatBubble.gameObject.SetActive(true);
        this.ChatBubble.GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.one, (float)parameterTable[0]);

        yield return new WaitForSeconds((float)parameterTable[0]);

        // Called after the same duration as the tweens, so they have finished; Show must receive a
        // non-null action, since it is invoked here without a check.
        FinishedSpnningAction();
    }
    #endregion
}
