/*
 * Rigidbody moved by a custom attractor instead of Unity gravity. Awake turns off built-in gravity
 * and rotation, and FixedUpdate hands the body to m_Attractor every physics step. Collisions with
 * objects tagged WorldObject keep a grounded count.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FauxGravityBody : MonoBehaviour
{
    public FauxGravityAttractor m_Attractor;

    /// <summary>
    /// A count rather than a flag, so the body stays grounded while touching two world objects
    /// until both contacts end; it does not go below zero.
    /// </summary>
    protected int m_Grounded = 0;

    public int Grounded
    {
        get { return m_Grounded; }
    }

    protected void Awake()
    {
        rigidbody.WakeUp ();
        rigidbody.useGravity = false;
        rigidbody.freezeRotation = true;
    }

    protected virtual void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "WorldObject")
        {
            m_Grounded++;
            Debug.Log("I'm grounded");
        }

    }

    protected virtual void OnCollisionExit(Collision c)
    {
        if (c.gameObject.tag == "WorldObject" && m_Grounded > 0)
        {
            m_Grounded--;
            Debug.Log("I'm NOT grounded");
        }
    }

    protected virtual void FixedUpdate()
    {
        if(m_Attractor != null)
            m_Attractor.Attract(this);
    }
}
