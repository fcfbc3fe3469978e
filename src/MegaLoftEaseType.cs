using UnityEngine;

/// <summary>
/// Ten loft easing choices, numbered zero to nine in declaration order.
/// </summary>
public enum MegaLoftEaseType {Sine, Expo, Circ, Quad, Cubic, Quart, Quint, Back, Square, Lerp};
