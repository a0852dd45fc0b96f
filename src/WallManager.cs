using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves pooled wall sections down, recycles the lowest once it leaves view, and scales speed, wall
/// size and gap along the difficulty curves.
/// </summary>
public class WallManager : MonoBehaviour 
{
	//How many columns of walls do we have
	int ColumnCount = 3;

	//How many rows of walls do we have
	int RowCount = 5;

	//Queue of upcoming wall section types, each entry is an index into the wall section pools
	List<int> PathTable = new List<int>();

	//List of wall prefabs
	[SerializeField]
	GameObject[] WallSectionPrefabTable;

	/// <summary>
	/// The list where we instatiated the wall pieces and store them.
	/// </summary>
	List<Transform> WallSectionTable = new List<Transform>();

	float Speed;

    //Y position where the walls are spawned
	[SerializeField]
	float StartYPosition = 10.0f;

	float MaximumVelocityReward;
	float RestChanceDecrease = 0.5f;
	float RestChanceIncrease = 0.05f;

	//How many wall sections at one time could be on the screen at most...
	int MaximumWalls = 3;

	/// <summary>
	/// Since we dont want to keep allocating and deallocation elements we pool the wall pieces. The list two dimensional, the first element
	/// corespond to the element in the WallSectionPrefabTable so we know what pieces to spawn
	/// </summary>
	List<List<GameObject>> WallSectionPoolTable = new List<List<GameObject>>();

	//Unity loves its scriptable objects.
	//Serializes all the values for how difficulty should scale thorugh the level
	//* Speed
	//* Wall size
	//* Size between walls
	[SerializeField]
	DifficultyScriptableObject Difficulty;

	//Transforms of the player parts, used for the collision detection.
	//Currently just loopup table of the transforms of the girl.
	[SerializeField]
	Transform[] PlayerPartTransformTable;

	//Game element
	//Used for faster access of game functions
	[SerializeField]
	private Game Game;

	public float GetNormalizedSpeed()
	{
		// Maps Speed to 0..1 between start and end speed; e.g. start 4, end 8, speed 6 gives 0.5.
		// Start and end speed must differ.
		return (Speed - Difficulty.StartSpeed) / (Difficulty.EndSpeed - Difficulty.StartSpeed);
	}

	//Sets the velocity reward from a wall breackthorugh power up.
	public void SetVelocityReward (RewardManager.Reward reward)
	{
		switch (reward.MyType)
		{
			case RewardManager.Reward.Type.Velocity:
				// Kept until Restart sets it back to zero; at speed difficulty 1 it scales wall
				// velocity by 0.85.
				MaximumVelocityReward = 0.15f;
				break;
		}
	}
	public void Start ()
	{
        //Parent transform for the pooled wall sections
        Transform thisTransform = GetComponent<Transform>();
        WallSectionPoolTable = new List<List<GameObject>>();

		//Fills a pool for every wall prefab
		for (int i = 0; i < WallSectionPrefabTable.Length; i++)
		{
			WallSectionPoolTable.Add(new List<GameObject>());

			for (int j = 0; j < 10; j++)
			{
				GameObject createdElement = GameObject.Instantiate(WallSectionPrefabTable[i]);
				createdElement.GetComponent<Transform>().SetParent(thisTransform);
				WallSectionPoolTable[WallSectionPoolTable.Count - 1].Add(createdElement);
				// GetComponentsInChildren skips inactive objects by default, so the section is
				// active while Initialize finds its pieces, then hidden until fetched.
				createdElement.SetActive(true);
				createdElement.GetComponent<WallSection>().Initialize(0.0f, 1.0f, Vector3.zero, PlayerPartTransformTable, Game);
				createdElement.SetActive(false);
			}
		}

		Restart();
	}

	//Restarts the wall manager
	//Called on reseting the state (duh), restarting the level
	public void Restart ()
	{
        MaximumVelocityReward = 0.0f;

        //Iterates thorugh all the wall sections and disable them all
        for (int i = 0; i < WallSectionTable.Count; i++)
		{
			WallSectionTable[i].gameObject.SetActive(false);
		}
        
		WallSectionTable.Clear();

        //Forces the coroutines off
        StopAllCoroutines();
	}

	public void StartFalling ()
	{
        //Forcefully shuts the coroutines off
		StopAllCoroutines();

        //Startning the coroutines
		StartCoroutine("UpdateTrack");
		// UpdateTrack must start first: a coroutine runs to its first yield at once, so PathTable
		// is filled before UpdateWall fetches sections.
		StartCoroutine("UpdateWall");
	}

	WallSection FetchNewWallSection ()
	{
		// Path entries range from 0 to ColumnCount - 1, so at least ColumnCount prefab pools are
		// needed, and PathTable must not be empty here.
		List<GameObject> list = WallSectionPoolTable[PathTable[0]];
		PathTable.RemoveAt(0);

		//Gets the first wall section
		GameObject go = list[0];

		//Removes it from the pool and moves it to the end of the list ensuring that its least
		//likely we are a chosen one again.
		list.Add(go);
		list.RemoveAt(0);


		//Return the wall section, will not be null;
		return go.GetComponent<WallSection>();
	}

    //Coroutine function
	//This update tracks where the wall spaces are
	IEnumerator UpdateTrack ()
	{
		//First variable determines if its likely that we should add more or less walls.
		//If there was a hit the last variable will help decide the next type of wall
		float restChance = 0.0f;

		while (true)
		{
			// Keeps RowCount * 4, that is 20, columns queued ahead.
			while (PathTable.Count < (RowCount * 4))
			{
				float chance = Random.Range(0.0f, 1.0f);
				int openPath;
				// A repeat of the previous column is kept only when chance is at or below
				// restChance; otherwise it rerolls.
				do
				{
					openPath = Random.Range(0, ColumnCount);

					//Keep rolling until you roll outside of predetermined area
				}while(PathTable.Count > 0 && openPath == PathTable[PathTable.Count - 1] && chance > restChance);

				//Decreases the rest chance of the thing
				if(PathTable.Count > 0 && openPath == PathTable[PathTable.Count - 1])
				{
					// Each change of column adds 0.05 and a repeat takes 0.5 off, floored at 0;
					// e.g. after 10 changes a rolled repeat is kept half the time.
					restChance = Mathf.Max(0.0f, restChance - RestChanceDecrease);
				}else
				{
					restChance += RestChanceIncrease;
				}
				
				PathTable.Add(openPath);
			}

			yield return null;
		}
	}

    //Moves the walls and spawns new ones
    //This one is a bit complicatie and I'll comment most of the lines.
	IEnumerator UpdateWall ()
	{
        //Just difficulty in generall
		float difficulyTimer = 0.0f;

        //Fetching the transfrom of the this component
		Transform myTransform = GetComponent<Transform>();

        //Start values of the difficulty curves
		float speedDifficulty = Difficulty.SpeedDifficultyCurve.Evaluate(0.0f);

		float gapDifficulty = Difficulty.GapDifficultyCurve.Evaluate(0.0f);

		float wallSizeDifficulty = Difficulty.WallSizeDifficultyCurve.Evaluate(0.0f);

        //Uses the unity lerp to determine the start speed of this
		Speed = Mathf.Lerp(Difficulty.StartSpeed, Difficulty.EndSpeed, speedDifficulty);
		// Displacement per frame, since delta time is folded in; e.g. reward 0.15 at speed
		// difficulty 1 moves walls at 0.85 of Speed.
		Vector3 velocity = Vector3.down * Game.GetTimeDelta() * Speed * Mathf.Lerp(1.0f, 1.0f - MaximumVelocityReward, speedDifficulty);

		
		// Sections stack up from StartYPosition one gap apart; e.g. start 10, size 2, gap 1 gives
		// 10, 13, 16.
		for (int i = 0; i < MaximumWalls; i++)
		{
			//Lerps the sizes from the difficualty curves
			float size = Mathf.Lerp(Difficulty.StartWallSize, Difficulty.EndWallSize, wallSizeDifficulty);
			float gap = Mathf.Lerp(Difficulty.StartGap, Difficulty.EndGap, gapDifficulty);

			//Gets a new wall section
			WallSection wallSection = FetchNewWallSection();

			//Adds it to the track
			WallSectionTable.Add(wallSection.GetComponent<Transform>());

			//Activates it so it appears on the stage
			wallSection.gameObject.SetActive(true);

			//Initializes the wall
			wallSection.Initialize(GetNormalizedSpeed(), size, new Vector3(0.0f, StartYPosition + i * (size) + (i * gap), 0.0f), PlayerPartTransformTable, Game);
		}

		float difficultLoop = 0.0f;


        //Main update loop
		while(true)
		{
			//Just difficulties
			difficulyTimer += Game.GetTimeDelta();
			// After one full pass difficultLoop stays 1, so later curve samples run from 1 to 2;
			// e.g. 60 s curves at 90 s evaluate at 1.5.
			if(difficulyTimer > Difficulty.TimeToCompleteCurves)
			{
				difficultLoop = 1.0f;
			}
			speedDifficulty = Difficulty.SpeedDifficultyCurve.Evaluate(difficultLoop + ((difficulyTimer % Difficulty.TimeToCompleteCurves) / Difficulty.TimeToCompleteCurves));
			gapDifficulty = Difficulty.GapDifficultyCurve.Evaluate(difficultLoop + ((difficulyTimer % Difficulty.TimeToCompleteCurves) / Difficulty.TimeToCompleteCurves));
			wallSizeDifficulty = Difficulty.WallSizeDifficultyCurve.Evaluate(difficultLoop + ((difficulyTimer % Difficulty.TimeToCompleteCurves) / Difficulty.TimeToCompleteCurves));

			Speed = Mathf.Lerp(Difficulty.StartSpeed, Difficulty.EndSpeed, speedDifficulty);
			velocity = Vector3.down * Game.GetTimeDelta() * Speed * Mathf.Lerp(1.0f, 1.0f - MaximumVelocityReward, speedDifficulty);

			//Update the wall sections positions
			for (int i = 0; i < WallSectionTable.Count; i++)
			{
				WallSectionTable[i].localPosition += velocity;
			}

			//Adds a new wall if the first section is past the screen
			//-8.0 is where the walls leave the gameplay camera, so removal isn't triggered until out of the visible area
			if(WallSectionTable[0].localPosition.y < -8.0f)
			{
                Vector3 highestPosition;

				//Disables the old element	
				WallSectionTable[0].gameObject.SetActive(false);
				// Removing index 0 keeps the list ordered bottom to top, and only one section is
				// recycled per frame.
				WallSectionTable.RemoveAt(0);

				//Lerps the sizes from the difficualty curves
				float size = Mathf.Lerp(Difficulty.StartWallSize, Difficulty.EndWallSize, wallSizeDifficulty);
				float gap = Mathf.Lerp(Difficulty.StartGap, Difficulty.EndGap, gapDifficulty);

                //Sets up the new position of wall section
				highestPosition = WallSectionTable[WallSectionTable.Count -1].GetComponent<Transform>().localPosition;
				// The new section sits one gap above the top of the highest one: its y plus its
				// stored size.
				highestPosition.y +=  WallSectionTable[WallSectionTable.Count -1].GetComponent<WallSection>().GetSize();

				//Gets a new wall section
				WallSection wallSection = FetchNewWallSection();

				//Updates it
				wallSection.gameObject.SetActive(true);
				wallSection.Initialize(GetNormalizedSpeed(), size, new Vector3(0.0f, highestPosition.y + gap, 0.0f), PlayerPartTransformTable, Game);

				//Adds it to the end of the track
				WallSectionTable.Add(wallSection.GetComponent<Transform>());
			}
			yield return null;
		}
	}
}
