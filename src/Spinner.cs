/*
 * Runs a slot-machine style reel of reward icons that scrolls until a click or a timeout, then
 * tweens the chosen result icon to the centre. StartSpin builds the icons and starts UpdateSpin.
 * UpdateSpin scrolls and wraps the icons, and when stopping it schedules
 * UpdateCallFinishedSpinAction. That coroutine hands the result icon to the caller's callback and
 * deactivates the spinner. Deactivating the spinner also ends the endless UpdateSpin loop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Spinner : MonoBehaviour {
	private Transform ResultIcon;
	[SerializeField] private RewardManager RewardManager;
	[SerializeField] private float SpinTime = 3.0f;
	[SerializeField] private float Speed = 2.0f;
	[SerializeField] private float Size = 500.0f;
	[SerializeField] private Vector3 MaximumScale = Vector3.one;
	[SerializeField] private Vector3 MinimumScale = new Vector3(0.5f, 0.0f, 1.0f);
	[SerializeField] private Vector3 Direction = Vector3.up;
	private List<Transform> IconTable = new List<Transform>();

	public void StartSpin(RewardManager.Reward endResult, Action<GameObject> finishedSpinAction) {
		// The icons are built only on the first spin. Types are added in enum order, so
		// IconTable[(int)type] is the icon just added.
		if (IconTable.Count == 0) {
			for (RewardManager.Reward.Type type = 0; type < RewardManager.Reward.Type.Count; type++) {
				IconTable.Add(Instantiate(RewardManager.GetRewardIconByType(type).Prefab).GetComponent<Transform>());
				IconTable[(int)type].SetParent(GetComponent<Transform>(), true);
			}
		}

		// The previous spin's result icon is destroyed, so only one result icon exists at a time.
		if (ResultIcon != null) {
			Destroy(ResultIcon.gameObject);
		}

		ResultIcon = Instantiate(endResult.Prefab).GetComponent<Transform>();
		ResultIcon.gameObject.SetActive(false);
		ResultIcon.SetParent(GetComponent<Transform>(), true);

		gameObject.SetActive(true);
		StartCoroutine("UpdateSpin", new object[]{ endResult, finishedSpinAction });
	}

	private IEnumerator UpdateSpin(object[] parameterTable) {
		RewardManager.Reward endResult = (RewardManager.Reward) parameterTable[0];
		bool itIsSpinning = true;
		List<Transform> spinTable = new List<Transform>();
		spinTable.AddRange(IconTable);
		ResultIcon.gameObject.SetActive(false);
		ResultIcon.localScale = Vector3.one;
		// Icons are stacked Size apart against Direction; with Size 500 and Direction up, icon 2
		// sits at y -1000.
		for (int i = 0; i < spinTable.Count; i++) {
			spinTable[i].localPosition = -(Direction * i) * Size;
		}

		float spinTimer = 0.0f;
		while (true) {
			// Scale falls with distance from the origin: MaximumScale at the centre down to
			// MinimumScale at 0.75 × Size (375 by default) and beyond.
			foreach (Transform iconTransform in spinTable) {
				float DistanceFromZero = iconTransform.localPosition.magnitude;
                iconTransform.localScale = EasingFunctions.Ease(EasingFunctions.Type.InOut,
																Mathf.Clamp01(DistanceFromZero / (Size * 0.75f)),
																MaximumScale,
																MinimumScale);
			}

			if (itIsSpinning) {
				// Stopping happens once, on a left click or when spinTimer exceeds SpinTime.
				if (Input.GetMouseButtonDown(0) || spinTimer > SpinTime) {
					float stopTime = 2.0f;
					itIsSpinning = false;
					// The result is placed one slot past the last icon, so it scrolls in as the
					// next icon.
					ResultIcon.localPosition = spinTable[spinTable.Count - 1].localPosition - (Direction * Size);
					ResultIcon.gameObject.SetActive(true);
					spinTable.Add(ResultIcon);
					// The reversed index sends the last entry, the result, to the origin. With 5
					// entries, index 4 ends at zero and index 0 ends at 4 × Size along Direction.
					for (int i = 0; i < spinTable.Count; i++) {
						int reverseIndex = spinTable.Count - i - 1;
						spinTable[i].GetComponent<TweenAnimationAnchorTranslation>().StartAnimation(EasingFunctions.Type.Out,
																									spinTable[i].localPosition,
																									(Direction * reverseIndex) * Size,
																									stopTime,
																									0.0f);
					}

					// The callback is delayed by the same stopTime as the tweens, so it fires once
					// the reel has settled.
					StartCoroutine("UpdateCallFinishedSpinAction", new object[]{ stopTime, parameterTable[1] });
				}

				foreach (Transform iconTransform in spinTable) {
					iconTransform.localPosition += Direction * Time.deltaTime * Speed;
				}

				// When the first icon has moved more than Size along Direction, it is moved behind
				// the last icon and rotated to the end of the list, which keeps the reel looping.
				if (Vector3.Dot(spinTable[0].localPosition - (Direction * Size), -Direction) < 0.0f) {
					spinTable[0].localPosition = spinTable[spinTable.Count - 1].localPosition - (Direction * Size);
					spinTable.Add(spinTable[0]);
					spinTable.RemoveAt(0);
				}
			}

			yield return null;
			spinTimer += Time.deltaTime;			
		}
	}

	/// <summary>
	/// Waits stopTime, hands the result icon to the callback, then deactivates the spinner, which
	/// also ends UpdateSpin.
	/// </summary>
	private IEnumerator UpdateCallFinishedSpinAction(object[] parameterTable) {
		yield return new WaitForSeconds((float) parameterTable[0]);
		((Action<GameObject>)parameterTable[1]).Invoke(ResultIcon.gameObject);
		gameObject.SetActive(false);
	}
}
