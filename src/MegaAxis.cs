/*
 * Selects one of three axes, valued X=0, Y=1 and Z=2.
 */
using UnityEngine;

public enum MegaAxis {X, Y, Z}
