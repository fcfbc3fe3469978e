/*
 * Moves an entity by angle and height around a center instead of flat x/y. Each x offset from the
 * sequence turns the heading about the z axis by that many degrees, each y offset changes the
 * height, and the position is the up vector rotated by the heading and scaled by the height.
 */
using System;
using UnityEngine;

public class PRINORIA_PlanetaryEntity : PRINORIA_Entity
{
	// Planetary vars
	protected float initialAngle;
	protected float currentHeight;
	[HideInInspector]public Quaternion heading = Quaternion.identity;
	protected Vector3 upAxis = Vector3.up;
	public static Vector3 perpendicular = new Vector3(0f, 0f, -1f);
	
	// Convert this object to have a planetary rotation
	public virtual void Init(Vector2 startingPosition )
	{
		if (targetTransform == null)
		{
			targetTransform = transform;
			targetTransform.position = new Vector3(startingPosition.x, startingPosition.y, 0);
		}
		
		// startingPosition.x is the start angle in degrees and y the height: (30, 5) puts the
		// entity 5 units out along up turned 30 degrees about z.
		heading = Quaternion.Euler(new Vector3(0.0f, 0.0f, startingPosition.x));
		currentHeight = startingPosition.y;
	}
	
	public override void Init(AnimationStepSequence inSequence, Vector2 startingPosition )
	{
		Init(startingPosition);
		SetAnimationSequence (inSequence);
	}
	
	// Event functions
	public override void UpdateEntityPosition(Vector2 offset)
	{
		Translate(offset);
		UpdatePositionRotation();
	}
	
	protected override void Translate(Vector2 offset)
	{
		currentHeight += offset.y;
		Quaternion axis = Quaternion.AngleAxis(offset.x, perpendicular);
		// A rotation of 0 degrees is the identity, so extra leaves the heading as it is.
		Quaternion extra = Quaternion.AngleAxis(0.0f, upAxis);
		heading *= extra * axis;
	}
	
	protected virtual void UpdatePositionRotation()
	{
		// Update position
		targetTransform.localPosition = heading * Vector3.up * currentHeight;
		// Update rotation
		Quaternion newRotation = targetTransform.rotation;
		newRotation.SetLookRotation(Vector3.forward, new Vector3(targetTransform.localPosition.x,targetTransform.localPosition.y,0.0f));
		targetTransform.rotation = heading * Quaternion.LookRotation(Vector3.forward, Vector3.zero);
	}
}
