/// <summary>
/// What every ad loader tells its caller: whether an ad is ready, and which platform serves it.
/// </summary>
public interface IPlatformFeed
{
    bool AdvPlatformIsReady();

    EnumClass.AdvPlatform GetAdvPlatform();
}
