/// <summary>
/// AssetUtil 的资源类型: the asset bucket a load is cached under (0, the common one every scene registers).
/// </summary>
public class AssetPathType
{
    public const int Texture = 0;
}
