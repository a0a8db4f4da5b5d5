using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 开发工具用的文本读写：每行一条数据，文件在 dataPath/ 下（舞蹈工具保存前删除的位置）
/// </summary>
public class WriteAndReadIO : MonoSingleton<WriteAndReadIO>
{
    /// <summary>
    /// 不指定文件名时读写的骨骼录制数据
    /// </summary>
    public const string DefaultTxtName = "BodyData";

    private static string GetPath(string txtName)
    {
        return Application.dataPath + "/" + txtName + ".txt";
    }

    /// <summary>
    /// 在文件末尾追加一行，文件或目录不存在时创建
    /// </summary>
    public void WriteIntoTxt(string line, string txtName = DefaultTxtName)
    {
        string path = GetPath(txtName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.AppendAllText(path, line + "\n", Encoding.UTF8);
    }

    /// <summary>
    /// 读出全部行；文件不存在时返回空数组
    /// </summary>
    public string[] ReadLineFromTxt(string txtName = DefaultTxtName)
    {
        string path = GetPath(txtName);
        if (!File.Exists(path))
        {
            return new string[0];
        }
        return File.ReadAllLines(path, Encoding.UTF8);
    }
}
