// Stand-in for NGUI's NGUITools: adding a prefab copy under a parent and clearing a transform's children.
using UnityEngine;

public static class NGUITools
{
    // A live copy of prefab under parent, at its local origin, unrotated, unit scale, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab, parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    // Each child is detached at once (so the parent is empty now) and destroyed at the end of the frame.
    public static void DestroyChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Transform child = t.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
