/*
 * Holds one item's state (enabled and owned flags, got time, duration, blinking flag and addon
 * object) with no logic of its own.
 */
using UnityEngine;

public class PlayerInventory {
    public bool Enabled
    {
        get;
        set;
    }
    public float GotTime
    {
        get;
        set;
    }
    public bool Own
    {
        get;
        set;
    }
    public float Duration
    {
        get;
        set;
    }
    public bool Blinking
    {
        get;
        set;
    }
    public GameObject addon;
}
