using System.IO;
using UnityEngine;

/// <summary>
/// A settings file shipped in StreamingAssets ("[section]" and "key=value" lines), read once when made;
/// a subclass takes its values in readVariable. A missing file leaves every value at its default.
/// </summary>
public abstract class StreamingAssetConf : Utilities.ConfFileReader
{
    protected StreamingAssetConf(string strFileName)
    {
        string path = Application.streamingAssetsPath + "/" + strFileName;
        if (File.Exists(path))
        {
            Load(File.ReadAllBytes(path));
        }
        readVariable();
    }

    protected abstract void readVariable();
}
