/*
 * Four mesh shape kinds, Fill, Tube, Box and Ribbon, numbered 0 to 3.
 */
using UnityEngine;

public enum MeshShapeType{
	Fill, Tube, Box, Ribbon
}
