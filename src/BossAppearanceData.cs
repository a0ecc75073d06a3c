using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// BossAppearance 数据Gen
/// </summary>
public class BossAppearanceData : ScriptableObject
{
    /// <summary>
    /// 任意数据
    /// </summary>
    public List<BossAppearTrack> lisBossAppearAni = new List<BossAppearTrack>();

}
