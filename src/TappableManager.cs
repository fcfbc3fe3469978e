/// <summary>
/// Static tappable counter: hasTappables becomes true on any register and false only on Reset or
/// when deregistering brings the count to exactly zero.
/// </summary>
public class TappableManager
{

	public static bool hasTappables = false;
	
	private static int tappableCount = 0;

	public static void Reset()
	{
		tappableCount = 0;
		hasTappables = false;
	}
	
    public static void RegisterTappable()
	{
		tappableCount++;
		hasTappables = true;
	}
	
	public static void DeRegisterTappable()
	{
		tappableCount--;
		if (tappableCount == 0)
		{
			hasTappables = false;
		}
	}
}
