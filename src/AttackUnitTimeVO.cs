/// <summary>
/// Plain data pair holding a unit id and a time value.
/// </summary>
public class AttackUnitTimeVO
{
	public int unitId;
	
	public float time;
}
