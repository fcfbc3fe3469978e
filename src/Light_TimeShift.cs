/*
 * Moves scene lighting step by step through a list of colors. Each NextColor call moves the index
 * on and starts a coroutine that, over changeTimes[index] seconds, blends the ambient light, the
 * light's intensity and a night value into the shared building, backplate, planet and citizen
 * building materials. Start finds these renderers through their marker components. Because shared
 * material edits change the material for every user, OnDisable writes initialNightAmount back.
 * ExecuteInEditMode makes all of this run in the editor too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Light_TimeShift : MonoBehaviour
{

    public Light OneLightRef;
    private List<Renderer> citizenBuildingRenderer = new List<Renderer>();
    private Renderer building_Component_MAT, skyBackPlate_Renderer;
    public Renderer planetRenderer;
    public float initialNightAmount;
    public List<Color> colors = new List<Color>();
    public List<float> changeTimes = new List<float>();
    public float maxLightIntensity = 0.17f;
    /// <summary>
    /// Index into both colors and changeTimes, so changeTimes needs at least as many entries as
    /// colors.
    /// </summary>
    public int currentColor = -1;
    private float changeTime = 1.0f;
    private float newIntensity = 1.0f;

    /// <summary>
    /// When this is 0 or more, NextColor jumps straight to that step and no shift runs.
    /// </summary>
    public int bypassToStep = -1;

    public void Start ()
    {
        currentColor = 0;
        try
        {
            FUT_LevelBackplateRenderer backPlate =
                (FUT_LevelBackplateRenderer)FindObjectOfType(typeof(FUT_LevelBackplateRenderer));
            if( backPlate != null )
            {
                skyBackPlate_Renderer = backPlate.GetRenderer();
            }
        }
        catch(System.Exception e)
        {
            Debug.LogWarning("no backplate renderer found");
        }
        try
        {   
            FUT_LightTimeShiftBuildingRenderer lightRenderer =
                    (FUT_LightTimeShiftBuildingRenderer)FindObjectOfType(typeof(FUT_LightTimeShiftBuildingRenderer));
            if( lightRenderer != null )
            {
                building_Component_MAT = lightRenderer.GetRenderer();
                // This value is read before any change so that OnDisable can put it back.
                initialNightAmount = building_Component_MAT.sharedMaterial.GetFloat("_NightAmount");
            }
        }
        catch(System.Exception e)
        {
            Debug.LogWarning("no building light shift renderer found");
        }
        citizenBuildingRenderer = new List<Renderer>();
        // The list is filled only here, so building renderers created after Start do not change
        // with the light.
        BuildingRenderer[] buildingRenderers = (BuildingRenderer[])FindObjectsOfType(typeof(BuildingRenderer));
        for(int i = 0; i < buildingRenderers.Length; i++ )
        {
            citizenBuildingRenderer.Add(buildingRenderers[i].GetRenderer());
        }
    }
    private void OnDisable()
    {
        if(building_Component_MAT != null)
        {
            building_Component_MAT.sharedMaterial.SetFloat("_NightAmount", initialNightAmount);
        }
        if(skyBackPlate_Renderer != null)
        {
            skyBackPlate_Renderer.sharedMaterial.SetFloat("_EmissionLM", initialNightAmount);
        }
        if(citizenBuildingRenderer != null)
        {
            float len = citizenBuildingRenderer.Count;
            for(int i = 0; i < len; i++)
            {
                if(citizenBuildingRenderer[i] != null)
                {
                    citizenBuildingRenderer[i].sharedMaterial.SetFloat("_NightAmount", initialNightAmount);
                }
            }
            citizenBuildingRenderer.Clear();
        }
    }
    IEnumerator ShiftColor()
    {
        float i = 0.0f;
        // With a change time of 4 seconds, rate is 0.25 and i reaches 1 after about 4 seconds of
        // frames.
        float rate = 1.0f / changeTimes[currentColor];
        float numCitizenBuildings = citizenBuildingRenderer.Count;
        // The shift starts from the material's current value, so a shift cut off partway carries
        // on from where it stopped.
        float startPercent = building_Component_MAT.sharedMaterial.GetFloat("_NightAmount");
        // The target is step divided by the number of colors: with 4 colors, step 2 gives 0.5 and
        // the last step, 3, gives 0.75.
        float targetPercent = ( (float)currentColor / (float)colors.Count);
        float nightAmount = 0.0f;

        Color startColor = RenderSettings.ambientLight;
        Color targetColor = colors[currentColor];
        int j = 0;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            RenderSettings.ambientLight = Color.Lerp(startColor, targetColor, i);

            if (currentColor != 0)
            {
                // With 4 colors, step 1 gives 0.75 and step 2 gives 0.5; at step 0 the value from
                // the previous step is kept.
                newIntensity = 1 - ((float)currentColor / colors.Count);
            }

            float totalIntensity = newIntensity * maxLightIntensity;

            // Each frame the blend starts from the current intensity while i grows, so the
            // intensity lands on the target once i reaches 1.
            OneLightRef.intensity = Mathf.Lerp(OneLightRef.intensity, totalIntensity, i);

            nightAmount = Mathf.Lerp(startPercent, targetPercent, i);
            building_Component_MAT.sharedMaterial.SetFloat("_NightAmount", nightAmount);

            skyBackPlate_Renderer.sharedMaterial.SetFloat("_EmissionLM", nightAmount);

            if( planetRenderer != null )
                planetRenderer.sharedMaterial.SetFloat("_RimPower", WelralinUtils.Remap(nightAmount, 0, 1, 3.5f, 8f));

            for( j = 0; j < citizenBuildingRenderer.Count; j++)
            {
                citizenBuildingRenderer[j].sharedMaterial.SetFloat("_NightAmount", nightAmount);
            }
            yield return null;
        }
    }

    public void NextColor()
    {
        // Both tests together mean the same as bypassToStep >= 0.
        if(bypassToStep != -1 && bypassToStep >= 0)
        {
            currentColor = bypassToStep;
            return;
        }
        // At the last color the index stays where it is, but the shift still restarts toward that
        // same target.
        if( currentColor >= colors.Count-1 )
        {
        } else {
		    currentColor++;
        }
		// The coroutine runs only when these renderers were found, because ShiftColor uses them
		// without checking.
		if(building_Component_MAT != null  &&  citizenBuildingRenderer != null  &&  skyBackPlate_Renderer != null )
		{
			// Starting by name lets the string form of StopCoroutine end a shift still running, so
			// two shifts never write the same values at once.
			StopCoroutine("ShiftColor");
			StartCoroutine("ShiftColor");
		}
	}

    public void GotoCurrentColor()
    {
        // All values are set at once with no blending, and the intensity is always the maximum
        // whatever the step.
        RenderSettings.ambientLight = colors[currentColor];
        OneLightRef.intensity = maxLightIntensity;
        float value = ( (float)currentColor / (float)colors.Count);
        // Storing this value makes OnDisable restore the current step instead of the starting
        // state.
        initialNightAmount = value;
        Debug.Log(WelralinUtils.Remap(value, 0, 1, 3.5f, 8f));
        if(building_Component_MAT != null)
        {
            building_Component_MAT.sharedMaterial.SetFloat("_NightAmount", value);
        }
        if(skyBackPlate_Renderer != null)
        {
            skyBackPlate_Renderer.sharedMaterial.SetFloat("_EmissionLM", value);
        }
        for(int j = 0; j < citizenBuildingRenderer.Count; j++ )
        {
            citizenBuildingRenderer[j].sharedMaterial.SetFloat("_NightAmount", value);
        }
        if( planetRenderer != null )
            planetRenderer.sharedMaterial.SetFloat("_RimPower", WelralinUtils.Remap(value, 0, 1, 3.5f, 8f));
    }

    private void SetChangeTime(float ct)
    {
        changeTime = ct;
    }
}
