/*
 * Three hose shape types with explicit values: Round 0, Rectangle 1 and DSection 2.
 */
using UnityEngine;

public enum MegaHoseType
{	
	Round	  = 0,
	Rectangle = 1,
	DSection  = 2, 
}
