/*
 * Player body whose force properties scale the input axes by m_Force, so full right input gives 8.
 * Update flags a jump only while grounded.
 */
using UnityEngine;

public class PlayerGravityBody : FauxGravityBody
{
    protected bool m_Jumping = false;

    public float m_MaxSpeed = 4.5f;
    public float m_Force = 8.0f;
    public float m_JumpSpeed = 5.0f;

    public float HorizontalForce
    {
        get { return Input.GetAxis("Horizontal") * m_Force; }
    }

    public float VerticalForce
    {
        get { return Input.GetAxis("Vertical") * m_Force; }
    }

    protected void Update()
    {
        if (Input.GetButtonDown ("Jump") && Grounded >= 1)
        {
            m_Jumping = true;
        }
    }

    /// <summary>
    /// Empty override, so the base call to the attractor does not run for the player.
    /// </summary>
    protected override void FixedUpdate ()
    {
    }
}
