/*
 * Captures the current screen as a JPG when the share button is clicked, and passes the saved file
 * to the media share manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using UnityEngine.SocialPlatforms;

public class MenuComponent : MonoBehaviour
{

	[SerializeField]
	Button ShareButton;

	[SerializeField]
	MediaShareManager MediaShareManager;

	public void Start()
	{
		ShareButton.onClick.AddListener(() => {
			StartCoroutine("UpdateShare");
		});
	}

	IEnumerator UpdateShare()
	{
		// ReadPixels needs the frame to be fully rendered, so the capture waits for the end of the
		// frame.
		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0 , 0);
		screenshot.Apply();
		
		string fileName = Application.persistentDataPath + "/shareImage.jpg";
		File.WriteAllBytes(fileName, screenshot.EncodeToJPG());
		Destroy(screenshot);

		MediaShareManager.ShareJPG("Test",fileName, string.Empty, string.Empty);
	}
}
