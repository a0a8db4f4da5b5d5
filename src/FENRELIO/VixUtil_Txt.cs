/*
 * Appends text to a named .txt file under the app's persistent data folder.
 */
using System.IO;
using System.Text;
using UnityEngine;

namespace FENRELIO
{
    /// <summary>
    /// 文本工具
    /// </summary>
    public static class VixUtil_Txt
    {
        /// <summary>
        /// 把内容追加到 persistentDataPath/txtName.txt，文件不存在时创建
        /// </summary>
        public static void WriteIntoTxt(string content, string txtName)
        {
            // The .txt extension is added here, so txtName should be passed without one.
            string path = Path.Combine(Application.persistentDataPath, txtName + ".txt");
            File.AppendAllText(path, content, Encoding.UTF8);
        }
    }
}
