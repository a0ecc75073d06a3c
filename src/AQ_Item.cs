/*
 * Inventory item holding a count and the config looked up by item id.
 */
using Happy_BuYu.GlobalVO;

public class AQ_Item
{
    public const int FISH_FOOD_ID = 2201;
    public const int DRUG_ID = 2211;

    public AQ_ItemCof itemCof;
    public int count;

    public AQ_Item(int itemId)
    {
        itemCof = AQ_ItemData.getItemCof(itemId);
    }
}
