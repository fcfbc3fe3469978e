/*
 * Exposes MarkLooped, a parameterless call that marks the implementer as looped.
 */
using UnityEngine;

public interface IUseCurve
{
	void MarkLooped();
}
