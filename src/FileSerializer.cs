using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads data files shipped with the build: a TextAsset under Resources holding XML.
/// </summary>
public static class FileSerializer
{
    /// <summary>
    /// p_path is relative to Resources and has no extension, e.g. "Levels/Planet01/P01_Level01".
    /// </summary>
    public static T LoadFromBuild<T>(string p_path)
    {
        TextAsset asset = Resources.Load(p_path, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Could not find file " + p_path);
            return default(T);
        }

        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(asset.text))
        {
            return (T)serializer.Deserialize(reader);
        }
    }
}
