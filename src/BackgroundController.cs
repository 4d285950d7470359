/*
 * Builds the scrolling backdrop by filling ResourceInformation records and handing them to
 * LoadScripts, which creates the game objects. LoadFirstBackgrounds lays three stage tiles from
 * the initial position, then scatters two clouds and three trees across the first two tile widths.
 * SpawnNewBackgroundObject adds one more tile from a record the caller supplies. Start must run
 * before either public method, because it fetches the LoadScripts component and builds the
 * starting position.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

    public GameObject scriptObject;

    public Transform backgroundRespawnPoint;
    public float initialX, initialY, initialZ;

    // spriteHolder
    public Sprite[] backgroundSprites;

    /// <summary>
    /// Found on scriptObject in Start; every object created here goes through its
    /// LoadBackgroundObject.
    /// </summary>
    LoadScripts loadScripts;
    Vector3 initBackgroundPosition;

    // check for creating valid backgroun
    GameObject lastBackgroundObject;

    // Use this for initialization
    void Start () {
        initBackgroundPosition = new Vector3(initialX, initialY, initialZ);
        loadScripts= scriptObject.GetComponent<LoadScripts>();
    }

    // Update is called once per frame
    void LateUpdate () {

    }

    GameObject CreateOneBackgroundObject(ResourceInformation.enumerationSprites spriteType)
    {
        ResourceInformation ri = new ResourceInformation();

        ri.eResourceKind = ResourceInformation.enumerationResourceKind.RES_KIND_BACKGROUND;
        ri.eResourceSprite = spriteType; // cloud, tree...
        // Clouds take sprite 1 to 9, because integer Range excludes the top. Their depth is 1 to 8
        // units behind initialZ, and they float between 0.2 below and 4 above initialY.
        if(spriteType == ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_CLOUD) {
            ri.spriteIndex = Random.Range(1, 10);
            ri.zorder = Random.Range(initialZ + (-8), initialZ + (-1));
            ri.position = new Vector3(backgroundRespawnPoint.position.x, initialY + (Random.Range(-0.2f,4f)), ri.zorder);
        } else {
            ri.spriteIndex = Random.Range(1, 35);
            ri.zorder = Random.Range(initialZ + (-10), initialZ + (-1));
            // Tree height is tied to depth: with initialZ 0, zorder -10 gives y -6 and zorder -1
            // gives y -5.1. The sprite index runs 1 to 34.
            ri.position = new Vector3(backgroundRespawnPoint.position.x, -5f+ (ri.zorder*0.1f), ri.zorder);
        }

        return loadScripts.LoadBackgroundObject(ri);
    }

    GameObject CreateOneBackground(ResourceInformation ri, bool bInitBackground=false)
    {
        GameObject backgroundObject = loadScripts.LoadBackgroundObject(ri);
        // if init...
        if (bInitBackground) {
            // After loading, picks a new random sprite and shifts ri right by the new tile's
            // BoxCollider2D width, readying the record for the next tile in the row.
            ri.spriteIndex = Random.Range(0, backgroundSprites.Length);
            ri.position.x += backgroundObject.GetComponent<BoxCollider2D>().size.x;
        }
        return backgroundObject;
    }

    public void LoadFirstBackgrounds()
    {
        // first, create stage background
        ResourceInformation ri = new ResourceInformation();

        ri.eResourceKind = ResourceInformation.enumerationResourceKind.RES_KIND_BACKGROUND;
        ri.eResourceSprite = ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND;
        ri.spriteIndex = Random.Range(0, backgroundSprites.Length);
        ri.zorder = initialZ;
        ri.position = initBackgroundPosition;

        // Three calls share one record, which CreateOneBackground advances after each load. The
        // third tile is kept because its collider width sets where decorations go.
        CreateOneBackground(ri,true);
        CreateOneBackground(ri,true);
        lastBackgroundObject = CreateOneBackground(ri, true);

        // create clouds 
        GameObject go = CreateOneBackgroundObject(ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_CLOUD);
        go.transform.position = new Vector3(Random.Range(initialX, initialX + lastBackgroundObject.GetComponent<BoxCollider2D>().size.x), go.transform.position.y, go.transform.position.z);

        go = CreateOneBackgroundObject(ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_CLOUD);
        // The second cloud lands one tile width further, in [initialX + w, initialX + 2w] where w
        // is the last tile's width; e.g. initialX 0 and w 20 give x between 20 and 40.
        go.transform.position = new Vector3(lastBackgroundObject.GetComponent<BoxCollider2D>().size.x + Random.Range(initialX, initialX + lastBackgroundObject.GetComponent<BoxCollider2D>().size.x), go.transform.position.y, go.transform.position.z);

        // create trees
        go = CreateOneBackgroundObject(ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_TREE);
        go.transform.position = new Vector3(Random.Range(initialX, initialX + lastBackgroundObject.GetComponent<BoxCollider2D>().size.x), go.transform.position.y, go.transform.position.z);

        go = CreateOneBackgroundObject(ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_TREE);
        go.transform.position = new Vector3(lastBackgroundObject.GetComponent<BoxCollider2D>().size.x + Random.Range(initialX, initialX + lastBackgroundObject.GetComponent<BoxCollider2D>().size.x), go.transform.position.y, go.transform.position.z);

        go = CreateOneBackgroundObject(ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_TREE);
        go.transform.position = new Vector3(lastBackgroundObject.GetComponent<BoxCollider2D>().size.x + Random.Range(initialX, initialX + lastBackgroundObject.GetComponent<BoxCollider2D>().size.x), go.transform.position.y, go.transform.position.z);

    }

    // respawn one more object;
    public void SpawnNewBackgroundObject(ResourceInformation ri)
    {
        CreateOneBackground(ri, false);
    }
}
