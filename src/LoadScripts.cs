using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Streams the stage: the map tiles in their order as the stage scrolls, then the boss tiles and the boss,
/// and a new background each time one is recycled. Sits beside ResourcePool and BackgroundController.
/// </summary>
public class LoadScripts : MonoBehaviour
{
	// Tile order of each stage; the numbers name the prefabs under Prefabs/Maps/Stage{n}/. Each stage is
	// longer than the last, so that its boss comes after the score that opens the next stage.
	static readonly int[][] stageMaps = {
		new int[] {
			1, 2, 1, 3, 2, 1, 3, 2,
			1, 2, 1, 3, 2, 1, 3, 2,
			1, 2, 1, 3, 2, 1, 3, 2,
			1, 2, 1, 3, 2, 1, 3, 2
		},
		new int[] {
			2, 1, 3, 1, 2, 3, 2, 1,
			2, 1, 3, 1, 2, 3, 2, 1,
			2, 1, 3, 1, 2, 3, 2, 1,
			2, 1, 3, 1, 2, 3, 2, 1,
			2, 1, 3, 1, 2, 3, 2, 1
		},
		new int[] {
			1, 3, 2, 3, 1, 2, 3, 1,
			1, 3, 2, 3, 1, 2, 3, 1,
			1, 3, 2, 3, 1, 2, 3, 1,
			1, 3, 2, 3, 1, 2, 3, 1,
			1, 3, 2, 3, 1, 2, 3, 1,
			1, 3, 2, 3, 1, 2, 3, 1
		},
		new int[] {
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3,
			3, 2, 1, 3, 2, 3, 1, 3
		}
	};
	public float tileStartX = -15f;
	public float spawnX = 30f;
	public Vector3 bossPosition = new Vector3(8f, -2.5f, 0f);

	ResourcePool resourcePool;
	BackgroundController backgroundController;
	int[] mapData;
	int nextTile;
	Transform lastGround;
	bool bossLoaded;
	List<GameObject> backgrounds = new List<GameObject>();

	void Start()
	{
		resourcePool = GetComponent<ResourcePool>();
		backgroundController = GetComponent<BackgroundController>();
		mapData = stageMaps[(int)GlobalGameManager.instance.currentGameStatus.currentStage];
		resourcePool.LoadAllResources(mapData);
		backgroundController.LoadFirstBackgrounds();
		PlaceTiles();
	}

	void Update()
	{
		PlaceTiles();
		for (int i = backgrounds.Count - 1; i >= 0; i--)
		{
			// DestroyObjectsWhenHit only deactivates a background; the next one goes after the last in line.
			if (!backgrounds[i].activeInHierarchy)
			{
				backgrounds.RemoveAt(i);
				Transform last = backgrounds[0].transform;
				foreach (GameObject background in backgrounds)
				{
					if (background.transform.position.x > last.position.x)
					{
						last = background.transform;
					}
				}
				ResourceInformation ri = new ResourceInformation();
				ri.eResourceKind = ResourceInformation.enumerationResourceKind.RES_KIND_BACKGROUND;
				ri.eResourceSprite = ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND;
				ri.spriteIndex = Random.Range(0, backgroundController.backgroundSprites.Length);
				ri.zorder = last.position.z;
				ri.position = new Vector3(last.position.x + last.GetComponent<BoxCollider2D>().size.x, last.position.y, last.position.z);
				backgroundController.SpawnNewBackgroundObject(ri);
			}
		}
	}

	// The next tile starts where the last ground piece of the one before ends.
	float RightEdge()
	{
		return lastGround ? lastGround.position.x + lastGround.GetComponent<BoxCollider2D>().size.x / 2 : tileStartX;
	}

	void PlaceTiles()
	{
		while (RightEdge() < spawnX)
		{
			GameObject tile;
			Vector3 position = new Vector3(RightEdge(), 0, 0);
			if (nextTile < mapData.Length)
			{
				tile = resourcePool.GetCurrentStageMapObject(nextTile++, position);
			}
			else
			{
				tile = resourcePool.GetBossStage();
				tile.transform.position = position;
				if (!bossLoaded)
				{
					bossLoaded = true;
					resourcePool.GetBoss().transform.position = bossPosition;
				}
			}
			foreach (MoveObject piece in tile.GetComponentsInChildren<MoveObject>())
			{
				if (piece.lastTile)
				{
					lastGround = piece.transform;
				}
			}
		}
	}

	public GameObject LoadBackgroundObject(ResourceInformation ri)
	{
		GameObject backgroundObject;
		if (ri.eResourceSprite == ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND)
		{
			backgroundObject = resourcePool.GetInactivedBackground(ri.position);
			backgroundObject.GetComponent<SpriteRenderer>().sprite = backgroundController.backgroundSprites[ri.spriteIndex];
			backgrounds.Add(backgroundObject);
		}
		else
		{
			backgroundObject = resourcePool.GetBackgroundObject();
			backgroundObject.transform.position = ri.position;
			string kind = ri.eResourceSprite == ResourceInformation.enumerationSprites.RES_SPRITE_BACKGROUND_CLOUD ? "Cloud" : "Tree";
			backgroundObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/Backgrounds/" + kind + ri.spriteIndex, typeof(Sprite)) as Sprite;
		}
		return backgroundObject;
	}
}
