/// <summary>
/// Base class for trackers. The constructor copies id and name from the VO and calls the virtual
/// RegisterEvents, so a subclass's override subscribes during construction. Each
/// AchievementPercentage assignment reports progress with the current Increment, and unsubscribes
/// when the value is exactly 100. CompleteAchievement appends the id to a semicolon-separated
/// archive in DataStore and reports 100 with no increment.
/// </summary>
public class DA_Achievement
{
    protected string id;
    protected string name;
    private double achievementPercentage;
    private int increment;

    public DA_Achievement(AchievementVO achievementVO)
    {
        id = achievementVO.ID;
        name = achievementVO.name;
        achievementPercentage = 0d;
        increment = 0;
        RegisterEvents();
    }

    protected virtual void RegisterEvents()
    {
    }

    protected virtual void DeregisterEvents()
    {
    }

    protected int Increment
    {
        get { return increment; }
        set { increment = value; }
    }

    protected double AchievementPercentage
    {
        get { return achievementPercentage; }
        set
        {
            achievementPercentage = value;
            AchievementManager.Instance.UpdateAchievement(id, achievementPercentage, Increment);
            if (achievementPercentage == 100d)
            {
                DeregisterEvents();
            }
        }
    }

    protected void CompleteAchievement()
    {
        if (DataStore.hasKey("ACHIEVEMENTS_ARCHIVE"))
        {
            DataStore.setString("ACHIEVEMENTS_ARCHIVE", DataStore.getString("ACHIEVEMENTS_ARCHIVE") + ";" + id);
        }
        else
        {
            DataStore.setString("ACHIEVEMENTS_ARCHIVE", id);
        }
        AchievementManager.Instance.UpdateAchievement(id, 100d, 0);
    }
}
