// Stand-in for NGUI 2.x's UICamera: each frame it raycasts the player's touches (or the mouse) through the cameras that
// carry a UICamera (highest depth first, through each camera's cullingMask and eventReceiverMask) and sends NGUI's events
// to the object hit: OnPress(true) when the touch begins, OnDrag(delta) as it moves, OnPress(false) when it ends, and
// OnClick when it ends over the object it began on without having been dragged away. A press on the contents of a
// UIDraggablePanel drags that panel, as NGUI's drag-contents component does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    class Press { public GameObject target; public Camera cam; public float depth; public Vector2 start, last; public bool dragged; public UIDraggablePanel panel; }

    static readonly List<UICamera> cameras = new List<UICamera>();
    static readonly Dictionary<int, Press> presses = new Dictionary<int, Press>();
    public int eventReceiverMask = -1;
    public float dragThreshold = 10f;

    void OnEnable() { cameras.Add(this); }
    void OnDisable() { cameras.Remove(this); if (cameras.Count == 0) presses.Clear(); }

    // The first UICamera handles the touches for all of them.
    void Update()
    {
        if (cameras[0] != this) return;
        if (Input.touchCount > 0) foreach (Touch t in Input.touches) Handle(t.fingerId, t.position, t.phase);
        else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            Handle(-1, Input.mousePosition, Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved);
    }

    void Handle(int id, Vector2 pos, TouchPhase phase)
    {
        Press p;
        if (phase == TouchPhase.Began)
        {
            presses[id] = p = new Press { start = pos, last = pos };
            p.target = Raycast(pos, out p.cam, out p.depth);
            if (p.target == null) return;
            p.panel = NGUITools.FindInParents<UIDraggablePanel>(p.target);
            p.target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        if (!presses.TryGetValue(id, out p) || p.target == null) return;
        if (pos != p.last)
        {
            p.dragged |= (pos - p.start).magnitude > dragThreshold;
            p.target.SendMessage("OnDrag", pos - p.last, SendMessageOptions.DontRequireReceiver);
            if (p.panel != null) p.panel.Drag(World(p, pos) - World(p, p.last));
            p.last = pos;
        }
        if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled) return;
        presses.Remove(id);
        p.target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (p.panel != null) p.panel.Release();
        if (!p.dragged && Raycast(pos, out _, out _) == p.target) p.target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static Vector3 World(Press p, Vector2 pos) { return p.cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, p.depth)); }

    static GameObject Raycast(Vector2 pos, out Camera cam, out float depth)
    {
        foreach (UICamera ui in cameras.Where(c => c.camera != null && c.camera.enabled).OrderByDescending(c => c.camera.depth))
        {
            cam = ui.camera;
            if (Physics.Raycast(cam.ScreenPointToRay(pos), out RaycastHit hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & ui.eventReceiverMask))
            {
                depth = cam.nearClipPlane + hit.distance;
                return hit.collider.gameObject;
            }
        }
        cam = null;
        depth = 0f;
        return null;
    }
}
