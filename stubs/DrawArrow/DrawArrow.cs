// Stand-in for the DrawArrow gizmo helper: gizmos are drawn only in the editor, so a player draws nothing.
using UnityEngine;

public static class DrawArrow
{
    public static void ForGizmo(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle, float length) { }
}
