/*
 * Builds each stage's pieces from Resources ahead of time and hands them out on request. It
 * pre-creates inactive map tiles, 30 boss tiles and a set of backgrounds. LoadAllResources must
 * run first, because it sets stageNumber, which every later path uses to build prefab paths, and
 * fills the pools. Map tiles are reused in place by list index. Boss tiles are handed out in
 * order, with fresh copies once all 30 are used, and backgrounds are reused when inactive, with
 * the pool growing when none is.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcePool : MonoBehaviour
{
	[SerializeField]
	private int stageNumber;
	private List<GameObject> mapObjects = new List<GameObject>();
	[SerializeField]
	private int maxBackgroundNumber = 4;
	private List<GameObject> backgrounds = new List<GameObject>();
	private List<GameObject> bossMapObjects = new List<GameObject>();
	private int bossMapIndex = -1;
	public void LoadAllResources(int[] mapData)
	{
		LoadAllMaps(mapData);
		LoadAllBackgrounds();
	}
	private void LoadAllMaps(int[] mapData)
	{
		// stageNumber is 1-based, so stage value 0 loads from Prefabs/Maps/Stage1/.
		this.stageNumber = (int)(GlobalGameManager.instance.currentGameStatus.currentStage + 1);
		Debug.Log("mapData Length " + mapData.Length);
		for (int i = 0; i < mapData.Length; i++)
		{
			Debug.Log("Loading " + "Prefabs/Maps/Stage" + stageNumber + "/" + mapData[i]);
			// Each mapData value names a prefab, so with stageNumber 1 the value 7 loads
			// Prefabs/Maps/Stage1/7. A repeated value gives a separate instance, and
			// GetCurrentStageMapObject indexes by list position, not by value.
			GameObject mapObject = (Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/" + mapData[i], typeof(GameObject))) as GameObject);
			mapObject.SetActive(false);
			this.mapObjects.Add(mapObject);
		}
			LoadBossStage();
	}
	private void LoadBossStage()
	{
		bossMapObjects.Clear();
		// The index resets to -1 so that GetBossStage's first increment returns element 0.
		bossMapIndex = -1;
		for (int i = 0; i < 30; i++)
		{
			GameObject bossMapObject = (Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/" + 100, typeof(GameObject))) as GameObject);
			bossMapObject.SetActive(false);
			this.bossMapObjects.Add(bossMapObject);
		}
	}
	public GameObject GetCurrentStageMapObject(int tileIndex, Vector3 newPosition)
	{
		// For a given index the same instance is moved and activated on every call, so tileIndex
		// must lie within the list.
		mapObjects[tileIndex].transform.position = newPosition;
		mapObjects[tileIndex].SetActive(true);
		return this.mapObjects[tileIndex];
	}
	public GameObject GetBossStage()
	{
		bossMapIndex++;
		// After all 30 pooled tiles are used, each call makes a new copy that is not added to the
		// pool.
		if (bossMapIndex < bossMapObjects.Count)
		{
			bossMapObjects[bossMapIndex].SetActive(true);
			return bossMapObjects[bossMapIndex];
		}
		else
		{
			return Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/" + 100, typeof(GameObject))) as GameObject;
		}
	}
	public GameObject GetBoss()
	{
		// Stage 1 and any stage number outside 2 to 4 get this default prefab.
		string bossPrefabs = "Prefabs/Bosses/Boxer";
		switch (stageNumber)
		{
			case 2:
				bossPrefabs = "Prefabs/Bosses/Wang";
				break;
			case 3:
				bossPrefabs = "Prefabs/Bosses/Pengu";
				break;
			case 4:
				bossPrefabs = "Prefabs/Bosses/R.Boxer";
				break;
		}
		return (Instantiate(Resources.Load(bossPrefabs, typeof(GameObject))) as GameObject);
	}
	private void LoadAllBackgrounds()
	{
		for (int i = 0; i < this.maxBackgroundNumber; i++)
		{
			GameObject background = (Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/Background", typeof(GameObject))) as GameObject);
			background.SetActive(false);
			this.backgrounds.Add(background);
		}
	}
	public GameObject GetInactivedBackground(Vector3 newPosition)
	{
		for (int i = 0; i < this.backgrounds.Count; i++)
		{
			// A background is free once something deactivates it, and activeInHierarchy is also
			// false while a parent is inactive.
			if (!this.backgrounds[i].activeInHierarchy)
			{
				this.backgrounds[i].transform.position = newPosition;
				this.backgrounds[i].SetActive(true);
				return this.backgrounds[i];
			}
		}
		// When no pooled background is free, a new one is made and added to the pool. Unlike
		// reused backgrounds, it is not activated here.
		var newInstance = (Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/Background", typeof(GameObject))) as GameObject);
		this.backgrounds.Add(newInstance);
		newInstance.transform.position = newPosition;
		return newInstance;
	}
	public GameObject GetBackgroundObject()
	{
		// A new instance is made on every call and is not kept by the pool.
		return (Instantiate(Resources.Load("Prefabs/Maps/Stage" + stageNumber + "/BackgroundObject",typeof(GameObject))) as GameObject);
	}
}
