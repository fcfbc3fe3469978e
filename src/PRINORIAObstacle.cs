/*
 * Marks an obstacle with the face a collision happens on and a thrust force, with a flag that
 * enableThrust and disableThrust switch and Thrusting reads. Its forward direction, which
 * GetForward returns, is drawn as a green arrow while the object is selected. Collisions only
 * write log messages.
 */
using UnityEngine;

public class PRINORIAObstacle : MonoBehaviour
{
    public enum CollisionFace
    {
        Top,
        Sides,
        Bottom,
        Left,
        Right,
        None
    }
    public CollisionFace collisionFace;
    public bool _isThrusting;
    public float thrustForce;

    // Gizmos
    private float lineLength = 5.0f;
    private float arrowLength = 1.5f;
    private float arrowAngle = 45.0f;

    public bool Thrusting
    {
        get
        {
            return _isThrusting;
        }
    }
    public void enableThrust()
    {
        _isThrusting = true;
    }
    public void disableThrust()
    {
        _isThrusting = false;
    }

    private void OnDrawGizmosSelected()
    {
        DrawArrow.ForGizmo(transform.position, transform.forward, Color.green, arrowLength, arrowAngle, lineLength);
    }

    public Vector3 GetForward()
    {
        return transform.forward;
    }
    public void OnCollisionEnter()
    {
        Debug.Log("PRINORIAObstacle is reporting a collision. CollisionFace value is: " + collisionFace);
    }
    public void OnCollisionExit()
    {
        Debug.Log("Ending collision");
    }

}
