/*
 * Four rope kinds, Rope, Chain, Hose and Object, numbered 0 to 3.
 */
using UnityEngine;

public enum MegaRopeType
{
	Rope,
	Chain,
	Hose,
	Object,
}
