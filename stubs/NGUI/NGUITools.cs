// Stand-in for NGUI 2.x's NGUITools: AddChild (a copy of a prefab under a parent, on the parent's layer), SetActive
// (an object and everything under it), MarkParentAsChanged.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform, from = prefab.transform;
        t.parent = parent.transform;
        t.localPosition = from.localPosition;
        t.localRotation = from.localRotation;
        t.localScale = from.localScale;
        foreach (Transform c in go.GetComponentsInChildren<Transform>(true)) c.gameObject.layer = parent.layer;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        foreach (Transform c in go.GetComponentsInChildren<Transform>(true)) c.gameObject.SetActive(state);
    }

    // NGUI has the widgets under the object find their panel again; no panel draws here.
    public static void MarkParentAsChanged(GameObject go) { }

    internal static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
