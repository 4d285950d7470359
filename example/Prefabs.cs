/*
 * Registers the prefab builders under Resources paths. Each of the four stages gets three playable
 * map tiles, a weapon tile named 100 and two scenery pieces. After those come one prefab per boss,
 * the four objects a Plain can drop, and a running effect. Each builder runs inside
 * EngineHost.Build, and the object tree it returns is registered under its path. The layers, tags
 * and triggers set here are what the stage scripts test: Boss reacts to ItemForEnemy weapons, and
 * the player's ground mask selects layer 8.
 */
using System;
using UnityEngine;

/// <summary>The prefabs under Resources/Prefabs, as the editor's prefab files hold them.</summary>
public static partial class Host
{
    /// <summary>
    /// The running player's feet are at y -4 and its body is 2.7 high (0.9 at scale 3), which gives
    /// the -4 to -1.3 range; -3.55 lies inside it.
    /// </summary>
    const float Run = -3.55f;  // within the running player's body (-4 to -1.3): items here are touched
    const float High = 0.5f;   // reached by a jump

    static void Prefab(string path, Func<GameObject> build) => EngineHost.Build(() => Resources.Register(path, build()));

    static void RegisterPrefabs()
    {
        for (int s = 1; s <= 4; s++)
        {
            // Stage s gets paths such as Prefabs/Maps/Stage2/1.
            string dir = "Prefabs/Maps/Stage" + s + "/";
            // Plain.eDropObject 1..4 are SlimGreen, SlimBlue, Bomb, Missile: one per stage.
            Plain.eDropObject drop = (Plain.eDropObject)s;
            // The first tile starts at x -15, the player at -6: what lies before local x 9 is behind
            // the player there, so each tile opens with its obstacle and its item.
            Prefab(dir + "1", () => Tile("1", items =>
            {
                Item(items, "Obstacle", ItemCollect.eItemKind.ITEM_OBSTACLE, 10, 3, Run);
                Item(items, "Heart", ItemCollect.eItemKind.ITEM_HEART, 0, 6, Run);
                Golds(items, Run, 10, 11, 12);
                Golds(items, High, 14, 15);
                Golds(items, Run, 17, 18);
            }));
            Prefab(dir + "2", () => Tile("2", items =>
            {
                Item(items, "Obstacle", ItemCollect.eItemKind.ITEM_OBSTACLE, 10, 3, Run);
                Item(items, "Magnet", ItemCollect.eItemKind.ITEM_MAGNET, 5, 6, Run);
                Golds(items, Run, 10, 11, 12);
                Golds(items, High, 14, 15);
                Item(items, "Lemon", ItemCollect.eItemKind.ITEM_LEMON, 5, 18, Run);
            }));
            Prefab(dir + "3", () => Tile("3", items =>
            {
                Item(items, "Obstacle", ItemCollect.eItemKind.ITEM_OBSTACLE, 10, 3, Run);
                Item(items, "Sword", ItemCollect.eItemKind.ITEM_SWORD, 5, 6, Run);
                Golds(items, Run, 10, 11);
                // A missile is placed at running height because it does not fall; the falling
                // drops start at y 2.
                GameObject plain = Obj("Plain", items, 12f, drop == Plain.eDropObject.DO_MISSILE ? Run : 2f);
                // dropObject is written through Set, the same reflection path the scenes use, so a
                // non-public field also works.
                Set(plain.AddComponent<Plain>(), "dropObject", drop);
                plain.AddComponent<MoveObject>();
                plain.AddComponent<SpriteRenderer>();
                Golds(items, High, 14, 15);
                Golds(items, Run, 18, 19);
            }));
            Prefab(dir + "100", () => Tile("100", items =>
            {
                foreach (float x in new[] { 5f, 10f, 15f })
                    Item(items, "Weapon", ItemCollect.eItemKind.ITEM_WEAPON, 3, x, Run).tag = "ItemForEnemy";
            }));
            Prefab(dir + "Background", () => Scenery("Background", "Background", 40f, 20f));
            Prefab(dir + "BackgroundObject", () => Scenery("BackgroundObject", "BackgroundObject", 2f, 2f));
        }
        // bossNames is the array declared in Scenes.cs, so boss prefab paths and the game-over
        // boss pictures use the same names.
        foreach (string boss in bossNames) Prefab("Prefabs/Bosses/" + boss, () => Boss(boss));
        Prefab("Prefabs/Dynamics/SlimGreen", () => Drop("SlimGreen", true));
        Prefab("Prefabs/Dynamics/SlimBlue", () => Drop("SlimBlue", true));
        Prefab("Prefabs/Dynamics/Bomb", () => Drop("Bomb", true));
        // The missile gets no Rigidbody2D, so it does not fall.
        Prefab("Prefabs/Dynamics/Missile", () => Drop("Missile", false));
        Prefab("Prefabs/Dynamics/RunEffect", () =>
        {
            GameObject effect = Obj("RunEffect");
            effect.AddComponent<SpriteRenderer>();
            // The effect carries only a sprite and an AutoDestroyer with a delay of 5, and no
            // collider.
            Set(effect.AddComponent<AutoDestroyer>(), "delay", 5f);
            return effect;
        });
    }

    // A map tile, 20 wide, its root x its left edge: four ground pieces and the items.
    static GameObject Tile(string name, Action<GameObject> fill)
    {
        GameObject root = Obj(name);
        GameObject grounds = Obj("Grounds", root);
        for (int k = 0; k < 4; k++)
        {
            // Pieces 5 wide, centred at 2.5, 7.5, 12.5 and 17.5, cover x 0 to 20 of the tile.
            // Being 1 high at y -4.5, their top sits at -4, the player's starting feet height.
            GameObject ground = Obj("Ground" + k, grounds, 2.5f + 5f * k, -4.5f);
            ground.tag = "Ground";
            // Layer 8 is the one selected by the player's ground mask, 1 << 8.
            ground.layer = 8;
            ground.AddComponent<BoxCollider2D>().size = new Vector2(5f, 1f);
            // Only the last piece, covering x 15 to 20, is flagged lastTile.
            ground.AddComponent<MoveObject>().lastTile = k == 3;
            ground.AddComponent<SpriteRenderer>();
        }
        fill(Obj("Items", root));
        return root;
    }

    static GameObject Item(GameObject items, string name, ItemCollect.eItemKind kind, float value, float x, float y)
    {
        GameObject item = Obj(name, items, x, y);
        // Obstacles are not on the Item layer, so a magnet does not pull them.
        item.layer = kind == ItemCollect.eItemKind.ITEM_OBSTACLE ? 11 : 9;
        // Every item gets a 0.5 by 0.5 trigger, so contact is detected without a physical
        // collision.
        Trigger(item, 0.5f, 0.5f);
        item.AddComponent<MoveObject>();
        item.AddComponent<SpriteRenderer>();
        ItemCollect collect = item.AddComponent<ItemCollect>();
        collect.itemKind = kind;
        collect.value = value;
        return item;
    }

    static void Golds(GameObject items, float y, params float[] xs)
    {
        // Every gold is worth 10.
        foreach (float x in xs) Item(items, "Gold", ItemCollect.eItemKind.ITEM_GOLD, 10, x, y);
    }

    static BoxCollider2D Trigger(GameObject go, float w, float h)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(w, h);
        return box;
    }

    static GameObject Scenery(string name, string tag, float w, float h)
    {
        GameObject go = Obj(name);
        go.tag = tag;
        Trigger(go, w, h);
        go.AddComponent<MoveObject>();
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Boss(string name)
    {
        GameObject go = Obj(name);
        go.layer = 11;
        // With maxHP 10 and one HP lost per thrown weapon, ten weapons clear a stage; the boss
        // shares layer 11 with obstacles.
        go.AddComponent<Boss>().maxHP = 10f;
        Trigger(go, 2f, 3f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        return go;
    }

    // What a Plain drops: harmful, falls (unless a missile) and scrolls.
    static GameObject Drop(string name, bool falls)
    {
        GameObject go = Obj(name);
        go.layer = 11;
        Trigger(go, 0.5f, 0.5f);
        if (falls) go.AddComponent<Rigidbody2D>();
        go.AddComponent<MoveObject>();
        go.AddComponent<SpriteRenderer>();
        ItemCollect collect = go.AddComponent<ItemCollect>();
        // A drop is an obstacle worth 10, the same kind and value as a tile's obstacle.
        collect.itemKind = ItemCollect.eItemKind.ITEM_OBSTACLE;
        collect.value = 10;
        return go;
    }
}
