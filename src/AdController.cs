/// <summary>
/// Holds the game's ad loaders.
/// </summary>
public class AdController
{
    static AdController instance;
    public InterAd interAd = new InterAd();
    public RewardAd rewardAd = new RewardAd();
    public FlowAd flowAd = new FlowAd();
    public FullScreenAd fullScreenAd = new FullScreenAd();

    public static AdController GetInstance()
    {
        if (instance == null)
        {
            instance = new AdController();
        }
        return instance;
    }

    /// <summary>
    /// The network that served an ad, from TopOn's network firm id.
    /// </summary>
    public EnumClass.AdvPlatform GetAdvPlatform(int network_firm_id)
    {
        switch (network_firm_id)
        {
            case 8:
                return EnumClass.AdvPlatform.GDT;
            case 15:
                return EnumClass.AdvPlatform.CSJ;
            case 22:
                return EnumClass.AdvPlatform.Baidu;
            case 28:
                return EnumClass.AdvPlatform.Kuaishou;
        }
        return EnumClass.AdvPlatform.Topon;
    }
}
