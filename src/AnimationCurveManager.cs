/*
 * Keeps a shared registry of path curves keyed by clip name and counts how many users hold each
 * one. Curves register themselves in their Awake and are stopped at once. Callers take a curve
 * with GetAnimationCurveRef and give it back with ReleaseAnimationCurveRef, and the last release
 * stops its animation. The stop happens only when the releases for a key match its gets.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationCurveManager : MonoBehaviour
{
    private List<WelralinAnimationCurve> curveList;
    private Dictionary<string, WelralinAnimationCurve> curveDictionary;
    private Dictionary<string, int> activeCurveCounts;
    private static AnimationCurveManager instance;

    /// <summary>
    /// Uses a scene instance if one exists, and otherwise creates one on a new GameObject.
    /// AddComponent runs Awake, so the collections exist before the instance is returned.
    /// </summary>
    public static AnimationCurveManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (AnimationCurveManager)FindObjectOfType(typeof(AnimationCurveManager));
                if (instance == null)
                {
                    instance = new GameObject("__AnimationCurveContainer").AddComponent<AnimationCurveManager>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        curveList = new List<WelralinAnimationCurve>();
        curveDictionary = new Dictionary<string, WelralinAnimationCurve>();
        activeCurveCounts = new Dictionary<string, int>();
    }

    public void RegisterAnimationCurveInstance(WelralinAnimationCurve inAnimCurveTest)
    {
        if (!curveDictionary.ContainsKey(inAnimCurveTest.animation.clip.name))
        {
            curveDictionary.Add(inAnimCurveTest.animation.clip.name, inAnimCurveTest);
            inAnimCurveTest.animation.Stop();
        }
        else
        {
            Debug.LogError("We already have this curve test. No need for duplicates :)");
        }
    }

    /// <summary>
    /// Logs and returns null for an unknown key; otherwise adds one to the key's user count.
    /// </summary>
    public WelralinAnimationCurve GetAnimationCurveRef(string inKey)
    {
        WelralinAnimationCurve curve = null;
        if (curveDictionary.ContainsKey(inKey))
        {
            curve = curveDictionary[inKey];
        }
        else
        {
            Debug.LogError("No key " + inKey + " exists.");
            return null;
        }

        if (curve != null)
        {
            if (activeCurveCounts.ContainsKey(inKey))
            {
                activeCurveCounts[inKey]++;
            }
            else
            {
                activeCurveCounts.Add(inKey, 1);
            }
        }
        return curve;
    }

    /// <summary>
    /// Two gets followed by two releases take the count through 2, 1 and 0. At 0 the key's entry is
    /// dropped and its animation stopped.
    /// </summary>
    public void ReleaseAnimationCurveRef(string inKey)
    {
        if (activeCurveCounts.ContainsKey(inKey))
        {
            activeCurveCounts[inKey]--;
            if (activeCurveCounts[inKey] == 0)
            {
                activeCurveCounts.Remove(inKey);
                curveDictionary[inKey].animation.Stop();
            }
        }
        else
        {
            activeCurveCounts.Add(inKey, 1);
        }
    }
}
