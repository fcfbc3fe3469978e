/// <summary>
/// When the level-complete screen transitions in, completes the achievement if the player's health
/// is exactly 1; any other health does nothing for that level.
/// </summary>
public class Achievement_CloseCall : DA_Achievement
{
    public Achievement_CloseCall(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
        PRINORIA_Gameplay_LevelCompleteUI.OnTransitionIn += OnLevelComplete;
    }

    protected override void DeregisterEvents()
    {
        PRINORIA_Gameplay_LevelCompleteUI.OnTransitionIn -= OnLevelComplete;
    }

    protected void OnLevelComplete()
    {
        if (PlayerLoadout.Instance.GetPlayerHealth() == 1)
        {
            CompleteAchievement();
        }
    }
}
