/*
 * Runs the player's per-frame state: ground detection, chained jumps, timed item effects, hit and
 * item blinking, HP drain and the game-over sequence. Update calls CheckGrounded first, so the
 * jump reset and animator flags use this frame's grounding. It then handles input, item expiry and
 * blinking, and finally drains HP and raises the shared score. Collision and GotItem are public
 * entry points that write the same blinking fields and items slots Update reads, and Start must
 * run before them because it fills items and fetches the Rigidbody2D. ResourceInformation, also
 * declared here, is a plain record of resource kind, sprite, index, z-order, position and scale.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer spriteRenderer;
	public Animator animator;
	[SerializeField]
	private LayerMask whatIsGound;
	[SerializeField]
	private Transform[] groundCheckers;

	public float currentHP;
	public bool grounded;
	public int maxJumpCount = 2;
	public float jumpForce = 300;
	/// <summary>
	/// One slot per item kind, indexed by casting ItemCollect.eItemKind to int, so every kind used
	/// with GotItem or DidGetItem must cast to 0 through 14.
	/// </summary>
	private PlayerInventory[] items = new PlayerInventory[15];
	/// <summary>
	/// 0 means not blinking and 1 means blinking; while it is 1, Update toggles the sprite and
	/// Collision ignores hits.
	/// </summary>
	private int blinking = 0;
	/// <summary>
	/// Start of the current blink and time of the last sprite toggle; Update ends the blink after
	/// blinkDuration and toggles every blinkInterval.
	/// </summary>
	private float blinkingStartTime;
	private float blinkingLastTime;
	private float blinkInterval;
	private float blinkDuration;

	private Rigidbody2D rb;
	public StageCanvas stageCanvas;
	[SerializeField]
	private AudioSource hitSound;
	[SerializeField]
	private AudioSource jumpSound;

	/// <summary>
	/// Time of the first jump in the current chain; Update resets JumpCount only after 0.5 s past
	/// it, so ground contact in the first half second after takeoff does not refill jumps.
	/// </summary>
	private float FirstJump {
		get;
		set; }
	private int JumpCount {
		get;
		set; }
	private void Start()
	{
		Debug.Log("Player Start() Start");
		GlobalGameManager.instance.currentGameStatus.initalizeStatus();
		// Every slot starts enabled and not owned, so the expiry and sword-shrink checks in Update
		// cover all kinds from the first frame.
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = new PlayerInventory
			{
				Enabled = true,
				GotTime = 0,
				Own = false,
				Duration = 0,
				Blinking = false
			};
		}
		this.rb = base.GetComponent<Rigidbody2D>();
		this.FirstJump = Time.time;
		this.currentHP = GlobalGameManager.instance.GetcurrentMaxProperties(GlobalGameManager.instance.playerIndex, GameEnum.eCharacterProperties.CP_HP);
		// The controller path is built from the selected character's name; if Resources.Load finds
		// nothing, the as cast yields null.
		this.animator.runtimeAnimatorController = (Resources.Load("Animations/Player/Animator_" + GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].name, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController);

		this.animator.SetBool("bRun", true);
		this.animator.SetBool("bDead", false);


		// The sprite starts hidden, and the first Update with blinking at 0 shows it.
		this.spriteRenderer.enabled = false;
		// Time scale is restored here because TriggerGameOver, StageCanvas.GameOver, GamePaused
		// and ClearSecondStage all lower it.
		Time.timeScale = 1;
		Debug.Log("Player Start() End");
	}
	private void Update()
	{
		this.CheckGrounded();
		if (this.grounded && this.JumpCount > 0 && Time.time - this.FirstJump > 0.5f)
		{
			this.JumpCount = 0;
		}
		//점프
		if (Input.GetButtonDown("Jump") || Input.GetMouseButtonDown(0))
		{
			// Clicks over UI or with a UI element selected are ignored, and so is input while time
			// scale is below 0.1, as after GamePaused or GameOver set it to 0.
			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && !UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject && Time.timeScale >= 0.1f)
			{
				this.OnJump();
			}
		}
		//아이템 상태 상황
		int preBlinkingStatus = 1;
		for (int i = 0; i < this.items.Length; i++)
		{
			if (this.items[i].Enabled)
			{
				if (this.items[i].Own)
				{
					// Expiry is strict, so an item with duration 0 lapses on the first frame after
					// the one where it was picked up.
					if (this.items[i].GotTime + this.items[i].Duration < Time.time)
					{
						this.items[i].Own = false;
						preBlinkingStatus = ((preBlinkingStatus == 2) ? 2 : ((this.items[i].Blinking) ? 3 : 2));
						// The lemon's effect object and speed last only while it is owned, so
						// both end on expiry.
						if (i == (int)ItemCollect.eItemKind.ITEM_LEMON)
						{
							Destroy(this.items[i].addon);
							GlobalGameManager.instance.currentGameStatus.baseSpeed = GlobalGameManager.BASE_SPEED;
						}
					}
					else
					{
						preBlinkingStatus = 2;
						// While the sword is owned, scale grows 0.25 per frame up to 6, e.g. from 3
						// to 6 in 12 frames. After it lapses, the branch below shrinks it back to
						// 3 and ends the attack animation.
						if (i == (int)ItemCollect.eItemKind.ITEM_SWORD)
						{
							if (gameObject.transform.localScale.x < 6.0f)
							{
								gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + 0.25f, gameObject.transform.localScale.y + 0.25f, gameObject.transform.localScale.z);
							}
						}
					}
				}
				else if (i == (int)ItemCollect.eItemKind.ITEM_SWORD)
				{
					if (gameObject.transform.localScale.x > 3.0f)
					{
						animator.SetBool("bAttack", false);
						gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.25f, gameObject.transform.localScale.y - 0.25f, gameObject.transform.localScale.z);
					}
				}
			}
		}

		// A blinking item's expiry starts a 1 s blink in 0.1 s steps, but only when no hit blink
		// is already running.
		if (preBlinkingStatus == 3 && this.blinking == 0)
		{
			blinkingStartTime = Time.time;
			blinkingLastTime = Time.time;
			this.blinking = 1;
			blinkInterval = 0.1f;
			blinkDuration = 1f;
		}
		if (this.blinking == 1)
		{
			// A hit blink lasts 2 s and an expiry blink 1 s. For example, a hit at t=10 toggles
			// the sprite about every 0.1 s, or at most once per frame, until t=12.
			if (blinkingStartTime + blinkDuration < Time.time)
			{
				this.blinking = 0;
			}
			else if (blinkingLastTime + blinkInterval < Time.time)
			{
				this.spriteRenderer.enabled = !this.spriteRenderer.enabled;
				blinkingLastTime = Time.time;
			}
		}
		else
		{
			// Outside a blink the sprite is forced visible, so a blink that ends in its hidden
			// phase shows the sprite again on the next frame.
			this.spriteRenderer.enabled = true;
		}
		this.animator.SetFloat("yVelocity", this.rb.velocity.y);
		if (!GlobalGameManager.instance.currentGameStatus.gameOver)
		{
			// HP falls and score rises by 1 per second of scaled time until the shared gameOver
			// flag is set.
			this.currentHP -= Time.deltaTime;
			GlobalGameManager.instance.currentGameStatus.gameScore += Time.deltaTime;
		}
		if (GlobalGameManager.instance.currentGameStatus.gameScore > GlobalGameManager.instance.currentGameStatus.gameHighScore)
		{
			GlobalGameManager.instance.currentGameStatus.gameHighScore = GlobalGameManager.instance.currentGameStatus.gameScore;
		}
		// The gameOver check makes this run once. Clearing blinking keeps the dead player visible.
		if (this.currentHP <= 0 && !GlobalGameManager.instance.currentGameStatus.gameOver)
		{
			currentHP = 0;
			GlobalGameManager.instance.currentGameStatus.gameOver = true;
			this.blinking = 0;
			this.animator.SetBool("bDead", true);
			base.StartCoroutine(this.TriggerGameOver());
		}
	}
	/// <summary>
	/// Time is halved, so the 0.3 s scaled wait takes about 0.6 s of real time before time freezes
	/// and the loss screen opens.
	/// </summary>
	private IEnumerator TriggerGameOver()
	{
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(0.3f);
		Time.timeScale = 0f;
		this.stageCanvas.GameOver(false);
	}
	private void CheckGrounded()
	{
		this.grounded = false;

		foreach (Transform groundChecker in this.groundCheckers)
		{
			// A checker counts only colliders on whatIsGound within 0.02 of it that belong to
			// another object, and any single hit marks the player grounded.
			Collider2D[] colliders = Physics2D.OverlapCircleAll(groundChecker.position, 0.02f, whatIsGound);
			for (int c = 0; c < colliders.Length; c++)
			{
				if (colliders[c].gameObject != base.gameObject)
				{
					this.grounded = true;
				}
			}
		}
		if (this.grounded)
		{
			this.animator.SetBool("bGrounded", true);
		}
		else
		{
			this.animator.SetBool("bGrounded", false);
		}
	}
	public void OnJump()
	{
		if (transform.position.y > -7.5)
		{
			if (JumpCount < maxJumpCount)
			{
				jumpSound.volume = GlobalGameManager.instance.option.sound;
				jumpSound.Play();
				if (JumpCount == 0)
				{
					FirstJump = Time.time;
				}
				JumpCount++;
				if (JumpCount > 0)
				{
					// Velocity is cleared before the impulse, so each jump starts from rest
					// whether the player was falling or rising.
					rb.velocity = Vector2.zero;
				}
				rb.AddForce(transform.up * jumpForce);
			}
		}
		else
		{
			Debug.Log("Ignor jump. Player has too low position");
		}
	}
	public void Collision(float hp)
	{
		// A hit during any blink, including an item-expiry blink, is ignored. Otherwise it costs
		// hp and starts a 2 s blink that blocks further hits, and the death check in Update
		// handles the resulting HP.
		if (this.blinking != 1)
		{
			hitSound.volume = GlobalGameManager.instance.option.sound;
			hitSound.Play();
			this.animator.SetTrigger("tHit");
			this.currentHP -= hp;
			this.blinking = 1;
			this.blinkDuration = 2f;
			this.blinkInterval = 0.1f;
			this.blinkingStartTime = Time.time;
		}
	}
	/// <summary>
	/// Lemon and sword set up their effects and then become owned for duration seconds. A heart
	/// adds 10 HP at once and returns before its slot is touched, so it never shows as owned.
	/// Picking up an item again resets GotTime, which restarts its duration.
	/// </summary>
	public void GotItem(ItemCollect.eItemKind item, float duration)
	{
		switch (item)
		{
			case ItemCollect.eItemKind.ITEM_LEMON:
				// The speed goes back to the base speed when the item expires (Update).
				GlobalGameManager.instance.currentGameStatus.baseSpeed = 20f;
				this.items[(int)item].Blinking = true;
				items[(int)item].addon = Instantiate(Resources.Load("Prefabs/Dynamics/RunEffect", typeof(GameObject))) as GameObject;
				break;
			case ItemCollect.eItemKind.ITEM_SWORD:
				this.animator.SetBool("bAttack", true);
				this.items[(int)item].Blinking = true;
				break;
			case ItemCollect.eItemKind.ITEM_HEART:
				this.currentHP += 10f;
				return;
			default:
				break;
		}
		this.items[(int)item].Enabled = true;
		this.items[(int)item].Own = true;
		this.items[(int)item].GotTime = Time.time;
		this.items[(int)item].Duration = duration;
	}
	public bool DidGetItem(ItemCollect.eItemKind item)
	{
		// This stays true until Update sees the item's time run out.
		return this.items[(int)item].Own;
	}
}
public class ResourceInformation
{
	public enum enumerationResourceKind
	{
		RES_KIND_EMPTY,
		RES_KIND_BACKGROUND,
		RES_KIND_GROUND,
		RES_KIND_ENEMY,
		RES_KIND_ITEM
	}
	public enum enumerationSprites
	{
		RES_SPRITE_BACKGROUND,
		RES_SPRITE_GROUND,
		RES_SPRITE_BACKGROUND_TREE,
		RES_SPRITE_BACKGROUND_CLOUD,
		RES_SPRITE_ITEM
	}
	public enum enumerationPlayers
	{
		RES_PLAYER_WOLFOO,
		RES_PLAYER_FOXY,
		RES_PLAYER_DROID,
		RES_PLAYER_PIGGY,
		RES_PLAYER_COWER
	}
	public enum enumerationAnimator
	{
		RES_ANIMATOR_IDLE,
		RES_ANIMAOTR_ACTION
	}
	public ResourceInformation.enumerationResourceKind eResourceKind;
	public ResourceInformation.enumerationSprites eResourceSprite;
	public int spriteIndex;
	public float zorder;
	public Vector3 position;
	public float scale = 1f;
}
