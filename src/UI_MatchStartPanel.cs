/*
 * Plays the match start banner. ShowUI instantiates an effect prefab under the line_di child and
 * caches its particle system, the panel animation and the start_sg sprite. It then deactivates the
 * panel and calls ShowPanel. ShowPanel goes ahead only when BY_GlobalData.g_bIsShowMatchStart is
 * set, and it clears the flag. It then restarts the animation, plays the ready sound now and again
 * at 1 s, and hides the panel at 2.5 s. While the panel is active, Update keeps the particle and
 * start_sg render queues above the start sprite's draw call.
 */
using System;
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

public class UI_MatchStartPanel : BY_BasePanel
{
    private const string TAG = "UI_MatchStartPanel ";
    public static UI_MatchStartPanel self;
    public UISprite start;
    private Animation m_animation;
    private GameObject eff;
    private ParticleSystem start_particle;
    private GameObject start_sg;

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void HideUI()
    {
        base.HideUI();
        this.gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        UnityEngine.Object goPrefab = AssetUtil.GetAsset(0, "Game/uieffect/prefab/match_start_eff", true);
        eff = UnityEngine.Object.Instantiate(goPrefab) as GameObject;
        eff.transform.parent = transform.Find("line_di");
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = new Vector3(1, 1, 1);
        eff.SetActive(true);

        start_particle = eff.transform.Find("star").gameObject.GetComponent<ParticleSystem>();
        m_animation = this.gameObject.GetComponent<Animation>();

        start_sg = start.transform.parent.Find("start_sg").gameObject;
        // Deactivated first, so the panel stays hidden when ShowPanel finds the flag cleared and
        // returns early.
        this.gameObject.SetActive(false);
        ShowPanel();
    }

    private void ShowPanel()
    {
        // The flag is consumed here, so the banner shows once per setting of the flag, however
        // often ShowUI runs.
        if (BY_GlobalData.g_bIsShowMatchStart)
        {
            BY_GlobalData.g_bIsShowMatchStart = false;
        }
        else
        {
            return;
        }
        this.gameObject.SetActive(true);
        // Stopping first rewinds the clip, so Play starts the banner from its beginning.
        m_animation.Stop();
        PlayMusic();
        Invoke("PlayMusic", 1.0f);
        Invoke("HideUI", 2.5f);
        m_animation.Play();
    }

    // 调整渲染顺序
    void Update()
    {
        if (this.gameObject.activeSelf && start.drawCall != null)
        {
            // For example, a draw call queue of 3000 puts the particles at 3003 and start_sg at
            // 3001. Both then draw after the start sprite, with the particles on top.
            start_particle.GetComponent<Renderer>().material.renderQueue = start.drawCall.renderQueue + 3;
            start_sg.GetComponent<Renderer>().material.renderQueue = start.drawCall.renderQueue + 1;
        }
    }

    private void PlayMusic()
    {
        PokerCommon.Music.MusicManage.PlayMusicByNum("readygo");
    }
}
