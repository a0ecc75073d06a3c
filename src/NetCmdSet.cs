/// <summary>大厅http请求号 the aquarium names rather than writing the number.</summary>
public class NetCmdSet
{
    public enum AQNormalCmdSet
    {
        /// <summary>水族箱扩容 (AQ_HelperUI.SendExpandCapacity, reply AQ_HelperUI.HandleInfoResExpand).</summary>
        expand_aquarium_req = 164,
    }
}
