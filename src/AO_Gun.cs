using UnityEngine;

/// <summary>
/// 推进机的炮: three cannons on the left of the level (BY/SGamePrefab/AdvanceOn/gun under
/// AO_GameMain.gunContain); 0 always shows, 1 and 2 join it while the triple-shot skill lasts.
/// An angle is AO_Tools': 0 straight up, 90 straight right, 180 straight down.
/// </summary>
public class AO_Gun
{
    /// <summary>The cannons' places in gunContain: the middle one, then above and below it.</summary>
    private static readonly Vector3[] gunPos = { new Vector3(-10f, 0f, 0f), new Vector3(-10f, 0f, 1.5f), new Vector3(-10f, 0f, -1.5f) };
    private static GameObject[] guns;

    public static void Load()
    {
        guns = new GameObject[gunPos.Length];
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i] = Sdk.Tools.makeInstance("BY/SGamePrefab/AdvanceOn/gun", AO_GameMain.self.gunContain.transform, gunPos[i]);
            guns[i].name = "gun" + i;
            guns[i].SetActive(i == 0);
        }
    }

    public static GameObject GetGun(int index)
    {
        return guns[index];
    }

    /// <summary>Turns the cannon's barrel to the angle (in the plane the camera looks down on).</summary>
    public static void SetGunAngle(int index, int angle)
    {
        guns[index].transform.localEulerAngles = new Vector3(0f, angle, 0f);
    }

    public static void PlayGunFireAnim(int index)
    {
        Animation anim = guns[index].GetComponent<Animation>();
        if (anim != null && anim["fire"] != null)
            anim.Play("fire");
    }

    public static void ShowMoreGun()
    {
        guns[1].SetActive(true);
        guns[2].SetActive(true);
    }

    public static void HideMoreGun()
    {
        guns[1].SetActive(false);
        guns[2].SetActive(false);
    }

    public static void Clear()
    {
        guns = null;
    }
}
