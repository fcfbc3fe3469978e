using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The enemy's state components (approach, patrol, attack, capture) on an enemy in the level's stage, stepped each frame
// as its state machine would step the state it is in; the transitions they ask of the enemy are noted. The path curves
// that the components follow come from the stage, as the player builds it.
public class EnemyStateTests : GameTest
{
    // The enemy that hosts the states: it notes each transition and where it was on the planet when it asked for it.
    public class StateEnemy : EnemyBehavior
    {
        public readonly List<EnemyFSM.StateTransition> transitions = new List<EnemyFSM.StateTransition>();
        public readonly List<float> headings = new List<float>();

        public override void DoTransition(EnemyFSM.StateTransition inTransition)
        {
            transitions.Add(inTransition);
            headings.Add(heading.eulerAngles.z);
        }

        public int Count(EnemyFSM.StateTransition inTransition) { return transitions.Count(t => t == inTransition); }
    }

    // Steps the state each frame.
    public class StateStepper : MonoBehaviour
    {
        public BaseComponent state;
        void Update() { state.Step(); }
    }

    // A shot for the pool to spawn, that counts its spawns.
    public class Shot : MonoBehaviour
    {
        public static int spawned;
        void OnSpawned() { spawned++; }
    }

    static StateEnemy Enemy(string name, float heading, float height)
    {
        StateEnemy enemy = Level.Enemy<StateEnemy>(name, heading, height);
        enemy.heading = Quaternion.Euler(0f, 0f, heading);
        enemy.yPos = height;
        return enemy;
    }

    static T State<T>(StateEnemy enemy) where T : BaseComponent
    {
        return enemy.gameObject.AddComponent<T>();
    }

    static void Run(BaseComponent state) { state.gameObject.AddComponent<StateStepper>().state = state; }

    static Transform ShotPrefab()
    {
        Shot.spawned = 0;
        var shot = new GameObject("Shot");
        shot.AddComponent<Shot>();
        return shot.transform;
    }

    [Fact]
    public void CurvesThatShareAClipRegisterTheFirst()
    {
        // The stage's "sweep" curve, and a second object that carries the same clip.
        Level.Load(() =>
        {
            var copy = new GameObject("SweepCopy");
            Animation anim = copy.AddComponent<Animation>();
            anim.AddClip(new AnimationClip { name = "sweep", length = 1f }, "sweep");
            anim.clip = anim.GetClip("sweep");
            copy.AddComponent<WelralinAnimationCurve>();
        });

        Assert.False(Logged("ArgumentException"));
        Assert.True(Logged("We already have this curve test"));
        Assert.Equal("sweep", AnimationCurveManager.Instance.GetAnimationCurveRef("sweep").name);
    }

    [Fact]
    public void ApproachWaitsUntilItIsActivated()
    {
        StateEnemy enemy = null;
        ApproachInvoked approach = null;
        Level.Load(() =>
        {
            enemy = Enemy("Approacher", 0f, 40f);
            approach = State<ApproachInvoked>(enemy);
            approach.targetYPos = 35f;
            approach.approachSpeed = 2f;
        });
        approach.Init(enemy);
        Run(approach);

        EngineHost.Run(3f);
        Assert.Equal(0, enemy.Count(EnemyFSM.StateTransition.Approach_Complete));
        Assert.Equal(40f, enemy.yPos);

        approach.ActivateApproach();
        EngineHost.Run(3f);
        Assert.NotEqual(0, enemy.Count(EnemyFSM.StateTransition.Approach_Complete));
        Assert.Equal(35f, enemy.yPos);
    }

    [Fact]
    public void CaptureTakesTheBuildingsCitizenToTheEnemy()
    {
        StateEnemy enemy = null;
        CaptureSimple capture = null;
        Level.Load(() =>
        {
            enemy = Enemy("Captor", 40f, 40f);
            capture = State<CaptureSimple>(enemy);
        });
        var captured = new List<string>();
        CaptureComponent.OnEnemyCaptureSuccess += captured.Add;
        Building building = GameObject.Find("Building1").GetComponent<Building>();

        capture.Init(enemy, building);
        EngineHost.Run(CaptureComponent.CAPTURE_TIME + 0.5f);

        Assert.Equal(new[] { "Captor" }, captured);
        Assert.Equal(1, enemy.Count(EnemyFSM.StateTransition.Capture_Complete));
        Assert.True(Vector3.Distance(capture.targetedCitizen.transform.position, enemy.transform.position) < 0.01f);
    }

    [Fact]
    public void SimpleAttackFiresItsAmmoAndNoMore()
    {
        StateEnemy enemy = null;
        AttackSimple attack = null;
        Level.Load(() =>
        {
            enemy = Enemy("Gunner", 0f, 40f);
            attack = State<AttackSimple>(enemy);
            attack.projectileGO = ShotPrefab().gameObject;
            attack.ammoMax = 2;
            attack.firingRate = 0.5f;
        });
        attack.Init(enemy);
        Run(attack);

        EngineHost.Run(3f);

        Assert.Equal(2, Shot.spawned);
    }

    [Fact]
    public void ScramblesFiresOneVolleyAtATime()
    {
        StateEnemy enemy = null;
        FUT_Scrambles_Attack attack = null;
        Level.Load(() =>
        {
            enemy = Enemy("Scrambles", 0f, 40f);
            Transform pivot = Level.Child(Level.Child(enemy.childMesh.gameObject, "root", Vector3.zero), "basePivot", Vector3.zero).transform;
            for (int i = 1; i <= 4; i++) Level.Child(pivot.gameObject, "turret" + i, new Vector3(i - 2.5f, -1f, 0f));
            Animation anim = enemy.childMesh.animation;
            foreach (string clip in new[] { "idle", "fire_0", "fire_1" }) anim.AddClip(new AnimationClip(), clip);
            attack = State<FUT_Scrambles_Attack>(enemy);
            attack.projectileGO = ShotPrefab();
            attack.repeatingFire = true;
            attack.firingRate = 1f;
        });
        attack.Init(enemy);
        Run(attack);

        // A volley: a bomb from each side, 0.8 s apart, and done two seconds later; the next one a second after that.
        EngineHost.Run(3f);
        Assert.Equal(2, Shot.spawned);
        EngineHost.Run(3f);
        Assert.Equal(3, Shot.spawned);
        Assert.Equal(1, enemy.Count(EnemyFSM.StateTransition.Attack_Complete));
    }

    [Fact]
    public void PatrolsStopAtTheirCaptureTargetAndSeeTheHero()
    {
        // Moving the other way (heading growing) from past the nearest building, at 260 degrees, round to it.
        StateEnemy captor = null;
        PatrolCapture patrol = null;
        StateEnemy[] tweened = new StateEnemy[2];
        Patrol_ITweenPath[] tweens = new Patrol_ITweenPath[2];
        Level.Load(() =>
        {
            captor = Enemy("Captor", 300f, 40f);
            captor.speed = -24f;
            patrol = State<PatrolCapture>(captor);
            // Path patrols over the truck, that look out for it.
            tweened[0] = Enemy("Tweened", 0f, 40f);
            tweens[0] = State<Patrol_ITweenPath>(tweened[0]);
            tweened[1] = Enemy("TweenedY", 0f, 40f);
            tweens[1] = State<Patrol_ITweenPath_YOnly>(tweened[1]);
            foreach (Patrol_ITweenPath tween in tweens)
            {
                tween.LOS_Active = true;
                tween.LOS_Angle = 10f;
            }
        });
        patrol.Init(captor);
        Run(patrol);
        for (int i = 0; i < 2; i++)
        {
            tweens[i].Init(tweened[i]);
            Run(tweens[i]);
        }

        EngineHost.Run(14f);

        Assert.NotEmpty(captor.headings);
        Assert.InRange(captor.headings[0], 259f, 260.5f);
        foreach (StateEnemy enemy in tweened)
            Assert.NotEqual(0, enemy.Count(EnemyFSM.StateTransition.Has_LOS));
    }

    [Fact]
    public void SineWavesKeepTheirTimeOffsets()
    {
        // Each one's offset is the last digit of its name.
        StateEnemy first = null, second = null;
        PatrolSine sine1 = null, sine2 = null;
        Level.Load(() =>
        {
            first = Enemy("Sine1", 0f, 40f);
            sine1 = State<PatrolSine>(first);
            second = Enemy("Sine2", 90f, 40f);
            sine2 = State<PatrolSine>(second);
        });
        sine1.Init(first);
        sine2.Init(second);
        Run(sine1);
        Run(sine2);

        EngineHost.Run(0.5f);

        Assert.NotEqual(first.yPos, second.yPos);
    }

    [Fact]
    public void ReusedPatrolTimesOutAfresh()
    {
        StateEnemy enemy = null;
        PatrolSimple patrol = null;
        Level.Load(() =>
        {
            enemy = Enemy("Patroller", 0f, 40f);
            enemy.speed = 0f;
            patrol = State<PatrolSimple>(enemy);
            patrol.patrolTimeout = 1f;
        });
        patrol.Init(enemy);
        Run(patrol);
        EngineHost.Run(1.5f);
        Assert.Equal(1, enemy.Count(EnemyFSM.StateTransition.Do_Flee));

        // The enemy comes back to its patrol.
        patrol.Finish(false);
        patrol.Init(enemy);
        EngineHost.Run(0.5f);
        Assert.Equal(1, enemy.Count(EnemyFSM.StateTransition.Do_Flee));
        EngineHost.Run(1f);
        Assert.Equal(2, enemy.Count(EnemyFSM.StateTransition.Do_Flee));
    }
}
