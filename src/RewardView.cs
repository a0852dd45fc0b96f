using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardView : MonoBehaviour 
{
    public IEnumerator UpdateShow(RewardManager.Reward reward)
    {
        // Create reward icon
        GameObject rewardIcon = Instantiate(reward.Prefab);
        RectTransform rewardIconTransform = rewardIcon.GetComponent<RectTransform>();
        rewardIcon.GetComponent<Transform>().SetParent(GetComponent<Transform>(), false);
        TweenAnimationAnchorTranslation rewardIconTweenAnimation = rewardIcon.GetComponent<TweenAnimationAnchorTranslation>();
        rewardIcon.SetActive(false);

        TweenAnimationScaling tweenAnimation = GetComponent<TweenAnimationScaling>();
        yield return new WaitForSeconds(1);

        // Grow
        tweenAnimation.StartAnimation(EasingFunctions.Type.OutElastic, new Vector3(1, 0, 1), Vector3.one, 0.25f);
        rewardIcon.SetActive(true);

        // Translate in.
        rewardIconTweenAnimation.StartAnimation(EasingFunctions.Type.Out, Vector3.left * rewardIconTransform.rect.width * 1.5f, Vector3.left * 50.0f, 0.25f);

        // Reached destination, hold for a little bit and then translate off
        yield return new WaitForSeconds(0.2f);
        rewardIconTweenAnimation.StartAnimation(EasingFunctions.Type.Regular, rewardIconTransform.anchoredPosition, Vector3.right * 50.0f, 1.0f);

        // We kept them for a while, let's put them off.
        yield return new WaitForSeconds(1);
        rewardIconTweenAnimation.StartAnimation(EasingFunctions.Type.In, rewardIconTransform.anchoredPosition, Vector3.right * rewardIconTransform.rect.width * 1.5f, 0.25f, 0.05f);

        // Wait for transition to be done
        yield return new WaitForSeconds(0.25f);
        tweenAnimation.StartAnimation(EasingFunctions.Type.In, Vector3.one, new Vector3(1, 0, 1), 0.25f);
        yield return new WaitForSeconds(0.25f);

        // Destroy the rewardIcon
        Destroy(rewardIcon);
    }
}
