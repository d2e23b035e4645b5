// Stand-in for NGUI's NGUITools helpers (the NGUI plug-in is not available here).
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }

    /// <summary>
    /// This always uses the deferred Object.Destroy, even outside play mode, where NGUI uses
    /// DestroyImmediate.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (!obj) return;
        var go = obj is Transform ? ((Transform)obj).gameObject : obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null, true);
            Object.Destroy(go);
        }
        else Object.Destroy(obj);
    }

    public static void MakePixelPerfect(Transform t)
    {
        var p = t.localPosition;
        t.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), p.z);
        foreach (Transform child in t) MakePixelPerfect(child);
    }
}
