// A small gameplay level built as a scene would hold it: the pools the code names, the planet with its gravity, the
// world, the hero's truck with its weapon mount, and what a test adds; loaded by name so that Awake runs after all
// of it is in place.
using System;
using UnityEngine;

public static class Level
{
    public const float Radius = 30f;

    public static Hero Load(Action more = null)
    {
        EngineHost.WwwLoopback = "http://127.0.0.1:9"; // the promotion check finds no server
        Galaxy.sectors.Clear(); // what a run keeps, cleared: each test is a new run
        Galaxy.CurrentPlanetData = null;
        EngineHost.RegisterScene("TestLevel", () =>
        {
            foreach (string pool in new[] { "WeaponProjectiles", "EnemyPool", "EnemyProjectiles", "ImpactFX", "SK" })
                new GameObject(pool).AddComponent<SpawnPool>();
            var planet = new GameObject("Planet") { tag = "Ground" };
            planet.AddComponent<SphereCollider>().radius = Radius;
            planet.AddComponent<PlanetGravityAttractor>();
            new GameObject("World").AddComponent<World>();
            BuildHero();
            BuildControls();
            more?.Invoke();
        });
        EngineHost.LoadScene("TestLevel");
        EngineHost.Step();
        return Hero.heroRef;
    }

    static void BuildHero()
    {
        var root = new GameObject("Hero");
        var truck = Child(root, "Truck", new Vector3(0f, Radius + 0.5f, 0f));
        truck.tag = GameConstants.PLAYER;
        truck.AddComponent<SphereCollider>();
        truck.AddComponent<HeroPhysics>();
        var animated = Child(root, "animatedTruck", Vector3.zero);
        var anim = animated.AddComponent<Animation>();
        foreach (string clip in new[] { "suspension", "rocking", "frontStop", "backStop", "hit" })
            anim.AddClip(new AnimationClip(), clip);
        Child(animated, "suspension", Vector3.zero);
        Child(animated, "rockerJoint", Vector3.zero);
        var hero = root.AddComponent<Hero>();
        hero.maxSpeed = 300f;
        hero.moveToSpeedTimeWeight = 0.002f;
        hero.truckRef = truck.transform;
        hero.rootJoint = animated.transform;
        hero.weaponMount = Child(truck, "weaponMount", new Vector3(0f, 0.5f, 0f)).transform;
        hero.rearTransform = Child(truck, "rear", new Vector3(-1f, 0f, 0f)).transform;
        hero.frontTransform = Child(truck, "front", new Vector3(1f, 0f, 0f)).transform;
        hero.pSys_Slow = Child(truck, "slow", Vector3.zero).AddComponent<ParticleSystem>();
        hero.pSys_Medium = Child(truck, "medium", Vector3.zero).AddComponent<ParticleSystem>();
        hero.pSys_Fast_L = Child(truck, "fastL", Vector3.zero).AddComponent<ParticleSystem>();
        hero.pSys_Fast_R = Child(truck, "fastR", Vector3.zero).AddComponent<ParticleSystem>();
    }

    // The game camera, and the gameplay UI: its own camera far from the planet, the buttons on layer 18, and the touch
    // input that the UI manager listens to.
    static void BuildControls()
    {
        var main = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        main.transform.position = new Vector3(0f, Radius, -40f);
        main.cullingMask = ~(1 << 18);
        new GameObject("FingerGestures").AddComponent<FingerGestures>();
        var anchor = new GameObject("Gameplay_UI") { layer = 18 };
        anchor.transform.position = new Vector3(10000f, 0f, 0f);
        var gui = Child(anchor, "Gameplay_UI_Camera", new Vector3(0f, 0f, -100f)).AddComponent<Camera>();
        gui.orthographic = true;
        gui.orthographicSize = 360f;
        gui.cullingMask = 1 << 18;
        gui.depth = 1f;
        var ui = anchor.AddComponent<PRINORIA_GameplayUIManager>();
        ui.anchor = anchor;
        ui.guiCamera = gui;
        ui.leftThrottleButton = Button(anchor, "LeftButton", -550f);
        ui.rightThrottleButton = Button(anchor, "RightButton", -350f);
        ui.jumpButtonGO = Button(anchor, "JumpButton", 350f);
        ui.fireButtonGO = Button(anchor, "FireButton", 550f);
    }

    static GameObject Button(GameObject anchor, string name, float x)
    {
        var button = Child(anchor, name, new Vector3(x, -250f, 0f));
        button.layer = 18;
        button.AddComponent<BoxCollider>().size = new Vector3(150f, 150f, 1f);
        return button;
    }

    // The town and the level's controller: buildings (id, heading, citizens) with their managers, and the game
    // controller that fills them and starts the level as the loading screen would.
    public static void Town(params (int id, float heading, int citizens)[] buildings)
    {
        var world = GameObject.Find("World").GetComponent<World>();
        world.sectorId = "FUT";
        world.planetId = "FUT1";
        world.citizenPrefabs = new System.Collections.Generic.List<GameObject> { Resources.Load<GameObject>("Citizens/Citizen") };
        new GameObject("CitizenManager").AddComponent<CitizenManager>();
        new GameObject("BuildingManager").AddComponent<BuildingManager>();
        foreach (var b in buildings)
        {
            var house = new GameObject("House" + b.id);
            house.transform.position = Quaternion.Euler(0f, 0f, b.heading) * Vector3.up * Radius;
            var building = house.AddComponent<Building>();
            building.buildingId = b.id;
            building.citizenCount = b.citizens;
        }
        new GameObject("GameController").AddComponent<PRINORIA_GameController>();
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
