/// <summary>
/// Holds three compile-time string constants: appId, appKey and td_id.
/// </summary>
public class UnionAdConfigs
{

    public const string appId = "YOUR_TOPON_APP_ID";
    public const string appKey = "YOUR_TOPON_APP_KEY";
    public const string td_id = "YOUR_TD_APP_ID";

}
