/*
 * Marker type that lets Light_TimeShift find the shared building renderer.
 */
using UnityEngine;

public class FUT_LightTimeShiftBuildingRenderer : RendererFetcher {

}
