// Stand-in for NGUI 2.x's scrolled panels: UIPanel (its clipRange, the visible area, stays in place as the panel moves),
// UIDraggablePanel (moves its panel with the touch that drags its contents, along the axes of `scale`), UICenterOnChild
// (when the drag ends, springs the panel so that the child nearest the centre of the view is centred, then onFinished)
// and SpringPanel (moves a panel to a position, then onFinished).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public Transform cachedTransform { get { return transform; } }

    internal void Move(Vector3 delta)
    {
        transform.localPosition += delta;
        clipRange.x -= delta.x;
        clipRange.y -= delta.y;
    }

    // The middle of the visible area, in world space.
    internal Vector3 ViewCentre
    {
        get
        {
            Vector3 c = transform.localPosition + new Vector3(clipRange.x, clipRange.y, 0f);
            return transform.parent != null ? transform.parent.TransformPoint(c) : c;
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public Vector3 scale = new Vector3(1f, 0f, 0f);
    public float momentumAmount = 35f;
    // The world movement of the last drag step.
    public Vector3 currentMomentum;
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    internal void Drag(Vector3 worldDelta)
    {
        Transform p = transform.parent;
        Vector3 d = Vector3.Scale(p != null ? p.InverseTransformPoint(p.position + worldDelta) : worldDelta, scale);
        currentMomentum = p != null ? p.TransformPoint(d) - p.position : d;
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        panel.Move(d);
    }

    internal void Release()
    {
        UICenterOnChild centre = GetComponentInChildren<UICenterOnChild>();
        if (centre != null) centre.Recenter();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;

    internal void Recenter()
    {
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        Transform pt = drag.transform;
        Vector3 centre = drag.panel.ViewCentre;
        Transform closest = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeInHierarchy && (closest == null || (child.position - centre).sqrMagnitude < (closest.position - centre).sqrMagnitude))
                closest = child;
        if (closest == null) return;
        Vector3 offset = Vector3.Scale(pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(centre), new Vector3(
            drag.scale.x == 0f ? 0f : 1f, drag.scale.y == 0f ? 0f : 1f, drag.scale.z == 0f ? 0f : 1f));
        SpringPanel.Begin(drag.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, strength * Time.deltaTime);
        bool done = (target - after).magnitude < 0.01f;
        if (done) after = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.Move(after - before);
        else transform.localPosition = after;
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}
