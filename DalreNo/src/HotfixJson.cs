/// <summary>
/// Serializable records describe a hotfix manifest: a version number plus an array of patches, each
/// giving a url, path and md5. HotfixJson2 holds Patch entries, which add a res_id taken from the
/// version_code argument, while HotfixJson holds plain Patch2 entries.
/// </summary>
[System.Serializable]
public class HotfixJson
{
    public int version;
    public Patch2[] patchs;

    public HotfixJson(int version, Patch2[] patchs)
    {
        this.version = version;
        this.patchs = patchs;
    }
}

[System.Serializable]
public class HotfixJson2
{
    public int version;
    public Patch[] patchs;

    public HotfixJson2(int version, Patch[] patchs)
    {
        this.version = version;
        this.patchs = patchs;
    }
}

[System.Serializable]
public class Patch : Patch2
{
    public string res_id;

    public Patch(string url, string path, string md5, string version_code) : base(url, path, md5)
    {
        this.url = url;
        this.path = path;
        this.md5 = md5;
        this.res_id = version_code;
    }
}

[System.Serializable]
public class Patch2
{
    public string url;
    public string path;
    public string md5;

    public Patch2(string url, string path, string md5)
    {
        this.url = url;
        this.path = path;
        this.md5 = md5;
    }
}
