/// <summary>
/// Lazily created singleton ecpm-group manager that reports the reward ad type to its base class.
/// </summary>
public class RewardAdEcpmGroupMgr : EcpmGroupBase
{
	private static RewardAdEcpmGroupMgr instance;

	public static RewardAdEcpmGroupMgr getInstance()
	{
		if (instance == null)
		{
			instance = new RewardAdEcpmGroupMgr();
		}
		return instance;
	}

	protected override string getAdType()
	{
		return EnumClass.AdType.reward.ToString();
	}
}
