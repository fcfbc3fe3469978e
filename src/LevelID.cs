/*
 * Holds only an enum of level identifiers, numbered upward from TUTORIAL = 0.
 */
using UnityEngine;

public class LevelID : MonoBehaviour 
{
	public enum LevelNames
	{
		TUTORIAL	= 0,
		FUT_01,
		FUT_02,
		FUT_03,
		FUT_04,
		FUT_BOSS

	}
}
