// The level scenes: the planet of World.GetSceneName's sector and planet with its gravity, the hero's truck, the town,
// the enemy waves, the pools, the game camera and the gameplay UI under the UI camera, wired as the scene holds them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    const int GuiLayer = 18, HeroLayer = 21;
    // The gameplay UI sits away from the planet, so that rays through the UI camera meet only the UI.
    static readonly Vector3 UiOrigin = new Vector3(5000f, 0f, 0f);
    // The buildings' headings about the planet's centre (degrees, as an enemy's heading).
    static readonly float[] BuildingHeadings = { 40f, 144f, 260f };

    // The tutorial, with its story before play.
    static readonly Action Fut00 = Level("FUT", "FUT0", "invaders are after the town's folk! tap to defend them", TutorialWave);
    // Two LilChips over the start, captors at the first and third buildings, two LilChips that shoot at 100 degrees;
    // then the wheel boss.
    static readonly Action Fut01 = Level("FUT", "FUT1", null, Wave(Minor("LilChip", 2, 0f, 44f),
        Minor("Spinston", 1, 40f, 40f, new Seq { capture = 1 }), Minor("Spinston", 1, 260f, 40f, new Seq { capture = 3 }),
        Minor("LilChip", 2, 100f, 44f, new Seq { firing = "t|0_1|1_2", repeats = 10 })), WheelBossWave);
    // FUT 1 without its waves: the stage for enemies that a caller brings (the tests of single enemies and weapons).
    public static readonly Action Stage = Level("FUT", "FUT1", null);
    // A captor at each building; then the prototype boss; then the other enemy kinds, one after another.
    static readonly Action Zalvano01 = Level("FUT", "ARB1", null, Wave(Minor("Spinston", 1, 40f, 40f, new Seq { capture = 1 }),
        Minor("Spinston", 1, 144f, 40f, new Seq { capture = 2 }), Minor("Spinston", 1, 260f, 40f, new Seq { capture = 3 })), PrototypeBossWave,
        EnemyKindsWave);

    static GameObject Go(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) { go.layer = parent.gameObject.layer; go.transform.parent = parent; }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static Transform Prefab(string path) { return Resources.Load<GameObject>(path).transform; }

    static Vector3 OnPlanet(float heading, float height) { return Quaternion.Euler(0f, 0f, heading) * Vector3.up * height; }

    // A UI object: a label when there is text, a collider that takes touches when there is a size.
    static GameObject Ui(string name, Transform parent, float x, float y, string text = null, float w = 0f, float h = 0f)
    {
        GameObject go = Go(name, parent, x, y);
        if (text != null) go.AddComponent<UILabel>().text = text;
        if (w > 0f) go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1f);
        return go;
    }

    static GameObject Button(string name, Transform parent, float x, float y, string text, GameObject target, string function)
    {
        GameObject go = Ui(name, parent, x, y, text, 160f, 90f);
        Add<UIButtonMessage>(go, m => { m.target = target; m.functionName = function; });
        return go;
    }

    // An animation of the clips named (the first is its own clip), each as long as given, that waits to be played.
    static Animation Clips(GameObject go, float length, params string[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        a.playAutomatically = false;
        foreach (string clip in clips) a.AddClip(new AnimationClip { name = clip, length = length }, clip);
        a.clip = a.GetClip(clips[0]);
        return a;
    }

    static UILabel Label(string name, Transform parent, float x, float y, string text = "") { return Ui(name, parent, x, y, text).GetComponent<UILabel>(); }

    static UISprite Sprite(string name, Transform parent, string sprite) { return Add<UISprite>(Go(name, parent), s => s.spriteName = sprite); }

    // One level: the sector and planet, the major waves that the builder makes under the enemy manager, and the story
    // shown before play, if any.
    static Action Level(string sectorId, string planetId, string story, params Func<Transform, MajorWaveBase>[] waves)
    {
        return () =>
        {
            _ = GameSettings.Instance; // kept from the menus, or made for a level started alone
            var controller = new GameObject("GameController").AddComponent<PRINORIA_GameController>();
            controller.audioManagerPrefab = Resources.Load<GameObject>("AudioManager");
            World world = Add<World>(new GameObject("World"), w => { w.sectorId = sectorId; w.planetId = planetId; w.citizenPrefabs = new List<GameObject> { Resources.Load<GameObject>("Citizens/Citizen") }; });
            GameObject planet = new GameObject("Planet") { tag = "Ground" };
            planet.AddComponent<SphereCollider>().radius = 30f;
            planet.AddComponent<PlanetGravityAttractor>();
            Renderer planetRenderer = planet.AddComponent<MeshRenderer>();
            planetRenderer.sharedMaterial = new Material((Shader)null) { name = "Planet" };
            Pools();
            Town();
            Hero();
            Sky(world.gameObject, planetRenderer, GameCamera());
            new GameObject("AnimationCurveManager").AddComponent<AnimationCurveManager>();
            Curve("sweep", 2f, Vector2.zero, new Vector2(6f, 0f), Vector2.zero);
            Curve("hover", 2f, Vector2.zero, new Vector2(0f, 1f), Vector2.zero);
            Curve("still", 2f);
            if (waves.Length > 0)
            {
                var enemies = Add<EnemyManager>(new GameObject("EnemyManager"), m =>
                {
                    m.explosionPrefab = Prefab("FX/EnemyExplosion").GetComponent<ParticleSystem>();
                    m.enemyDamagePrefab = Prefab("FX/EnemyDamage").GetComponent<ParticleSystem>();
                });
                foreach (var wave in waves) enemies.waves.Add(wave(enemies.transform));
            }
            Transform anchor = GameplayUI();
            if (story == null) return;
            controller.narrativeObject = Ui("Narrative", anchor, 0f, 0f, story, 1280f, 720f);
            controller.narrativeObject.AddComponent<UI_NarrativeDismisser>();
            controller.narrativeObject.SetActive(false);
        };
    }

    static void Pools()
    {
        foreach (string pool in new[] { "WeaponProjectiles", "EnemyPool", "EnemyProjectiles", "ImpactFX", "RadarPool" })
            new GameObject(pool).AddComponent<SpawnPool>();
        Add<SpawnPool>(new GameObject("SK"), p => p.prefabList.Add(Prefab("Pickups/Sprinkletonium_Small_PFB")));
    }

    static void Town()
    {
        Material town = new Material((Shader)null) { name = "Town" }; // shared, darkened by the day's light
        new GameObject("CitizenManager").AddComponent<CitizenManager>();
        new GameObject("BuildingManager").AddComponent<BuildingManager>();
        for (int i = 0; i < BuildingHeadings.Length; i++)
        {
            GameObject b = Go("Building" + (i + 1));
            b.transform.position = OnPlanet(BuildingHeadings[i], 30f);
            b.transform.rotation = Quaternion.Euler(0f, 0f, BuildingHeadings[i]);
            b.AddComponent<MeshRenderer>().sharedMaterial = town;
            b.AddComponent<BuildingRenderer>();
            if (i == 0) b.AddComponent<FUT_LightTimeShiftBuildingRenderer>();
            b.AddComponent<Building>().buildingId = i + 1;
        }
    }

    // The hero: the truck's body rolls on the planet (HeroPhysics on the truck, which carries the weapon mount); the
    // animated model beside it holds the suspension and rocker bones.
    static void Hero()
    {
        GameObject hero = new GameObject("Hero");
        GameObject truck = Go("Truck", hero.transform, 0f, 31f);
        truck.tag = "Player";
        truck.layer = HeroLayer;
        truck.AddComponent<SphereCollider>().radius = 1f;
        truck.AddComponent<HeroPhysics>();
        var paint = truck.AddComponent<SkinnedMeshRenderer>();
        GameObject model = Go("animatedTruck", hero.transform, 0f, 31f);
        Clips(model, 0.5f, "suspension", "rocking", "frontStop", "backStop", "hit");
        Go("suspension", model.transform);
        Transform rocker = Go("rockerJoint", model.transform).transform;
        ParticleSystem Fx(string name) { return Go(name, truck.transform).AddComponent<ParticleSystem>(); }
        Add<Hero>(hero, h =>
        {
            h.truckRef = truck.transform;
            h.weaponMount = Go("WeaponMount", truck.transform, 0f, 1f).transform;
            h.rootJoint = rocker;
            h.rearTransform = Go("Rear", truck.transform, -1f).transform;
            h.frontTransform = Go("Front", truck.transform, 1f).transform;
            h.pSys_Slow = Fx("SpeedSlow");
            h.pSys_Medium = Fx("SpeedMedium");
            h.pSys_Fast_L = Fx("SpeedFastL");
            h.pSys_Fast_R = Fx("SpeedFastR");
            h._speedWeight = 1200f; // degrees a second at full throttle, times the truck's distance from the centre
            // What the player may own: the coin doubler (equipped where it was bought) and the truck's paint.
            h.coinDoubler = Go("CoinDoubler", hero.transform).AddComponent<CoinMultiplier>();
            h.heroSkin = Add<HeroSkin>(Go("Skin", hero.transform), s => s.skinMaterial = new Material((Shader)null) { name = "Truck" });
            h.heroRenderer = paint;
        });
    }

    // The game camera hangs from a pivot at the planet's centre, which turns with the truck; it looks at the planet
    // from in front, so that the truck's right is the screen's right.
    static Transform GameCamera()
    {
        GameObject pivot = new GameObject("CameraPivot");
        GameObject cam = Go("Main Camera", pivot.transform, 0f, 36f, 40f);
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        cam.AddComponent<Camera>().cullingMask = ~(1 << GuiLayer);
        cam.AddComponent<PRINORIA_GameCamera>();
        return cam.transform;
    }

    // A path that enemies follow: an animation clip that the AnimationCurveManager hands out by name, which moves its
    // object through the points (x: degrees about the planet, y: height) spread evenly over its length: "sweep" out to
    // the side and back, "hover" up and down in place, "still" nowhere.
    static void Curve(string clip, float length, params Vector2[] points)
    {
        GameObject go = new GameObject(clip);
        Animation a = go.AddComponent<Animation>();
        a.clip = new AnimationClip { name = clip, length = length, wrapMode = WrapMode.Loop };
        var x = new Keyframe[points.Length];
        var y = new Keyframe[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            float time = length * i / (points.Length - 1);
            x[i] = new Keyframe(time, points[i].x);
            y[i] = new Keyframe(time, points[i].y);
        }
        a.clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(x));
        a.clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(y));
        a.AddClip(a.clip, clip);
        go.AddComponent<WelralinAnimationCurve>();
    }

    // How a minor wave's enemies come and go: spawned rate seconds apart (all at once at 0) after the delay, each one
    // stack higher than the one before, each stepping along its path (a captor hovers, the others sweep) as many times
    // as repeats; a captor's capture step, after one pass that brings it in, takes a citizen from the building given, an
    // attack step fires (the n-th enemy after the seconds that firing lists for it).
    public class Seq
    {
        public int repeats = 5, capture;
        public string firing, path;
        public float rate = 0.5f, delay, stack = 4f;
        public Type wave = typeof(MinorWave);
    }

    static void Steps(GameObject wave, Seq seq)
    {
        AnimationStepVO vo;
        if (seq.capture > 0)
        {
            Add<AnimationStep>(wave, s => s.animationStepVO = new AnimationStepVO { name = "Step 1", animationTargetName = "hover" });
            var capture = new AnimationStepCaptureVO { buildingId = seq.capture, captureTimingModifier = 0.5f, stepType = AnimationStepVO.AnimationStepType.CaptureStep };
            Add<AnimationStep_Capture>(wave, s => s.animationStepVO = s.animationStepCaptureVO = capture);
            vo = capture;
        }
        else if (seq.firing != null)
        {
            var attack = new AnimationStepAttackVO { firingTimingString = seq.firing, stepType = AnimationStepVO.AnimationStepType.AttackStep };
            Add<AnimationStep_Attack>(wave, s => s.animationStepVO = s.animationAttackStepVO = attack);
            vo = attack;
        }
        else vo = Add<AnimationStep>(wave, s => s.animationStepVO = new AnimationStepVO()).animationStepVO;
        vo.name = seq.capture > 0 ? "Step 2" : "Step 1";
        vo.animationTargetName = seq.path ?? (seq.capture > 0 ? "hover" : "sweep");
        vo.repeatCount = seq.repeats;
        AnimationStepSequence sequence = wave.AddComponent<AnimationStepSequence>();
        sequence.stepsInSequence.AddRange(wave.GetComponents<AnimationStep>());
    }

    // A minor wave of count enemies of the prefab (src/Resources/Enemies) at the heading and height.
    static Func<Transform, MinorWave> Minor(string enemy, int count, float heading, float height, Seq seq = null)
    {
        seq = seq ?? new Seq();
        return list =>
        {
            GameObject go = Go("MinorWave_" + enemy, list);
            var wave = (MinorWave)go.AddComponent(seq.wave);
            wave.enemyTransform = Prefab("Enemies/" + enemy);
            wave.totalUnitsToSpawn = count;
            wave.startHeadingAngle = heading;
            wave.startHeight = height;
            wave.spawnYOffset = seq.stack;
            wave.spawnRate = seq.rate;
            wave.initialDelay = seq.delay;
            Steps(go, seq);
            return wave;
        };
    }

    // A major wave of one minor-wave list.
    static Func<Transform, MajorWaveBase> Wave(params Func<Transform, MinorWave>[] minors)
    {
        return parent =>
        {
            MajorWave major = Go("MajorWave" + (parent.childCount + 1), parent).AddComponent<MajorWave>();
            major.targetTime = 30f;
            MinorWaveList list = Go("MinorWaveList", major.transform).AddComponent<MinorWaveList>();
            foreach (var minor in minors) list.minorWaves.Add(minor(list.transform));
            major.waveListing.Add(list);
            return major;
        };
    }

    // The tutorial's wave: its lists one after another, each ending once its conditions are met in turn, each
    // condition with its popup (src/Resources/UI/Tutorial).
    static MajorWaveBase TutorialWave(Transform parent)
    {
        MajorWave major = Go("MajorWave_Tutorial", parent).AddComponent<MajorWave>();
        major.targetTime = 120f;
        MinorWaveList_Tutorial List(string name, params Func<Transform, MinorWave>[] minors)
        {
            var list = Add<MinorWaveList_Tutorial>(Go(name, major.transform), l => { l.hasEnemies = minors.Length > 0; l.conditions = new List<TutorialWave_Condition>(); });
            foreach (var minor in minors) list.minorWaves.Add(minor(list.transform));
            major.waveListing.Add(list);
            return list;
        }
        void Condition<T>(MinorWaveList_Tutorial list, string popup, Action<T> set = null) where T : TutorialWave_Condition
        {
            T c = Add<T>(Go(typeof(T).Name, list.transform), set);
            c.uiPopupPrefab = Prefab("UI/Tutorial/" + popup);
            list.conditions.Add(c);
        }
        MinorWaveList_Tutorial learn = List("Learn");
        Condition<TutorialWave_Condition_Movement>(learn, "TutorialMove", c => { c.markerPrefab = Prefab("Tutorial/MovementMarker").GetComponent<Tutorial_MovementMarker>(); c.markerHeading = 20f; });
        Condition<TutorialWave_Condition_FireWeapon>(learn, "TutorialFire", c => c.requiredShots = 3);
        Condition<TutorialWave_Condition_DefeatEnemies>(List("Defeat", Minor("LilChip", 2, 28f, 44f, new Seq { repeats = 30 })), "TutorialDefeat", c => c.requiredEnemiesDefeated = 2);
        Condition<TutorialWave_Condition_Radar>(List("Radar", Minor("LilChip", 1, 130f, 44f, new Seq { repeats = 30 })), "TutorialRadar");
        Condition<TutorialWave_Condition_Capture>(List("Capture", Minor("Spinston", 1, 144f, 40f, new Seq { capture = 2 })), "TutorialCapture");
        Condition<TutorialWave_Condition_SKPickup>(List("Pickup"), "TutorialPickup");
        Condition<TutorialWave_Condition_EnemyAppearance>(List("Appearance", Minor("Scrambles", 1, 144f, 46f, new Seq { repeats = 30, delay = 1f })), "TutorialCodex",
            c => { c.enemyType = EnemyBehavior.EnemyType.Scrambles; c.appearanceCooldown = 1f; });
        return major;
    }

    // The weapon bar: three buttons for the equipped weapons (locks on the empty slots) and the chosen weapon's name.
    static PRINORIA_Gameplay_WeaponUI WeaponBar(Transform hud)
    {
        GameObject bar = Go("WeaponUI", hud, 0f, -300f);
        var weaponUI = bar.AddComponent<PRINORIA_Gameplay_WeaponUI>();
        weaponUI.selectedWeaponLabel = Label("WeaponName", bar.transform, 0f, 70f);
        weaponUI.weaponButtons = new List<PRINORIA_Gameplay_WeaponUI_WeaponButton>();
        string[] clicks = { "OnWeaponOneClick", "OnWeaponTwoClick", "OnWeaponThreeClick" };
        for (int i = 0; i < 3; i++)
        {
            GameObject b = Ui("Weapon" + (i + 1), bar.transform, 120f * (i - 1), 0f, null, 100f, 100f);
            Add<UIButtonMessage>(b, m => { m.target = bar; m.functionName = clicks[i]; });
            b.AddComponent<UIButton>();
            weaponUI.weaponButtons.Add(Add<PRINORIA_Gameplay_WeaponUI_WeaponButton>(b, w =>
            {
                w.upAnchor = Go("Up", b.transform).transform;
                w.downAnchor = Go("Down", b.transform).transform;
                w.weaponButtonUp = Sprite("UpSprite", w.upAnchor, "weapon_up");
                w.weaponButtonDown = Sprite("DownSprite", w.downAnchor, "weapon_down");
            }));
        }
        weaponUI.slot2Lock = Ui("Slot2Lock", bar.transform, 0f, 0f, "locked");
        weaponUI.slot3Lock = Ui("Slot3Lock", bar.transform, 120f, 0f, "locked");
        return weaponUI;
    }

    // The score with its background, the SK counter, the combo multiplier with its timer, and the wave number.
    static void ScoreIndicators(Transform hud)
    {
        GameObject go = Go("ScoreUI", hud, -560f, 310f);
        Add<PRINORIA_Gameplay_ScoreUIIndicators>(go, s =>
        {
            s.currentScoreLabelContainer = Go("Score", go.transform);
            s.currentScoreLabel = Label("ScoreLabel", s.currentScoreLabelContainer.transform, 0f, 0f, "0");
            s.scoreBackground = Go("ScoreBackground", go.transform).transform;
            s.currencyContainer = Go("Currency", go.transform, 0f, -50f);
            s.currencyLabel = Label("SKLabel", s.currencyContainer.transform, -40f, 0f, "sk");
            s.positiveCurrencyDigits = Label("SKDigits", s.currencyContainer.transform, 20f, 0f);
            s.currencyBackground = Go("SKBackground", s.currencyContainer.transform).transform;
            s.multiplierLabel = Label("Combo", go.transform, 180f, 0f);
            s.multiplierLabel.gameObject.SetActive(false);
            s.comboTimerProgress = Add<UISlider>(Go("ComboTimer", go.transform, 180f, -30f), c => c.foreground = Go("Fill", c.transform).transform);
            s.comboMaxContainer = Ui("ComboMax", go.transform, 240f, 0f, "max!");
            s.comboNotMaxContainer = Go("ComboNotMax", go.transform);
            s.waveUIContainer = Go("Wave", go.transform, 560f, 10f);
            s.waveUILabel = Label("WaveLabel", s.waveUIContainer.transform, 0f, 0f);
        });
    }

    // The results of a wave that is not the last: its rows roll up, then the next wave comes (or the player asks for it).
    static PRINORIA_Gameplay_WaveCompleteUI WaveComplete(Transform anchor)
    {
        GameObject panel = Go("WaveCompleteUI", anchor);
        var ui = panel.AddComponent<PRINORIA_Gameplay_WaveCompleteUI>();
        float y = 250f;
        UILabel Row(string name, string title, out UILabel titleLabel)
        {
            titleLabel = Label(name + "Title", panel.transform, -200f, y -= 60f, title);
            return Label(name, panel.transform, 150f, y);
        }
        ui.currentWaveUILabel = Label("Title", panel.transform, 0f, y, "wave complete!");
        ui.currentScoreUILabel = Row("Score", "score", out ui.currentScoreTitleUILabel);
        ui.citizenRemainingUILabel = Row("Citizens", "citizens", out ui.citizensRemainingTitleUILabel);
        ui.targetTimeUILabel = Row("TargetTime", "target time", out ui.targetTimeTitleUILabel);
        ui.yourTimeUILabel = Row("YourTime", "your time", out ui.yourTimeTitleUILabel);
        ui.timeBonusUILabel = Row("TimeBonus", "time bonus", out ui.timeBonusTitleUILabel);
        ui.waveBonusUILabel = Row("WaveBonus", "wave bonus", out ui.bonusTotalTitleUILabel);
        ui.totalScoreUILabel = Row("Total", "total", out ui.totalScoreTitleUILabel);
        ui.statsGO = panel;
        Clips(panel, 0.3f, "waveComplete_transIn", "waveComplete_transOut");
        ui.gameplayUIRequest = Add<PRINORIA_Gameplay_UIRequest>(panel, r => r.menuContext = PRINORIA_Gameplay_UIRequest.MenuContext.MenuClose);
        Button("NextWaveButton", panel.transform, 0f, -280f, "next wave", panel, "NextWaveButtonClick");
        panel.SetActive(false);
        return ui;
    }

    // The prototype boss's wave: the boss comes down from above the start and fights until shot down.
    static MajorWaveBase PrototypeBossWave(Transform parent)
    {
        var wave = Go("MajorWave_Boss", parent).AddComponent<MajorWave_Boss>();
        wave.bossPrefab = Prefab("Enemies/PrototypeBoss");
        wave.startHeight = 70f;
        return wave;
    }

    // The wheel boss's wave: the boss over the start, and its six drop targets, which rise from the ground once its
    // wheel has been started and stopped, and sink when three of the wheel's colour have been hit; they leave after a
    // while.
    static MajorWaveBase WheelBossWave(Transform parent)
    {
        return Wave(Minor("FUTBoss", 1, 0f, 50f, new Seq { repeats = 100, wave = typeof(MinorWave_Boss_FUT) }),
            Minor("DropTarget", 6, 0f, 0f, new Seq { repeats = 19, rate = 0f, stack = 0f, path = "still", wave = typeof(MinorWave_BossProp_FUT) }))(parent);
    }

    // The gameplay UI: the UI camera, the manager with its buttons and the HUD under the anchor.
    static Transform GameplayUI()
    {
        GameObject camGo = new GameObject("Gameplay_UI_Camera") { layer = GuiLayer };
        camGo.transform.position = UiOrigin + new Vector3(0f, 0f, -100f);
        Camera cam = Add<Camera>(camGo, c => { c.orthographic = true; c.orthographicSize = 360f; c.cullingMask = 1 << GuiLayer; c.depth = 1f; c.clearFlags = CameraClearFlags.Depth; });
        camGo.AddComponent<UICamera>();
        new GameObject("FingerGestures").AddComponent<FingerGestures>();
        Transform anchor = Go("Anchor").transform;
        anchor.gameObject.layer = GuiLayer;
        anchor.position = UiOrigin;

        GameObject ui = new GameObject("PRINORIA_GameplayUIManager");
        ui.AddComponent<PRINORIA_LevelLoadStarter>();
        var manager = ui.AddComponent<PRINORIA_GameplayUIManager>();
        manager.anchor = anchor.gameObject;
        manager.guiCamera = cam;
        // The controls and readouts lie behind the panels that come up over them.
        Transform hud = Go("HUD", anchor, 0f, 0f, 10f).transform;
        manager.leftThrottleButton = Ui("LeftButton", hud, -540f, -270f, "<", 180f, 160f);
        manager.rightThrottleButton = Ui("RightButton", hud, -340f, -270f, ">", 180f, 160f);
        manager.fireButtonGO = Ui("FireButton", hud, 340f, -270f, "fire", 180f, 160f);
        manager.jumpButtonGO = Ui("JumpButton", hud, 540f, -270f, "jump", 180f, 160f);
        GameObject pause = Ui("PauseButton", hud, 580f, 310f, "||", 90f, 90f);
        pause.AddComponent<PRINORIA_Gameplay_UIRequest>().menuContext = PRINORIA_Gameplay_UIRequest.MenuContext.Pause;
        manager.weaponUI = WeaponBar(hud);
        ScoreIndicators(hud);
        Add<UI_Radar>(Go("Radar", anchor), r =>
        {
            r.enemyUISprite = Prefab("UI/UI_RadarEnemyIndicator").GetComponent<UI_RadarIndicator>();
            r.enemyUICaptureSprite = Prefab("UI/UI_RadarCaptureIndicator").GetComponent<UI_RadarIndicator>();
            r.radarContainer_Left = Go("RadarLeft", r.transform, -610f).transform;
            r.radarContainer_Right = Go("RadarRight", r.transform, 610f).transform;
        });
        manager.citizenUI = Add<UI_CitizenIndicatorContainer>(Go("CitizenRow", hud, 100f, 310f), c =>
        {
            c.citizenHolder = c.transform;
            c.citizenUIPrefab = Resources.Load<GameObject>("UI/UI_CitizenIndicator");
            c.citizenDelay = 0.3f;
        });
        // Each number is drawn only while its clip plays (scaled up from nothing and back).
        Add<UI_GameplayCountdown>(Go("Countdown", hud, 0f, 120f), c =>
        {
            c.number3 = Clips(Ui("Count3", c.transform, 0f, 0f, "3"), 1f, "count_in");
            c.number2 = Clips(Ui("Count2", c.transform, 0f, 0f, "2"), 1f, "count_in");
            c.number1 = Clips(Ui("Count1", c.transform, 0f, 0f, "1"), 1f, "count_in");
            c.stepFinal = Clips(Ui("CountGo", c.transform, 0f, 0f, "go!"), 1f, "count_in");
            foreach (Transform number in c.transform) number.localScale = Vector3.zero;
        });
        Button("StoreButton", hud, 460f, 310f, "store", ui, "QuitGame");
        manager.waveCompleteUI = WaveComplete(anchor);
        manager.objectivePopup = NGUITools.AddChild(anchor.gameObject, Resources.Load<GameObject>("UI/UI_ObjectivePopup")).GetComponent<UI_Gameplay_ObjectivePopup>();
        return anchor;
    }

    // The day passing: World's Light_TimeShift takes the sun and the ambient light through the day's colours, a step at
    // each wave, darkening the planet, the town and the sky (found by their markers); the sky's backplate behind the
    // planet is the level's background layer, which hangs from the game camera and turns back against the hero.
    static void Sky(GameObject world, Renderer planet, Transform camera)
    {
        Add<Light_TimeShift>(world, t =>
        {
            t.OneLightRef = Go("Sun", null, 0f, 100f, 50f).AddComponent<Light>();
            t.planetRenderer = planet;
            t.colors = new List<Color> { new Color(0.9f, 0.9f, 0.9f, 0f), new Color(1f, 0.8f, 0.6f, 0f), new Color(0.6f, 0.5f, 0.8f, 0f), new Color(0.3f, 0.3f, 0.5f, 0f) };
            t.changeTimes = new List<float> { 3f, 3f, 3f, 3f };
        });
        GameObject sky = Go("Sky", null, 0f, 40f, -60f);
        sky.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Sky" };
        sky.AddComponent<FUT_LevelBackplateRenderer>();
        sky.AddComponent<Parallax_LevelBackground>().toParentTo = camera;
    }

    // Zalvano 1's last wave: the other enemy kinds one after another near the start, each firing its own way at the
    // truck below (so that each new kind's codex card comes up in turn): a LilChip2, a Ray with its beam, a Peaboty
    // (twin shots), a Peaboty2 (totem discs), a PunkRockit (rockets), a Zippy, a Scrambles (gloop) and a Spinston2.
    static MajorWaveBase EnemyKindsWave(Transform parent)
    {
        Seq Fires(float delay) { return new Seq { firing = "t|0_3", delay = delay, path = "hover" }; }
        return Wave(Minor("LilChip2", 1, 0f, 44f, Fires(0f)), Minor("Ray", 1, -12f, 40f, Fires(2.5f)),
            Minor("Peaboty", 1, -22f, 44f, Fires(5f)), Minor("Peaboty2", 1, 22f, 44f, Fires(7.5f)),
            Minor("PunkRockit", 1, 30f, 46f, Fires(10f)), Minor("Zippy", 1, 12f, 48f, Fires(12.5f)),
            Minor("Scrambles", 1, -32f, 46f, Fires(15f)), Minor("Spinston2", 1, 40f, 40f, new Seq { delay = 17.5f }))(parent);
    }
}
