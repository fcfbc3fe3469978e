/*
 * Marker type that lets Light_TimeShift find the sky backplate renderer.
 */
using UnityEngine;

public class FUT_LevelBackplateRenderer : RendererFetcher {

}
