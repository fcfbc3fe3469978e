/*
 * Walk mode choice between Alpha (0) and Distance (1), with the same members as MegaFollowMode.
 */
using UnityEngine;

public enum MegaWalkMode { Alpha, Distance }
