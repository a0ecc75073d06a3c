/*
 * Static helpers for a game UI: turning a screen point into a gun rotation angle, attaching a
 * click handler to an object, and hiding the pause, alert and tips panels while stopping skills on
 * the bottom bar.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using UnityEngine;
public class AO_Tools
{
    private const string TAG = "AO_Tools";

    public static int GetSceenOnePointToGunAngle_Left(float tarSceenPosX, float tarSceenPosY, GameObject gun)
    {
        // The gun's local position is projected through the gun camera, but only its screen x is
        // used; the vertical offset is measured from mid-screen instead.
        Vector3 gunPointSceenPoint = AO_GameMain.self.CameraGunBullet.WorldToScreenPoint(gun.transform.localPosition);
        int resultAngle = 0;
        float screenGunPointX = tarSceenPosX - gunPointSceenPoint.x;
        float screenGunPointY = tarSceenPosY;
        if (screenGunPointX < 0)
        {
            // A point left of the gun clamps dx to 0, so the result becomes 0 above mid-height and
            // 180 otherwise.
            screenGunPointX = 0;
        }
        int heightOfHalf = BY_GlobalData.h_Screen / 2;
        if (screenGunPointY > heightOfHalf)
        {
            if (screenGunPointX == 0)
            {
                resultAngle = -90;
            }
            else
            {
                screenGunPointY = screenGunPointY - heightOfHalf;
                float angleOri = Mathf.Atan(screenGunPointY / screenGunPointX);
                // Dividing by Mathf.Deg2Rad (pi/180) turns radians into degrees, truncated toward
                // zero. With dx=100 and dy=100 from mid-height, atan gives 45 degrees, so this
                // yields -45 (then 45).
                resultAngle = -(int)(angleOri / Mathf.Deg2Rad);
            }  
        }
        else
        {
            if (screenGunPointX == 0)
            {
                resultAngle = 90;
            }
            else
            {
                screenGunPointY = heightOfHalf - screenGunPointY;
                float angleOri = Mathf.Atan(screenGunPointY / screenGunPointX);
                resultAngle = (int)(angleOri / Mathf.Deg2Rad);
            }
        }
        // The shift by 90 maps results into 0 to 180; dx=100 and dy=100 below mid-height gives
        // 45+90=135.
        resultAngle += 90;

        return resultAngle;
    }

    /// <summary>
    /// 监听
    /// </summary>
    public static void AddClick(GameObject gameObject, UIEventListener.VoidDelegate onClick)
    {
        // The listener is added only when absent, so a repeated call replaces the onClick delegate
        // instead of adding another component.
        if (gameObject.GetComponent<UIEventListener>() == null)
        {
            gameObject.AddComponent<UIEventListener>();
        }
        UIEventListener.Get(gameObject).onClick = onClick;
    }

    public static void OverSet()
    {
        Happy_BuYu.Game.UI_GamePause.self.gameObject.SetActive(false);
        BY_AlertPanel.m_instance.gameObject.SetActive(false);
        BY_LbTipsPanel.self.gameObject.SetActive(false);
        AO_BottomUI.self.OverStopSkill();
    }
}
