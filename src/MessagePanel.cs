/*
 * Shows a modal panel with a title, a description and one pooled button per name. Clicking a
 * button plays a shrink animation, then records that name and hides the panel. Callers poll IsOpen
 * and GetButtonClickedName. The name stays empty until a button closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour {
    [SerializeField]
    private Text TitleLabel = null;
    [SerializeField]
    private Text DescriptionLabel = null;
    [SerializeField]
    private RectTransform ButtonContainerTransform = null;

    private string ButtonClickedName = string.Empty;

    public bool IsOpen() {
        return gameObject.activeSelf;
    }

    public string GetButtonClickedName() {
        return ButtonClickedName;
    }

    public void Show(string title, string description, string[] buttonNameTable) {
        gameObject.SetActive(true);
        TitleLabel.text = title;
        DescriptionLabel.text = description;
        GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.one, 0.5f, 0);
        // The answer is cleared so that a result from an earlier Show is not read again.
        ButtonClickedName = string.Empty;

        //deactivate current buttons
        foreach (RectTransform buttonTransform in ButtonContainerTransform) {
            // All buttons left from an earlier Show are hidden, and CreateButton activates only
            // the ones this message needs.
            buttonTransform.gameObject.SetActive(false);
        }

        //create buttons
        foreach (string buttonName in buttonNameTable) {
            CreateButton(buttonName);
        }
    }

    private GameObject CreateButton(string name) {
        GameObject messageButton = ButtonContainerTransform.GetComponent<PoolComponent>().GetPooledObject();
        messageButton.GetComponentInChildren<Text>().text = name;

        // Pooled buttons keep listeners from earlier uses, so these are cleared to make a click
        // report only this name.
        messageButton.GetComponent<Button>().onClick.RemoveAllListeners();
        messageButton.GetComponent<Button>().onClick.AddListener(() => {
            StartCoroutine("UpdateClose", name);
        });

        messageButton.SetActive(true);
        return messageButton;
    }

    private IEnumerator UpdateClose(string name) {
        //start close animation
        GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.Out, GetComponent<Transform>().localScale, Vector3.zero, 0.25f, 0);
        // The wait matches the 0.25 second animation. The name is set only then, so a caller sees
        // the result in the same frame the panel closes.
        yield return new WaitForSeconds(0.25f);
        ButtonClickedName = name;
        gameObject.SetActive(false);
    }
}
