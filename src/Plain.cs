/*
 * Drops a prefab loaded from Resources (a slime, bomb or missile) at this object's position every
 * bombPeriod seconds. It drops only while the object is more than distToStop units ahead of the
 * player and plays a shot sound each time. Start resolves the prefab path and looks up the player
 * and the BombShotSound object by name.
 */
using UnityEngine;

public class Plain : MonoBehaviour {
    /// <summary>
    /// DO_NONE turns spawning off entirely, and it is the only value with no prefab path.
    /// </summary>
    public enum eDropObject { DO_NONE, DO_SLIM_GREEN, DO_SLIM_BLUE, DO_BOMB, DO_MISSILE };
    [SerializeField]
    float bombPeriod = 0.3f;
	[SerializeField]
    bool dropBomb;
    [SerializeField]
    eDropObject dropObject;
    /// <summary>
    /// A Resources path under Prefabs/Dynamics, chosen once in Start from dropObject.
    /// </summary>
    string bombString;
    float currentTime = 0f;

	[SerializeField]
	float distToStop = 7.0f;

    GameObject playerObject;
    Player playerScript;
    /// <summary>
    /// Captured once in Start, so FixedUpdate compares against the player's starting x rather than
    /// its current x.
    /// </summary>
    Vector3 playerPosition;

	[SerializeField]
	float missileSpeed = 0.3f;
	AudioSource bombShotSound;
	// Use this for initialization
	void Start () {
        currentTime = Time.time;
		switch(dropObject)
        {
			default:
				break;
            case eDropObject.DO_SLIM_GREEN:
                bombString = "Prefabs/Dynamics/SlimGreen";
                break;
			case eDropObject.DO_SLIM_BLUE:
				bombString = "Prefabs/Dynamics/SlimBlue";
				break;
			case eDropObject.DO_BOMB:
				bombString = "Prefabs/Dynamics/Bomb";
				break;
			case eDropObject.DO_MISSILE:
				bombString = "Prefabs/Dynamics/Missile";
				break;
		}
        playerObject = GameObject.Find("Player");
        playerScript = playerObject.GetComponent<Player>();
        playerPosition = playerObject.transform.position;
		bombShotSound = GameObject.Find("BombShotSound").GetComponent<AudioSource>();
    }

	void FixedUpdate () {
        // A drop needs the object to be active, a prefab to be selected and more than bombPeriod
        // seconds since the last drop.
        if (gameObject.activeInHierarchy && dropObject != eDropObject.DO_NONE && currentTime + bombPeriod < Time.time)
        {
			if(transform.position.x - playerPosition.x > distToStop)
            {
				// The timer resets only when a drop happens, so the next drop can fire as soon as
				// the distance condition holds again.
				currentTime = Time.time;
				GameObject bomb = Instantiate(Resources.Load(bombString, typeof(GameObject))) as GameObject;
				bombShotSound.Play();
				bomb.transform.position = new Vector3(transform.position.x, transform.position.y, dropObject == eDropObject.DO_MISSILE ? missileSpeed : bomb.transform.position.z);
            }
        }
	}
}
