/*
 * Path rules shared by the bundle loaders: which paths are bundles, how a missing extension is
 * filled in, and which paths are remote.
 */
using UnityEngine;

namespace AssetComm
{
    public class AssetBundleBaseLoader : MonoBehaviour
    {
        public virtual bool IsAssetBundle(string strPath)
        {
            // Lower-cases the path first, so "a.ASSET" counts as a bundle.
            string strExt = System.IO.Path.GetExtension(strPath.ToLower());
            if (strExt == this.GetBundleExt())
            {
                return true;
            }

            return false;
        }

        public virtual string GetBundleExt() { return ".asset"; }
        public virtual string AddExtName(string strPath)
        {
            Debug.Log(strPath);

            // Only a path with no extension gets ".asset"; "a.txt" is returned unchanged.
            if (System.IO.Path.GetExtension(strPath) == string.Empty)
            {
                return strPath + this.GetBundleExt();
            }
            return strPath;
        }
        public virtual bool IsRemoteAsset(string strPath)
        {
            if (strPath.StartsWith("http://"))
            {
                return true;
            }
            return false;
        }
    }
}
