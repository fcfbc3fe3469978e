/*
 * Four hose smoothing choices, with explicit values 0 to 3 matching declaration order.
 */
using UnityEngine;

public enum MegaHoseSmooth
{
	SMOOTHALL  = 0,
	SMOOTHNONE = 1,
	SMOOTHSIDES = 2,
	SMOOTHSEGS = 3,
}
