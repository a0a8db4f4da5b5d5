/// <summary>
/// Holds one file's name, MD5 text, size and a local-use flag.
/// </summary>
public class GameFileVersionConfig
{ 
    public static int Length = 3;
    public string filename;//文件名
    public string md5text;//MD5值
    public int fileSize;//文件大小
    public int useLocal = 1;
}
