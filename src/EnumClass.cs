/// <summary>
/// Ad types, whose names are the tier config and request counter keys, and the ad platforms.
/// </summary>
public class EnumClass
{
    public enum AdType
    {
        reward,
        instl,
        flow,
        fullvideo,
        splash
    }

    public enum AdvPlatform
    {
        Topon,
        GDT,
        CSJ,
        Baidu,
        Kuaishou
    }
}
