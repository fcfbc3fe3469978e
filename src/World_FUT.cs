/*
 * Subclass of World that adds nothing and behaves exactly as World.
 */
using UnityEngine;


public class World_FUT : World 
{
	
}
