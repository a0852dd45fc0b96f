/*
 * Runs the game's main flow: lives, rewards, the start sequence and colour-swatch changes. Restart
 * stops every coroutine on this component and starts two loops again. One loop changes the swatch
 * as the score rises. The other waits for game over, then restores the base swatch and stops
 * everything, including the swatch loop. UpdateStartGame plays the Play button animation and shows
 * any reward, then starts the walls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class TapAndDodge : MonoBehaviour {
	[SerializeField] private int ScoreIterationSwatchChange = 30;
	[SerializeField] private float TimeToSwithSwatch = 5.0f;
	[SerializeField] private Texture2D SwatchTexture;
	[SerializeField] private Texture2D[] SwatchTextureTable;
	[SerializeField] private PlayButton PlayButton;
	[SerializeField] private Player Player;
	[SerializeField] private WallManager WallManager;
	private int Lives;
	[SerializeField] private RewardView RewardView;

	public int GetLives() {
		return Lives;
	}

	public void SetLives(int lives) {
		Lives = lives;
	}

	public void Start() {
		ColorSwatchManager.PreloadTextures(SwatchTextureTable);
		Restart();
		PlayButton.OnButtonAnimationDownAction.AddListener(() => {
			Player.gameObject.SetActive(true);
		});
	}

	/// <summary>
	/// A null reward changes nothing. The extra-lives types set lives to exactly 1, 2 or 3 rather
	/// than adding. Every non-null reward is passed to WallManager.SetVelocityReward whatever its
	/// type.
	/// </summary>
	public void ApplyReward(RewardManager.Reward reward) {
		if (reward == null)
			return;

		switch (reward.MyType) {
		case RewardManager.Reward.Type.ExtraLives1 :
			SetLives(1);
			break;
		case RewardManager.Reward.Type.ExtraLives2 :
			SetLives(2);
			break;
		case RewardManager.Reward.Type.ExtraLives3 :
			SetLives(3);
			break;
		}

		WallManager.SetVelocityReward(reward);
	}

	public void StartGame(RewardManager.Reward reward) {
		StartCoroutine("UpdateStartGame", new object[]{ reward });
	}

	public void BackToMenu() {
		Player.gameObject.SetActive(false);
	}

	public void StartMenuLoaded() {
		PlayButton.Initialize();
	}

	public void Restart() {
		// All coroutines stop here, including a pending UpdateStartGame, before the two loops
		// restart.
		StopAllCoroutines();
		StartCoroutine("UpdateGameOver");
		StartCoroutine("UpdateColorSwatch");
	}

	private IEnumerator UpdateStartGame(object[] parameterTable) {
		if (PlayButton.gameObject.activeSelf) {
			yield return PlayButton.UpdateAnimation();
		}

		// A null reward skips both the reward and its view and goes straight to the walls.
		if (parameterTable[0] != null) {
			ApplyReward((RewardManager.Reward) parameterTable[0]);
			yield return RewardView.UpdateShow((RewardManager.Reward) parameterTable[0]);
		}

		WallManager.StartFalling();
	}

	private IEnumerator UpdateColorSwatch() {
		Game game = GetComponent<Game>();
		ColorSwatchManager.LoadColorSwatch(SwatchTexture);
		int lastChangeScore = 0;
		List<Texture2D> currentTable = new List<Texture2D>();
		Texture2D previousSwatch = SwatchTexture;

		while (true) {
			// The swatch changes when the score is a multiple of ScoreIterationSwatchChange and is
			// not the score of the last change. With 30 it changes at 30 and 60, but not at 0,
			// because lastChangeScore starts at 0.
			if (game.GetScore() % ScoreIterationSwatchChange == 0 &&
				lastChangeScore != game.GetScore()) {

				// The list is refilled from SwatchTextureTable once empty, so each swatch is used
				// once before any repeats.
				if (currentTable.Count == 0) {
					foreach (Texture2D colorSwatchTexture in SwatchTextureTable) {
						currentTable.Add(colorSwatchTexture);
					}
				}

				int randomIndex;
				// Rerolls while the pick has the same name as the previous swatch, unless only one
				// candidate is left.
				do {
					randomIndex = Random.Range(0, currentTable.Count);
				}
				while(previousSwatch.name == currentTable[randomIndex].name && currentTable.Count > 1);
				previousSwatch = currentTable[randomIndex];

				lastChangeScore = game.GetScore();
				ColorSwatchManager.LerpToColorSwatch(currentTable[randomIndex], TimeToSwithSwatch);
				currentTable.RemoveAt(randomIndex);
			}
			yield return null;
		}
	}

	private IEnumerator UpdateGameOver() {
		Game game = GetComponent<Game>();

		while (!game.IsGameOver())
			yield return null;

		// On game over the base swatch comes back over 1 s. StopAllCoroutines then also ends
		// UpdateColorSwatch, so only Restart resumes both loops.
		ColorSwatchManager.LerpToColorSwatch(SwatchTexture, 1.0f);
		StopAllCoroutines();
	}
}
