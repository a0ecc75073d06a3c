using UnityEngine;

/// <summary>
/// 推进机模式的界面根 (BY/SGamePrefab/AdvanceOn/AO_MyRoot, loaded under AO_GameMain by
/// AO_UIManager.LoadUI): holds the level's panels (AO_TopUI, AO_BottomUI, AO_OperationUI, AO_WinUI,
/// AO_FailUI) and their camera, and tells the gun whether a touch fell on them.
/// </summary>
public class AO_MyRoot : MonoBehaviour
{
    public static AO_MyRoot self;
    /// <summary>When the player last asked to start a game (BY_LbHttpMsgReq.SendGameStartReq).</summary>
    public static long rememberGameStartTime;

    public Camera camera_UI;

    void Awake()
    {
        self = this;
        if (camera_UI == null)
            camera_UI = GetComponentInChildren<Camera>();
    }

    void OnDestroy()
    {
        if (self == this)
            self = null;
    }

    /// <summary>Whether the pointer is on one of the level's buttons (then the gun does not fire).</summary>
    public bool IsTouchUI()
    {
        RaycastHit hit;
        Ray ray = camera_UI.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out hit, 100, camera_UI.cullingMask);
    }
}
