/*
 * Returns the Renderer on the same object, and its subclasses let other code find particular
 * renderers by type.
 */
using UnityEngine;

public class RendererFetcher : MonoBehaviour
{
	public virtual Renderer GetRenderer()
	{
		return GetComponent<Renderer>();
	}
}
