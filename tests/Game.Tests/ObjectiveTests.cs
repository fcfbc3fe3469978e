using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A planet's objectives: begun with the level, failed or completed by what happens in it, and the completed
// ones kept, so that the next run of the planet brings in the next objective.
public class ObjectiveTests : CoreTest
{
    static List<Objective> Active { get { return ObjectiveManager.Instance.ActiveObjectives; } }

    [Fact]
    public void ObjectivesAreBegunSettledAndTheCompletedKept()
    {
        StartGame();
        ObjectiveManager.Instance.BeginLevelObjectives("FUT0", 3);
        Assert.All(Active, o => Assert.Equal(Objective.IN_PROGRESS, o.State));

        new GameObject("Citizen").AddComponent<Citizen>().MarkGone(); // a citizen is carried off
        Assert.Equal(Objective.FAILED, Active[1].State);

        ObjectiveManager.Instance.EndLevelObjectives(); // the level is won
        Assert.Equal(new[] { Objective.FAILED, Objective.FAILED, Objective.COMPLETE }, Active.Select(o => o.State));
        Assert.Equal(50u, ScoreManager.PlayerCurrency); // the reward of the one completed
        Assert.Equal(1, GameDataManager.GetEarnedObjectives());

        RestartGame();
        ObjectiveManager.Instance.BeginLevelObjectives("FUT0", 3);
        Assert.Equal(new[] { "foil 3 captures", "save everyone", "dodge the rockets" }, Active.Select(o => o.title));
    }

    [Fact]
    public void LostLevelKeepsNothingAndEndsTheObjectives()
    {
        StartGame();
        ObjectiveManager.Instance.BeginLevelObjectives("FUT0", 3);
        Objective citizens = Active[1];
        ObjectiveManager.Instance.ClearLevelObjectives(); // the level is lost
        Assert.Empty(Active);

        new GameObject("Citizen").AddComponent<Citizen>().MarkGone();
        Assert.Equal(Objective.IN_PROGRESS, citizens.State); // no longer listening
        ObjectiveManager.Instance.BeginLevelObjectives("FUT0", 3);
        Assert.Equal(3, Active.Count);
        Assert.Equal(0, GameDataManager.GetEarnedObjectives());
    }
}
