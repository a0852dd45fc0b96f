/*
 * Runs a one-second countdown shown in a text label, then marks the Game component on the same
 * object as over; Restart begins the countdown again from one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TestGame : MonoBehaviour {

	[SerializeField]
	Text Text;

	public void Start()
	{
		StartCoroutine("UpdateTimer");
	}

	public void Restart()
	{
		StopCoroutine("UpdateTimer");
		StartCoroutine("UpdateTimer");
	}

	IEnumerator UpdateTimer()
	{
		float timer = 1f;

		while (timer > 0f)
		{
			Text.text = timer.ToString("F");

			timer -= Time.deltaTime;

			yield return null;
		}

		Text.text = "0";

		GetComponent<Game>().SetIsGameOver(true,true);
	}
}
