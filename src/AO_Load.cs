using UnityEngine;
using Happy_BuYu.Game;

/// <summary>
/// 推进机关卡加载: on the level's scene root (BY/SGamePrefab/AdvanceOn/AO_MainUI), it makes the
/// level once the scene is there: the level's waves (AO_Custom), the fish bodies, bullets,
/// cannons, effects and skills, then the level's panels (AO_MyRoot), with the gun's health full.
/// AO_GameMain then starts the waves once its loading ramp is over.
/// </summary>
public class AO_Load : MonoBehaviour
{
    private const string PATH = "BY/SGamePrefab/AdvanceOn/";

    void Start()
    {
        Load();
    }

    public static void Load()
    {
        AO_GameMain main = AO_GameMain.self;
        AO_Custom.Load(AO_Custom.customIndex);
        main.shot_clone = Sdk.Tools.Load(PATH + "shot") as GameObject;
        main.fishNet = Sdk.Tools.Load(PATH + "fishNet") as GameObject;
        main.dropItem_clone = Sdk.Tools.Load(PATH + "dropItem") as GameObject;
        main.dropScore_clone = Sdk.Tools.Load(PATH + "dropScore") as GameObject;
        if (main.dropScoreAnim_clone == null)
            main.dropScoreAnim_clone = Sdk.Tools.Load(PATH + "dropScoreAnim") as GameObject;
        if (main.hitGunbombArr == null || main.hitGunbombArr.Length < 3)
        {
            main.hitGunbombArr = new GameObject[3];
            for (int i = 0; i < 3; i++)
                main.hitGunbombArr[i] = Sdk.Tools.Load(PATH + "hitGunbomb" + i) as GameObject;
        }
        main.gunEff_Violent = Sdk.Tools.makeInstance(PATH + "gunEff_Violent", main.gunContain.transform);
        main.gunEff_Violent.SetActive(false);

        if (AO_FishAnimManage.self == null)
            main.fishContain.AddComponent<AO_FishAnimManage>();
        FishTrackUtil.LoadAllTrackData();
        FishManager.Self();
        foreach (AO_Custom.FishTeam team in AO_Custom.curCustom.fishTeamList)
        {
            foreach (AO_Custom.FishTeam.FishData fish in team.fishDataList)
            {
                FishManager.self.LoadFishBodyToList(fish.fishNum);
                AO_FishAnimManage.AddNewFishNum(fish.fishNum);
            }
        }
        BulletManager.Self();
        AO_SpecialUse.Self().Load();
        AO_Gun.Load();
        AO_UIManager.LoadUI();
        main.customScore = 0;
        main.curAngerValue = 0;
        main.m_fishAward.Clear();
        main.SetGunHpToMax();
    }

    /// <summary>The level's panels go with the scene (AO_GameMain.Clear).</summary>
    public static void Clear()
    {
        AO_MyRoot.self = null;
        AO_TopUI.self = null;
        AO_BottomUI.self = null;
        AO_WinUI.self = null;
        AO_FailUI.self = null;
    }
}
