/*
 * Destroys its game object delay seconds after Start and, until then, moves it up by tick units
 * every physics step when move is MOVE_UP.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
    [SerializeField] float delay;
	[SerializeField] eMoving move;
	[SerializeField] float tick = 2f;

	enum eMoving {
		MOVE_NONE,
		MOVE_UP,
		MOVE_DOWN,
		MOVE_LEFT,
		MOVE_RIGHT
	}

	void Start () {
        Destroy(this.gameObject, delay);
	}

	void FixedUpdate() {
		switch(move) {

		case eMoving.MOVE_UP:
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + tick, this.transform.position.z);
			break;
		}
	}
}
