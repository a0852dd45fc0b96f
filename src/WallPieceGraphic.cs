using UnityEngine;

/// <summary>
/// One wall piece: sizes its graphics and collision rect, checks player parts each frame, and turns
/// into debris when broken through.
/// </summary>
public class WallPieceGraphic : MonoBehaviour 
{
	//The trail element
	[SerializeField]
	Transform Trail0Transform;
	
    //Main transform for scaling, not rotation
	[SerializeField]
	Transform WallGraphicsScalable;

	//Components for transform hierarchies and colliders
	Transform MyTransform;
	Rect Rect;

	//The border representation
	[SerializeField]
	GameObject Border;

	//The wall graphic part
	[SerializeField]
	GameObject Wall;

	//Scale range of the trail, picked by the normalized speed
	[SerializeField]
	float MaximumScale = 0.25f;
	[SerializeField]
	float MinimumScale = 0.1f;

	//How many debris spawns
	int BorderCount = 3;
	int WallCount = 4;

	//External array for collision detection
	Transform[] PlayerPartTransformTable;
	
	//Collision variables
	Vector2 PlayerPartSize = new Vector2(0.65f, 0.14f);
	[SerializeField]
	float SpriteWidth = 1.0f;
	Vector3 Offset;
	bool ItIsBroken;

	// Use this for initialization
	public void Start ()
	{
		MyTransform = GetComponent<Transform>();
	}

    //Initializes this wall piece
	public void Initialize(float normalizedSpeed, float size, Transform[] playerPartTransformTable)
	{
		ItIsBroken = false;

		Wall.gameObject.SetActive(true);
		Border.gameObject.SetActive(true);


		//Sets the size of the trail and the position accordingly
		Trail0Transform.localScale = new Vector3(1.0f, Mathf.Lerp(MinimumScale, MaximumScale, normalizedSpeed), 1.0f);
		Trail0Transform.localPosition = new Vector3(0.0f, size, 0.0f);

		//Sets up the other transfroms in the hierarchy
        //Scales the wallpiece graphic all together, everything downwards from here scales.
        //The rest was made like a trash can so its bit complicated.
		WallGraphicsScalable.localScale = new Vector3(1.0f, size, 1.0f);

		//Sets the transfroms of the player for collision detection
		PlayerPartTransformTable = playerPartTransformTable;

		//Sets the main collider rect
		Rect = new Rect(Vector2.zero, new Vector2(SpriteWidth, size * SpriteWidth));

		//The average rect is compensated by the position of the wall piece
		Offset = Vector3.up * ((size * SpriteWidth * 0.5f) - 0.11f);
	}

    //Wall dissintegration
	public void BreakThrough ()
	{
		Wall.gameObject.SetActive(false);
		Border.gameObject.SetActive(false);

        //Spawn a few residues
		for (int i = 0; i < WallCount; i++)
		{
			// The wall and border are inactive by now and clones copy that state, hence SetActive
			// in LaunchPiece.
			LaunchPiece(Wall, Random.Range(-3.0f, 3.0f));
		}
		for (int i = 0; i < BorderCount; i++)
		{
			LaunchPiece(Border, Random.Range(-3.0f, 3.0f));
		}
	}

	public void Update ()
	{
        //Early return if already broken
		if(ItIsBroken)
		{
			return;
		}

        //Manual collision detection
		//Rect for the wall piece
		Rect.center = MyTransform.position + Offset;

		//Rect for the player parts
		for (int i = 0; i < PlayerPartTransformTable.Length; i++)
		{
			Rect playerPartRect = new Rect();

			playerPartRect.size = PlayerPartSize;
			playerPartRect.center = PlayerPartTransformTable[i].position;

			//Colliding?
			if(Rect.Overlaps(playerPartRect))
			{
                //Sets this broken and send a notification
				PlayerPartTransformTable[i].GetComponent<PlayerPart>().Collision(GetComponentInParent<WallPieceGraphic>());
				ItIsBroken = true;
				break;
			}
		}
	}

    //Spawns a random debris
	void LaunchPiece (GameObject prefab, float randomXForce)
	{
        //Some components
		GameObject createdElement;
		Transform elementTransform;
		Rigidbody2D rigidbody2D;

		Transform thisTransform = GetComponent<Transform>();

        //Builds up the debris
		createdElement = GameObject.Instantiate(prefab);
		createdElement.gameObject.SetActive(true);
		elementTransform = createdElement.GetComponent<Transform>();
		elementTransform.localScale = new Vector3(Random.Range(0.3f, 0.4f), Random.Range(0.3f, 0.4f), Random.Range(0.1f, 0.3f));
		elementTransform.rotation = new Quaternion(Random.rotation.x, Random.rotation.y, Quaternion.identity.y, Quaternion.identity.z);							

		//This is to ensure that the parent doesn't interfere with its new behavior
		StopCoroutine("UpdateCollision");
		// Clones have no parent, so this is a world position.
		elementTransform.position = thisTransform.position;
		createdElement.AddComponent<Rigidbody2D>();
		rigidbody2D = createdElement.GetComponent<Rigidbody2D>();
		rigidbody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
		rigidbody2D.gravityScale = 1.0f;
		// Integer Range excludes its maximum, so the upward impulse is 1 to 4.
		rigidbody2D.AddForce(new Vector2(randomXForce, Random.Range(1, 5)), ForceMode2D.Impulse);

		//Destroys the element
		Destroy(createdElement, 2.0f);
	}
}
