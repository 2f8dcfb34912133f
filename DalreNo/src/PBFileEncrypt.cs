/// <summary>
/// Serializable record bundling a file's content string with its version, uid, round and type
/// identifiers; the constructor takes jmd_id last, after file.
/// </summary>
[System.Serializable]
public class PBFileEncrypt
{
    public int fileVersion;
    public string uid;
    public string jmd_id;
    public string round_id;
    public string file_type;
    public string file;

    public PBFileEncrypt(int fileVersion, string uid, string round_id, string file_type, string file, string jmd_id)
    {
        this.fileVersion = fileVersion;
        this.uid = uid;
        this.round_id = round_id;
        this.file_type = file_type;
        this.file = file;
        this.jmd_id = jmd_id;
    }
}
