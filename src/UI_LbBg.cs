/*
 * Lobby background panel. LoadUI either shows the existing instance or opens the panel through
 * UIManager. ShowUI layers the sun glow just above the mode-select dragon panel, and taps on the
 * background texture are passed to the ranking panel.
 */
using UnityEngine;


using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;

public class UI_LbBg : BY_BasePanel {
    const string TAG = "UI_LbBg ";
    const string pfbName = "UI_LbBg";
    public static UI_LbBg self;

    public UITexture tex_Bg;

    GameObject sun_glow;
    public UIPanel sun_glow_panel;


    public override void Awake() {
        self = this;
        base.Awake();
    }

    public override void HideUI() {
        base.HideUI();
    }

    public override void DestroyUI() {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx) {
        base.ShowUI(objEx);

        // Looked up on every show, so this child path must exist in the prefab.
        sun_glow = transform.FindChild("eff_bg/sun_glow").gameObject;
        sun_glow_panel = sun_glow.GetComponent<UIPanel>();
        BY_GameObjectUtil.SetLayer(sun_glow.transform, "UI_Bg");
        if (UI_ModeSelect.self != null && UI_ModeSelect.self.panel_dragon != null)
            sun_glow_panel.depth = UI_ModeSelect.self.panel_dragon.depth + 1;
    } 

    protected override void OnClick(GameObject go) {
        if (CPrint.isPrint)
            Debug.Log(TAG + "OnClick() go=" + go.name);

        if (go == this.tex_Bg.gameObject) {
            UI_RankingPanel.Click_On_UI_LbBg();
        }
    }

    public static void LoadUI() {
        // An existing instance is shown again rather than opened a second time.
        if (self != null) {
            self.ShowUI(null);
        }
        else {
            UIManager.OpenUI(
                "-105",
                "UIPrefab/Lobby/UI_LbBg", 
                pfbName,
                "UI_Root/Camera_Lb_Bg/Anchor",
                "Water",
                null, 0f, 0f, 1f);
        }
    }
}
