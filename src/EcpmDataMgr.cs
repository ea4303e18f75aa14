/// <summary>
/// Each ad type's tier config (JSON) as the game's server sends it; set by its caller.
/// </summary>
public class EcpmDataMgr
{
    public static EcpmDataMgr instance = new EcpmDataMgr();

    public string rewardJson;
    public string instlJson;
    public string flowJson;
}
