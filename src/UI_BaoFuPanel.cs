/*
 * Shows a big-win panel that counts a money label up from 0 to the amount passed to ShowUI, then
 * plays an exit animation and hides itself. ShowUI keeps the panel inactive, and ShowPanel ignores
 * amounts under 60000. Otherwise ShowPanel schedules ShowPanelDelay one second later, which starts
 * repeated AddMoney ticks, and the final tick schedules HidePanel two seconds later. Update waits
 * for the exit animation to end before deactivating the panel, and once per showing it copies the
 * texture's render queue to the effect's particles.
 */
using System;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;
using PokerCommon.Util;
using UnityEngine;

public class UI_BaoFuPanel : BY_BasePanel
{
    private const string TAG = "UI_BaoFuPanel ";

    public static UI_BaoFuPanel self;
    public UILabel money_num_lab;

    public UITexture tex_3;
    public UITexture baofu_texture;
    private Animation baofu_anim;

    private GameObject eff_baofu;

    private int m_iShowMoney;
    private int m_iRealMoneyNum;
    private int m_iAddMoneyOnce;

    private bool m_bIsShowOver;
    private int m_iShowOverTime;

    /// <summary>
    /// Set once the particle render queues have been copied; cleared when the panel hides so the
    /// next showing copies them again.
    /// </summary>
    private bool m_bAlreadyAdjustQue; // 已经调整了渲染队列值

    public override void Awake()
    {
        self = this;
        base.Awake();

        // The effect is created once per panel and parented under it at zero position and unit
        // scale; tex_3 is then looked up by path, replacing any earlier value.
        eff_baofu = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0, "Game/uieffect/prefab/eff_baofu")) as GameObject;
        Happy_BuYus.Util.BY_GameObjectUtil.SetLayer(eff_baofu.transform, "UI_Info");
        eff_baofu.transform.parent = base.transform;
        eff_baofu.transform.localPosition = Vector3.zero;
        eff_baofu.transform.localScale = Vector3.one;
        this.tex_3 = this.transform.FindChild("baofu_texture/3").GetComponent<UITexture>();

        LabReadMoreFormLib();
        eff_baofu.SetActive(true);
    }

    public override void HideUI()
    {
        base.HideUI();
        gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {

        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        gameObject.SetActive(false);

        baofu_anim = baofu_texture.GetComponent<Animation>();

        if (objEx != null)
        {
            baofu_texture.transform.localScale = Vector3.one;
            // objEx must be a boxed int; a null objEx leaves the panel hidden.
            ShowPanel((int)objEx);
        }
    }

    private void ShowPanel(int iMoneyNum = 0)
    {
       if (iMoneyNum < 60000)
        {
            return;
        }

        m_iShowMoney = 0;
        m_iRealMoneyNum = iMoneyNum;
        // Each tick adds 1/200 of the amount, at least 1; for example, 100000 gives 500 per tick,
        // so the count takes about 200 ticks.
        m_iAddMoneyOnce = m_iRealMoneyNum / 200;
        if (m_iAddMoneyOnce < 1)
        {
            m_iAddMoneyOnce = 1;
        }

        // Cancelling first means a second win during the delay restarts the wait instead of
        // showing the panel twice.
        CancelInvoke("ShowPanelDelay");
        Invoke("ShowPanelDelay", 1);
    }

    private void ShowPanelDelay()
    {
        gameObject.SetActive(true);
        m_bIsShowOver = false;

        PokerCommon.Music.MusicManage.PlayMusicByNum("by_fight_rich");

        baofu_anim.Play("eff_baoji");
        eff_baofu.SetActive(true);

        money_num_lab.text = m_iShowMoney.ToString();
        CancelInvoke("AddMoney");
        // The first tick comes after 0.3 s and later ones every 0.001 s, which in practice means
        // once per frame.
        InvokeRepeating("AddMoney", 300 * 0.001f, 1 * 0.001f);
    }

    private void AddMoney()
    {
        if (m_iShowMoney < m_iRealMoneyNum)
        {
            m_iShowMoney += m_iAddMoneyOnce;
            // Clamped so the last step never shows more than the real amount.
            if (m_iShowMoney > m_iRealMoneyNum)
            {
                m_iShowMoney = m_iRealMoneyNum;
            }
            money_num_lab.text = m_iShowMoney.ToString();
        }
        else //加完了
        {
            money_num_lab.text = m_iRealMoneyNum.ToString();

            CancelInvoke("AddMoney");
            CancelInvoke("HidePanel");
            Invoke("HidePanel", 2);
        }
    }

    private void HidePanel()
    {
        baofu_anim.Play("BY_UI_xiaoshi");

        m_bIsShowOver = true;
        m_iShowOverTime = 0;
    }

    private void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (m_bIsShowOver)
        {
            // Frames are counted from HidePanel, and the effect is turned off on the tenth.
            m_iShowOverTime++;
            if (m_iShowOverTime == 10)
            {
                eff_baofu.SetActive(false);
            }

            if (!baofu_texture.GetComponent<Animation>().isPlaying)
            {
                gameObject.SetActive(false);
                m_bAlreadyAdjustQue = false; // 允许再次调整渲染队列
            }
        }

        // 调整特效的渲染队列值(动态图集的引用关系好蛋疼)
        if (baofu_texture.drawCall != null && !m_bAlreadyAdjustQue)
        {
            ParticleSystem ps = eff_baofu.transform.Find("baokai_dian").gameObject.GetComponent<ParticleSystem>();
            // .material gives this renderer its own copy of the material, while .sharedMaterial on
            // the second particle system changes the material for every renderer that uses it.
            ps.GetComponent<Renderer>().material.renderQueue = baofu_texture.drawCall.renderQueue;

            ps = eff_baofu.transform.Find("lizi1").gameObject.GetComponent<ParticleSystem>();
            ps.GetComponent<Renderer>().sharedMaterial.renderQueue = baofu_texture.drawCall.renderQueue;
            
            m_bAlreadyAdjustQue = true;
        }
    }

    private void LabReadMoreFormLib()
    {
        if (isReadFromLib == false) return;

        PicLib.SetUITextureByName(tex_3, "by_fight_rich_title");

    }
}
