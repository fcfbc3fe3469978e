using UnityEngine;

public enum MegaHandleType
{
	Position,	// match curve position in handle
	Free,		// free form
}
