// The level's stage (the FUT 1 scene without its waves, as the player builds it) for tests that bring their own
// enemies; loaded by name so that Awake runs after all of it is in place.
using System;
using UnityEngine;

public static class Level
{
    public const float Radius = 30f;

    public static Hero Load(Action more = null)
    {
        GameplayUiTests.StartGame();
        EngineHost.Step();
        EngineHost.RegisterScene("TestLevel", Scenes.Stage + more);
        EngineHost.LoadScene("TestLevel");
        EngineHost.Step();
        return Hero.heroRef;
    }

    // A path curve that keeps its enemy in place, one second a pass.
    public static void HoverCurve()
    {
        var curve = new GameObject("Hover");
        var anim = curve.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { name = "Hover" }, "Hover");
        anim.clip = anim.GetClip("Hover");
        curve.AddComponent<WelralinAnimationCurve>();
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    // An enemy hovering at the heading (degrees) and height, as MinorWave places it.
    public static T Enemy<T>(string name, float heading, float height, float health = 1f) where T : EnemyBehavior
    {
        var go = new GameObject(name);
        go.AddComponent<SphereCollider>().radius = 1f;
        var mesh = Child(go, "mesh", Vector3.zero);
        mesh.AddComponent<Animation>().AddClip(new AnimationClip(), "death");
        var enemy = go.AddComponent<T>();
        enemy.childMesh = mesh.transform;
        enemy.health = health;
        go.transform.rotation = Quaternion.Euler(0f, 0f, heading);
        go.transform.position = go.transform.rotation * Vector3.up * height;
        return enemy;
    }

    // Steps its enemy each physics step, as the wave that deployed it would.
    public class Stepper : MonoBehaviour
    {
        void FixedUpdate() { GetComponent<EnemyBehavior>().Step(); }
    }
}
