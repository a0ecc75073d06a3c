namespace Happy_BuYu
{
    // The kinds of asset that AssetUtil keeps apart. Every scene loads its assets as kind 0 (ResourceDataInfo.iType),
    // so they all name that one store.

    public class AssetBundleType
    {
        public const int COMON = 0;
    }

    public enum AssetObjectType
    {
        GameObject = 0,
    }

    public class ASSETTYPE
    {
        public const int TEXTURE = 0;
    }
}
