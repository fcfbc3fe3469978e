/*
 * Base moving entity: Init picks the transform to move, itself by default, and attaches an
 * AnimationStepSequence by subscribing to its end event and running its Setup. Each Step call
 * takes the sequence's offset for that frame and translates the target by it, and the end handler
 * unsubscribes.
 */
using UnityEngine;
public class PRINORIA_Entity : MonoBehaviour
{
    protected int entityId;
	
	protected Transform targetTransform;
	
	public AnimationStepSequence sequence;

	public virtual void Init(AnimationStepSequence inSequence, Vector2 startingPosition )
	{
		if (targetTransform == null)
		{
			targetTransform = transform;
		}
		
		SetAnimationSequence (inSequence);
	}
	
	public virtual void UpdateEntityPosition(Vector2 offset)
	{
		Translate(offset);
	}
	
	protected virtual void Translate(Vector2 offset)
	{
		targetTransform.Translate(new Vector3(offset.x, offset.y, 0));
	}
	
	public virtual void SetAnimationSequence(AnimationStepSequence inSequence)
	{
		sequence = inSequence;
		if (sequence == null) 
		{
			Debug.LogError("AnimationStepSequence is null");
			return;
		}
		sequence.OnSequenceEnded += OnSequenceEnded;
		sequence.Setup(entityId);
	}
	
	public virtual bool Step()
	{
		Vector2 position = sequence.Step();
		UpdateEntityPosition(position);
		// Returns true in every case.
		return true;
	}
	
	public virtual void SetTargetTransform(Transform inTransform)
	{
		targetTransform = inTransform;
	}
	
	protected virtual void OnSequenceEnded()
	{
		// Unsubscribing here means a sequence that is reused later does not call back into this
		// entity.
		sequence.OnSequenceEnded -= OnSequenceEnded;
	}
}
