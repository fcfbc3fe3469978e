/*
 * Marker type that lets Light_TimeShift find the renderers of the citizens' buildings.
 */
using UnityEngine;

public class BuildingRenderer : RendererFetcher {

}
