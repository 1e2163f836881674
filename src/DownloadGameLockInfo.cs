/// <summary>
/// Plain fields holding an app id, two bundle ids, a URL scheme and two URLs.
/// </summary>
public class DownloadGameLockInfo
{
    public string appId;
    public string bundleId;
    public string urlScheme;
    public string apkBundleId;
    public string gpUrl;
    public string tapUrl;
}
