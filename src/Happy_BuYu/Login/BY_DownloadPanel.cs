using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Login
{
    /// <summary>
    /// 资源下载进度界面: shown on the login screen while BundleResDownload fetches the bundles; the login
    /// panel hides it ("-102") once they are ready.
    /// </summary>
    public class BY_DownloadPanel : BY_BasePanel
    {
        private const string TAG = "BY_DownloadPanel ";

        public static BY_DownloadPanel self;

        public UIProgressBar progress_Download;
        public UILabel lab_Process;

        public override void Awake()
        {
            BY_DownloadPanel.self = this;
            base.Awake();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            BY_DownloadPanel.self = null;
        }

        public static void OpenUI()
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "OpenUI()");
            }
            UIManager.OpenUI("-102", "Common/ui/prefab/Login/BY_DownloadPanel", "Happy_BuYu.Login.BY_DownloadPanel",
                "UI_Root/Camera_UI_Top/CenterAnchor", "UI_Top", null, 0f, 0f, 1f);
        }

        /// <summary>
        /// 设置下载进度 ratio: 0..1 of the bytes to download
        /// </summary>
        public void SetProcess(float ratio)
        {
            progress_Download.value = ratio;
            lab_Process.text = "正在下载资源 " + (int)(progress_Download.value * 100) + "%";
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + lab_Process.text);
            }
        }
    }
}
