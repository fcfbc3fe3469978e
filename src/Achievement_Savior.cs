/// <summary>
/// Counts capture-end events whose flag is true, storing the total in GameDataManager under the
/// tracker's name. Increment is never set, so reports go by percentage. A stored 37 becomes 38,
/// reported as 38 / 100 × 100 = 38%, and the hundredth unsubscribes.
/// </summary>
public class Achievement_Savior : DA_Achievement
{
    private const int CITIZENS_NEEDED = 100;
    private int citizensSaved;

    public Achievement_Savior(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    public int CitizensSaved
    {
        get
        {
            citizensSaved = GameDataManager.GetAchievementCount(name);
            return citizensSaved;
        }
        set
        {
            citizensSaved = value;
            GameDataManager.SetAchievementCount(name, citizensSaved);
        }
    }

    protected override void RegisterEvents()
    {
        Citizen.OnCitizenCaptureEnd += NoteCitizenCaptureEnd;
    }

    protected override void DeregisterEvents()
    {
        Citizen.OnCitizenCaptureEnd -= NoteCitizenCaptureEnd;
    }

    private void NoteCitizenCaptureEnd(bool isCaptured)
    {
        if (isCaptured)
        {
            CitizensSaved++;
            AchievementPercentage = CitizensSaved / (double)CITIZENS_NEEDED * 100d;
        }
    }
}
