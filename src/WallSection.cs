using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of wall pieces that moves as one, pays points once it passes below -3 and reports
/// breakthroughs to Game.
/// </summary>
public class WallSection : MonoBehaviour 
{
	float Size;
	bool ItIsBroken = false;
	int ScoreCount = 5;

	Game Game;
	Transform MyTransform;

	/// <summary>
	/// These two variables determines the size of the wall pieces random.
	/// </summary>
    
    //maximum Random size
	[SerializeField]
	float MaximumRandomWallSize = 0.1f;

    //minimum Random size
	[SerializeField]
	float MinimumRandomWallSize;

	public void SetIsBroken (bool itIsBroken)
	{
		// Game is notified on every call, even when passing false.
		Game.BreakThroughHappened();
		ItIsBroken = itIsBroken;
	}

	public bool IsBroken ()
	{
		return ItIsBroken;
	}

	public float GetSize ()
	{
		return Size;
	}

	public void Update ()
	{
		//Score aweful lot, i mean doesn't matter but is inproper place
		if(MyTransform.localPosition.y < -3.0f && ScoreCount > 0)
		{
			Game.AddPoints(ScoreCount);
			// Zeroing ScoreCount makes the payout happen once per use; Initialize sets it back to
			// 5.
			ScoreCount = 0;
		}
	}

	public void Initialize (float normalizedSpeed, float size, Vector3 startPosition, Transform[] playerPartTransformTable, Game game)
	{
        //Sets up some variables
		if(MyTransform == null)
		{
			MyTransform = GetComponent<Transform>();
		}
		Game = game;

		Size = size;
		ItIsBroken = false;

		//List that iterates ones through all the indexes which is used to decide the order of the
		//wall pieces. This makes shure that we cant get random curated patterns of the wall pieces but instead truck through
		//everything and us a bit of trickery to randomly rotate it all
		List<float> randomTable = new List<float>();
		WallPieceGraphic[] wallPieceGraphicTable = GetComponentsInChildren<WallPieceGraphic>();
		for (int i = 0; i < wallPieceGraphicTable.Length; i++)
		{
			//Adds a new fellow
			randomTable.Add(i * (1.0f / (wallPieceGraphicTable.Length - 1)));
		}

		//Rests itself and intializes every child
		MyTransform.localPosition = startPosition;
		for (int i = 0; i < wallPieceGraphicTable.Length; i++)
		{
			int randomIndex = UnityEngine.Random.Range(0, randomTable.Count);

			//Ok first of we lerp the wall size with the managers wall size
			//then we throw in a arandom element of how big or small we are suppose to be thorugh the list
			//then we initialize

			wallPieceGraphicTable[i].Initialize(normalizedSpeed, size + Mathf.Lerp(MinimumRandomWallSize, MaximumRandomWallSize, randomTable[randomIndex]), playerPartTransformTable);
			// Drawing without replacement gives each piece a different extra size.
			randomTable.RemoveAt(randomIndex);
			
		}

		ScoreCount = 5;
	}
}
