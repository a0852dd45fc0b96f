/*
 * Moves a decorative sprite downward in an endless loop. Its speed and size follow the wall's
 * normalised speed, and each pass adds small random extras. UpdateMovement starts each time the
 * object is enabled and fades the sprite in. On each frame it moves and rescales the sprite, and
 * once it falls below ResetYPosition it wraps it back to the top. Restart replays the fade-in.
 */
using UnityEngine;
using System.Collections;

public class Trail : MonoBehaviour {
	private float AdditionalSpeed;
	[SerializeField] private WallManager Wall;
	private float StartXPosition;
	[SerializeField] private float MinimumX = -0.2f;
	[SerializeField] private float MaximumX = 0.2f;
	[SerializeField] private float MinimumXScale = 0.5f;
	[SerializeField] private float MaximumXScale = 1.0f;
	[SerializeField] private float MinimumYScale = 0.5f;
	[SerializeField] private float MaximumYScale = 1.0f;
	[SerializeField] private float RestartYPosition = 7.0f;
	[SerializeField] private float ResetYPosition = -7.0f;
	[SerializeField] private float MinimumAlpha = 0.05f;
	[SerializeField] private float MaximumAlpha = 0.1f;

	public void Start() {
		
	}

	public void OnEnable() {
		// The movement coroutine starts on every enable.
		StartCoroutine("UpdateMovement");
	}

	/// <summary>
	/// Fades in from transparent to a random alpha between MinimumAlpha and MaximumAlpha over 5 s.
	/// </summary>
	public void Restart() {
		GetComponent<GameTweenAnimationColor>().StartAnimation(EasingFunctions.Type.Regular,
															   new Color(1.0f, 1.0f, 1.0f, 0.0f),
															   new Color(1.0f, 1.0f, 1.0f, Random.Range(MinimumAlpha, MaximumAlpha)),
															   5.0f);
	}

	private IEnumerator UpdateMovement() {
		Transform myTransform = GetComponent<Transform>();
		// The base x is read from the current position at each enable, and the random offset is
		// added on top of it.
		StartXPosition = myTransform.localPosition.x;
		myTransform.localPosition = new Vector3(StartXPosition + Random.Range(MinimumX, MaximumX),
												myTransform.localPosition.y + Random.Range(0.0f, 0.1f),
												0.0f);
		GetComponent<GameTweenAnimationColor>().StartAnimation(EasingFunctions.Type.Regular,
															   new Color(1.0f, 1.0f, 1.0f, 0.0f),
															   new Color(1.0f, 1.0f, 1.0f, Random.Range(MinimumAlpha, MaximumAlpha)),
															   5.0f);
		// Each trail gets its own small random speed and scale extras so trails do not move in
		// lockstep.
		AdditionalSpeed = Random.Range(0.0f, 0.1f);
		float extraScaleRandom = Random.Range(0.0f, 0.1f);

		while(true) {
			// Mathf.Lerp clamps its t, so the base speed stays between 1 and 3. At a normalised
			// speed of 0.5 it is 2 plus AdditionalSpeed.
			myTransform.localPosition += Vector3.down * Game.GetTimeDelta() * (Mathf.Lerp(1.0f, 3.0f, Wall.GetNormalizedSpeed()) + AdditionalSpeed);
			myTransform.localScale = new Vector3(Mathf.Lerp(MinimumXScale, MaximumXScale, Wall.GetNormalizedSpeed()) + extraScaleRandom,
												 Mathf.Lerp(MinimumYScale, MaximumYScale, Wall.GetNormalizedSpeed()) + extraScaleRandom,
												 1.0f);
			// On wrapping, alpha is set directly rather than tweened, and new speed and scale
			// extras are drawn.
			if (myTransform.localPosition.y < ResetYPosition) {
				myTransform.localPosition = new Vector3(StartXPosition + Random.Range(MinimumX, MaximumX), RestartYPosition + Random.Range(0.0f, 0.1f), 0.0f);
				GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, Random.Range(MinimumAlpha, MaximumAlpha));
				AdditionalSpeed = Random.Range(0.0f, 0.1f);
				extraScaleRandom = Random.Range(0.0f, 0.1f);
			}
			yield return null;
		}
	}
}
