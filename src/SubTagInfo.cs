/// <summary>
/// 舞曲库的子标签
/// </summary>
public class SubTagInfo
{
    public string id;
    /// <summary>
    /// 标签编号, the key of the tag's dance list
    /// </summary>
    public string recNo;
    public string recName;

    public SubTagInfo()
    {
    }

    public SubTagInfo(string id, string recNo, string recName)
    {
        this.id = id;
        this.recNo = recNo;
        this.recName = recName;
    }
}
