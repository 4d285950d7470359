/*
 * Moves a level object on each physics step and adds optional inspector-set behaviours. It can
 * rise into place as the player approaches, bob up and down, be pulled toward the player by the
 * magnet item, or travel right and destroy itself after SetToRight. Start finds the object named
 * Player and FixedUpdate reads its position every step, so that object must exist. The magnet pull
 * takes the place of the horizontal scroll for that step, and the rise and bob change only y.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {
    /// <summary>
    /// Start overwrites this with Vector2.left, so an object moves right only after SetToRight is
    /// called.
    /// </summary>
    public Vector2 direction;
    /// <summary>
    /// An absolute Time.time deadline, checked only while the object moves right.
    /// </summary>
    float lifeTime;
	[SerializeField]
	bool jump;
	/// <summary>
	/// The current half of the jump bob cycle.
	/// </summary>
	bool going_up;
	[SerializeField]
	Sprite jumpSprite;
	[SerializeField]
	Sprite downSprite;
	[SerializeField]
	Sprite normalSprite;
	public bool lastTile;
	[SerializeField]
	bool up;
	/// <summary>
	/// For up, this is the placed y the object rises back to. For jump, it is the top of the bob,
	/// upGap above the start.
	/// </summary>
	float upDestination;
	[SerializeField]
	float upGap = 0.5f;
	[SerializeField]
	float upWhen = 10.0f;
	[SerializeField]
	float moveWhenClose = 0.0f;

    GameObject playerObject;
    Player playerScript;
    Vector3 playerPosition;
	// Use this for initialization
	void Start () {
		going_up = true;
        playerObject = GameObject.Find("Player");
        playerScript = playerObject.GetComponent<Player>();
        direction = Vector2.left;
        if ( up )
        {
            upDestination = transform.position.y;
            // An up object starts 5 units below where it was placed and climbs back when the
            // player comes near.
            transform.position = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);
        }
        else if (jump)
        {
            upDestination = transform.position.y + upGap;
        }
	}
	
	void FixedUpdate () {
        float baseSpeed = GlobalGameManager.instance.currentGameStatus.baseSpeed;
        playerPosition = playerObject.transform.position;
		if(moveWhenClose > 0)
        {
			if(transform.position.x - playerPosition.x < moveWhenClose)
            {
				moveWhenClose = 0;
			}
        }
        if (up)
        {
            // For example, with upGap 0.5, the object climbs the 5 units in 10 physics steps, and
            // the last step is clamped so it never overshoots.
            if(transform.position.x - playerPosition.x <= upWhen)
            {
                if (transform.position.y < upDestination)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y + upGap, transform.position.z);
                    if (transform.position.y > upDestination)
                    {
                        transform.position = new Vector3(transform.position.x, upDestination, transform.position.z);
                    }
                }
            }
        }
        else if (jump)
        {
			// Rises 0.2 per step with jumpSprite until it reaches upDestination, then falls 0.2
			// per step with downSprite until it is back at upDestination − upGap, then repeats.
			// With upGap 0.5 this takes about three steps each way.
			if(transform.position.y < upDestination && going_up)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
				gameObject.GetComponent<SpriteRenderer>().sprite = jumpSprite;
            }
			else if(transform.position.y >= upDestination && going_up)
			{
				going_up = false;
			}
			else if(transform.position.y > upDestination - upGap && !going_up)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z);
				gameObject.GetComponent<SpriteRenderer>().sprite = downSprite;
			}
			else
			{
				going_up = true;
			}
        }
        // The magnet pulls only objects on the Item layer that are not tagged ItemForEnemy and are
        // within 5 units of the player.
        if (playerScript.DidGetItem(ItemCollect.eItemKind.ITEM_MAGNET) && gameObject.layer == LayerMask.NameToLayer("Item") && gameObject.tag != "ItemForEnemy" && Vector3.Distance(transform.position, playerPosition) <= 5.0f)
        {
            // Each step moves at most 1 unit per axis toward a point 2 units above the player's
            // position. For example, an item 3 units left of and 0.4 below that point moves +1 in
            // x and +0.4 in y.
            float dx = Mathf.Min(Mathf.Abs(transform.position.x - playerObject.transform.position.x), 1.0f);
            float dy = Mathf.Min(Mathf.Abs(transform.position.y - (playerObject.transform.position.y + 2.0f)), 1.0f);
            float xx = 0.0f;
            float yy = 0.0f;
            if(playerObject.transform.position.x > transform.position.x)
            {
                xx = transform.position.x + dx;
            }
            else
            {
                xx = transform.position.x - dx;
            }
            if (playerObject.transform.position.y + 2.0f > transform.position.y)
            {
                yy = transform.position.y + dy;
            }
            else
            {
                yy = transform.position.y - dy;
            }
                transform.position = new Vector3(xx, yy, transform.position.z);
        }
        else if (direction == Vector2.left)
        {
			// z works as a speed divisor, and z ≤ 0 falls back to 1.5. With baseSpeed 6, z = 3
			// gives 2 units/s and z = 0 gives 4 units/s. Inside FixedUpdate, Time.deltaTime
			// returns the fixed timestep.
			float tempZValue = transform.position.z <= 0 ? 1.5f : transform.position.z;
			if(moveWhenClose != 0)
            {
				tempZValue = 1.5f;
			}
			transform.position = transform.position + Vector3.left * baseSpeed / tempZValue * Time.deltaTime;
        }
        else if (direction == Vector2.right)
        {
			float tempZValue = transform.position.z <= 0 ? 1.5f : transform.position.z;
			if (moveWhenClose != 0)
			{
				tempZValue = 1.5f;
			}
			transform.position = transform.position + Vector3.right * baseSpeed / tempZValue * Time.deltaTime;
            // Only right-moving objects destroy themselves here; left-moving objects are never
            // destroyed by this script.
            if (lifeTime < Time.time)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Switches to rightward travel and sets the object to be destroyed duration seconds from now.
    /// </summary>
    public void SetToRight(float duration)
    {
        direction = Vector2.right;
        lifeTime = Time.time + duration;
    }
}
