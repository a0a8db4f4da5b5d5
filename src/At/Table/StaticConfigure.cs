using LitJson;
using UnityEngine;

namespace At.Table
{
    /// <summary>
    /// Reads the local tables kept in Resources (JSON text files).
    /// </summary>
    public class StaticConfigure
    {
        /// <summary>
        /// Loads the text asset path + name, e.g. "LuaTable/" + "CommonBgConfig", and maps it onto T.
        /// A missing table logs an error and gives null.
        /// </summary>
        public static T ReadTable<T>(string path, string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(path + name);
            if (asset == null)
            {
                Debug.LogError("StaticConfigure: table not found " + path + name);
                return default(T);
            }
            return JsonMapper.ToObject<T>(asset.text);
        }
    }
}
