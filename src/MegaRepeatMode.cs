/*
 * Three repeat modes, Loop, Clamp and PingPong, numbered 0 to 2.
 */
using UnityEngine;

public enum MegaRepeatMode { Loop, Clamp, PingPong }
