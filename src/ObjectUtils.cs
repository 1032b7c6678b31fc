using UnityEngine;

public static class ObjectUtils {
    /// <summary>
    /// Searches the descendants depth first; null when none has the name.
    /// </summary>
    public static Transform GetChildByName(Transform parent, string name) {
        foreach (Transform child in parent) {
            if (child.name == name) {
                return child;
            }
            Transform found = GetChildByName(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }
}
