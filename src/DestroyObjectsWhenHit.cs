using UnityEngine;

public class DestroyObjectsWhenHit : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            // Ground and BackgroundObject colliders need a MoveObject component.
            if (other.GetComponent<MoveObject>().lastTile)
            {
                // The last ground tile also takes down its grandparent.
                Destroy(other.transform.parent.parent.gameObject);
            }
        }
        else if(other.tag=="Background")
        {
            // cannot destroy until the parent is come to back..so just decativate it..
            other.gameObject.SetActive(false);
            // Returning early spares backgrounds from the Destroy below.
            return;
        }
        else if(other.tag=="BackgroundObject")
        {
            if (other.GetComponent<MoveObject>().lastTile)
            {
                // The last tile takes down its parent.
                Destroy(other.transform.parent.gameObject);
            }
        }

        // other stage parts..say "Weapon01" need reset as they didn't reset themselves...
        Destroy(other.gameObject);
    }
}
