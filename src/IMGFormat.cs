/*
 * Two image file formats to choose from: Tga (0) and Jpg (1).
 */
using UnityEngine;

public enum IMGFormat
{
    Tga,
    Jpg
}
