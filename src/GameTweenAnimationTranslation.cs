using UnityEngine;

/// <summary>
/// Moves this transform's local position from a start to an end position with easing, driven by
/// Game's time delta.
/// </summary>
public class GameTweenAnimationTranslation : MonoBehaviour
{
	//Element that animates
	Transform MyTransform;

	//Start position for the transform
	Vector3 StartPosition;

	//Target end position that we would like to go to
	Vector3 EndPosition;

	//Type of easing
	EasingFunctions.Type EasingType;

	//Counter for animation
	float Timer = 0.0f;

	float AnimationTime;
	float TimeModifier;

	public void StopAnimation()
	{
		// Jumping the timer to the end stops Update, leaving the transform where it is rather than
		// at the end position.
		Timer = AnimationTime;
	}

    //Starts the animations
	public void StartAnimation(EasingFunctions.Type easeType, Vector3 startPosition, Vector3 endPosition, float time, float startTimer = 0.0f)
	{
		if(MyTransform == null)
		{
			MyTransform = GetComponent<Transform>();
		}

		Timer = startTimer;
		AnimationTime = time;
		// Stored as a reciprocal; e.g. time 0.5 gives 2, so 0.25 s in, the progress is 0.5.
		TimeModifier = 1.0f / time;
		EasingType = easeType;
		MyTransform.localPosition = startPosition;
		StartPosition = startPosition;
		EndPosition = endPosition;
	}
	public void Update ()
	{
		if(Timer < AnimationTime)
		{
			Timer += Game.GetTimeDelta();
			MyTransform.localPosition = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0.0f, 1.0f), StartPosition, EndPosition);

		}
	}
}
