// Stand-in for FingerGestures 2.x: the component in a scene turns the player's touches, each frame, into the static
// events: a finger down, moving, standing still (with the time it has stood) and up (with the time it was held); a tap
// (up within tapTime without moving past dragThreshold pixels); a finger drag once it moves past dragThreshold; and the
// default drag events for a drag made with one finger alone.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    class Finger { public Vector2 start, last; public float down, still; public bool dragging, alone; }

    public static event Action<int, Vector2> OnFingerDown, OnFingerMove;
    public static event Action<int, Vector2, float> OnFingerUp, OnFingerStationary;
    public static event Action<int, Vector2, int> OnFingerTap;
    public static event Action<int, Vector2, Vector2> OnFingerDragBegin, OnFingerDragMove;
    public static event Action<int, Vector2> OnFingerDragEnd;
    public static event Action<Vector2, Vector2> OnDragBegin, OnDragMove;
    public static event Action<Vector2> OnDragEnd;

    public float dragThreshold = 5f, tapTime = 0.5f;
    static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
    static readonly List<FingerGestures> instances = new List<FingerGestures>();

    void OnEnable() { instances.Add(this); }
    void OnDisable() { instances.Remove(this); if (instances.Count == 0) fingers.Clear(); }

    void Update()
    {
        if (instances[0] != this) return;
        float now = Time.realtimeSinceStartup;
        foreach (Touch t in Input.touches)
        {
            int id = t.fingerId;
            Vector2 pos = t.position;
            if (t.phase == TouchPhase.Began)
            {
                fingers[id] = new Finger { start = pos, last = pos, down = now, still = now };
                OnFingerDown?.Invoke(id, pos);
                continue;
            }
            if (!fingers.TryGetValue(id, out Finger f)) continue;
            if (pos != f.last)
            {
                OnFingerMove?.Invoke(id, pos);
                f.still = now;
                if (f.dragging) { OnFingerDragMove?.Invoke(id, pos, pos - f.last); if (f.alone) OnDragMove?.Invoke(pos, pos - f.last); }
                else if ((pos - f.start).magnitude > dragThreshold)
                {
                    f.dragging = true;
                    f.alone = fingers.Count == 1;
                    OnFingerDragBegin?.Invoke(id, pos, f.start);
                    if (f.alone) OnDragBegin?.Invoke(pos, f.start);
                }
                f.last = pos;
            }
            else if (t.phase == TouchPhase.Stationary) OnFingerStationary?.Invoke(id, pos, now - f.still);
            if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) continue;
            fingers.Remove(id);
            OnFingerUp?.Invoke(id, pos, now - f.down);
            if (f.dragging) { OnFingerDragEnd?.Invoke(id, pos); if (f.alone) OnDragEnd?.Invoke(pos); }
            else if (now - f.down <= tapTime) OnFingerTap?.Invoke(id, pos, 1);
        }
    }
}
