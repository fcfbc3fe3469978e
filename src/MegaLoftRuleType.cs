/*
 * Five loft rule kinds: Start, End, Filler, Regular and Placed, valued 0 to 4.
 */
using UnityEngine;

public enum MegaLoftRuleType
{
	Start, End, Filler, Regular, Placed,
}
