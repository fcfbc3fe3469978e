/*
 * Picks Alpha (0) or Distance (1) as the follow mode.
 */
using UnityEngine;

public enum MegaFollowMode { Alpha, Distance }
