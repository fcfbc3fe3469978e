using System.Linq;
using UnityEngine;
using Xunit;

// Job 37: a capture enemy pulls a citizen out of a building; killing it first saves the citizen, letting the capture
// end loses the citizen, and when every citizen is lost the level is lost.
public class CaptureTests : GameTest
{
    readonly System.Collections.Generic.List<bool> captureEnds = new System.Collections.Generic.List<bool>();
    int losses;

    void OnCaptureEnd(bool captured) { captureEnds.Add(captured); }
    void OnLose() { losses++; }

    public CaptureTests()
    {
        Citizen.OnCitizenCaptureEnd += OnCaptureEnd;
        PRINORIA_GameController.OnPlayerLose += OnLose;
    }

    public override void Dispose()
    {
        Citizen.OnCitizenCaptureEnd -= OnCaptureEnd;
        PRINORIA_GameController.OnPlayerLose -= OnLose;
        base.Dispose();
    }

    // A Spinston above the hero with one capture step aimed at building 1, deployed as MinorWave deploys it.
    static EnemyBehavior_Capture Captor(int citizens, int otherCitizens = 0)
    {
        EnemyBehavior_Capture captor = null;
        Level.Load(() =>
        {
            Level.Town((1, 10f, citizens), (2, 90f, otherCitizens));
            Level.HoverCurve();
            captor = Level.Enemy<EnemyBehavior_Capture>("Spinston", 0f, 40f);
            captor.gameObject.AddComponent<AnimationStepSequence>();
            captor.gameObject.AddComponent<AnimationStep_Capture>().animationStepCaptureVO =
                new AnimationStepCaptureVO { name = "Step 0", animationTargetName = "Hover", buildingId = 1, captureTimingModifier = 0.2f };
            captor.gameObject.AddComponent<Level.Stepper>();
        });
        EngineHost.Run(0.5f);
        captor.SetProps(0, captor.GetComponent<AnimationStepSequence>(), 0f, 40f, 0, 0, "Capture", false);
        return captor;
    }

    static Building House(int id) { return BuildingManager.Instance.GetBuildingById(id); }

    [Fact]
    public void CitizenPulledUpIsLostWhenTheCaptureEnds()
    {
        EnemyBehavior_Capture captor = Captor(2, 1);
        Citizen citizen = captor.GetComponent<AnimationStep_Capture>().targetedCitizen;
        Assert.NotNull(citizen);
        Assert.True(citizen.gameObject.activeSelf);
        Assert.Single(House(1).citizens);

        EngineHost.Run(1f);
        Assert.True(citizen.transform.position.y > Level.Radius + 1f); // on its way up
        EngineHost.Run(3f);

        Assert.True(citizen.isGone);
        Assert.False(citizen.gameObject.activeSelf);
        Assert.Equal(new[] { true }, captureEnds);
        Assert.Equal(0, losses);
    }

    [Fact]
    public void KillingTheCaptorSavesTheCitizen()
    {
        EnemyBehavior_Capture captor = Captor(1);
        Citizen citizen = captor.GetComponent<AnimationStep_Capture>().targetedCitizen;

        Do("tap FireButton");
        EngineHost.Run(1f);

        Assert.True(captor.health <= 0f);
        Assert.False(citizen.isGone);
        Assert.False(citizen.gameObject.activeSelf);
        Assert.Contains(citizen, House(1).citizens);
        Assert.Equal(new[] { false }, captureEnds);
    }

    [Fact]
    public void LosingTheLastCitizenLosesTheLevel()
    {
        Captor(1);
        EngineHost.Run(4f);
        Assert.Equal(new[] { true }, captureEnds);
        Assert.Equal(1, losses);
    }
}
