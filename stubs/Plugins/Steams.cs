// Stand-in for the Steam achievements glue (third-party Unity plugin, not available here): remembers each unlocked achievement and prints it once.
using System.Collections.Generic;
using UnityEngine;

public class Steams : MonoBehaviour
{
    readonly HashSet<string> unlocked = new HashSet<string>();

    public void UnlockAchievement(string id)
    {
        if (unlocked.Add(id)) Debug.Log("steam: achievement " + id);
    }
}
