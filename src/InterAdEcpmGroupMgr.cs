/// <summary>
/// Lazily created singleton ecpm-group manager that reports the interstitial ad type to its base
/// class.
/// </summary>
public class InterAdEcpmGroupMgr : EcpmGroupBase
{
	private static InterAdEcpmGroupMgr instance;

	public static InterAdEcpmGroupMgr getInstance()
	{
		if (instance == null)
		{
			instance = new InterAdEcpmGroupMgr();
		}
		return instance;
	}

	protected override string getAdType()
	{
		return EnumClass.AdType.instl.ToString();
	}
}
