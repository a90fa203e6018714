/*
 * Adds GetChildren to GameObject, which gathers every descendant through
 * GetComponentsInChildren<Transform>, including inactive ones only when includeInactive is true.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectExtension {
    /// <summary>
    /// Every descendant GameObject, without self.
    /// </summary>
    public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false) {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform t in self.GetComponentsInChildren<Transform>(includeInactive)) {
            // GetComponentsInChildren also returns the object's own Transform, so that one is
            // dropped here.
            if (t != self.transform) {
                children.Add(t.gameObject);
            }
        }
        return children.ToArray();
    }
}
