using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 掉落: what a killed fish leaves (AO_Fish.CheckIsGainAward). Type 0 is its score, which flies to
/// the rage bar (each point one token, AO_ScoreAnim) and counts toward the level's score; type 1 is
/// the fish's drop item, shown where the fish died and counted (dropCounts, item id -> count).
/// pos is the screen point with the centre at 0.
/// </summary>
public class AO_DropItem
{
    public static Dictionary<int, int> dropCounts = new Dictionary<int, int>();

    public static void CreateDropItem(Vector3 pos, AO_Custom.FishTeam.FishData fishData, int type)
    {
        if (type == 0)
        {
            AO_GameMain.self.customScore += fishData.GetScore();
            AO_ScoreAnim.CreateScoreAnim(pos, fishData.GetScore());
            return;
        }
        int count;
        dropCounts.TryGetValue(fishData.dropItemId, out count);
        dropCounts[fishData.dropItemId] = count + fishData.dropItemAmount;
        if (AO_GameMain.self.dropItem_clone == null)
            return;
        GameObject item = ResourceManager.PlayEffectGameObject(AO_GameMain.self.dropItem_clone, AO_GameMain.self.bf_DropPanel.transform, pos, 1.5f);
        UILabel label = item.GetComponentInChildren<UILabel>();
        if (label != null)
            label.text = "x" + fishData.dropItemAmount;
    }

    public static void Clear()
    {
        dropCounts.Clear();
    }
}
