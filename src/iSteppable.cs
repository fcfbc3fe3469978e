/*
 * Implementers advance by one step each time Step is called.
 */
using UnityEngine;

public interface ISteppable
{
	void Step();
}
