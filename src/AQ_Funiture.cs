/*
 * A decoration placed in the aquarium. The constructor looks up its config. Init loads its prefab,
 * or uses a default placeholder while the real one loads asynchronously and is then swapped in by
 * prefabCreateFinish. InitObj parents the object, applies position, scale and mirroring, records
 * the material's light density, wires press, click and drag handlers, and makes sure a shadow
 * exists. Editing works on scaleOption and isHorizontalTurnOption, leaving scaleRate and
 * isHorizontalTurn as they were.
 */
using Happy_BuYu.GlobalVO;
using UnityEngine;
public class AQ_Funiture
{
    private const string TAG = "AQ_Funiture ";
    public int id;
    public AQ_FunitureCof funitureCof;
    public int posType;

    public Vector3 position;
    /// <summary>
    /// The allowed depth range spans 18 units, which is why the position formulas use 18.
    /// </summary>
    public const float MIN_DEPTH = 17;
    public const float MAX_DEPTH = 35;

    public bool isHorizontalTurn;
    public bool isHorizontalTurnOption;

    public GameObject funitureObj;
    public Transform funitureTrans;
    public SkinnedMeshRenderer sMeshRender;
    public float defaultLightDensity;

    public bool isReback;
    public bool isRedPoint;
    public bool isShowFetter;

    /// <summary>
    /// scaleRate is the applied scale. scaleOption is the one being edited.
    /// </summary>
    public float scaleRate = 1;
    public float scaleOption = 1;
    public AQ_Funiture(int id, int funitureId)
    {
        this.id = id;
        funitureCof = AQ_FunitureData.getFunitureCof(funitureId);
        if (funitureCof == null)
        {
            // A missing config is only logged. Construction still finishes.
            CPrint.printString("AQ_Funiture funitureCof 找不到 : " + funitureId);
        }
    }

    public void Init(Vector3 position)
    {
        isReback = false;
        // Same lower bound as ChangeScale.
        if (scaleRate < 0.8f)
            scaleRate = 0.8f;
        this.position = position;
        GameObject cacheObj = ResourceManager.LoadGameObject(funitureCof.num.ToString(), "BY/SGamePrefab/Aquarium/funiture");
        if (cacheObj != null)
        {
            InitObj(cacheObj);
        }
        else
        {
            // calacheObj是空的情况是由灰色变为彩色，此时先用已经载过了的default装饰物，cacheObj为空，等实例化完延迟后显示
            cacheObj = ResourceManager.LoadGameObject("funiture_default", "BY/SGamePrefab/Aquarium/funiture");
            InitObj(cacheObj);
            // The real prefab replaces the placeholder when prefabCreateFinish runs.
            ResourceManager.CreatePrefabPoolAsync("funiture", funitureCof.num.ToString(), prefabCreateFinish);
        }

        // Edit values start from the applied ones.
        scaleOption = scaleRate;
        isHorizontalTurnOption = isHorizontalTurn;
    }

    public void prefabCreateFinish(GameObject cacheObj)
    {
        // Returns the placeholder to the pool before the real object is built.
        HideFuniture();
        GameObject obj = Object.Instantiate(cacheObj) as GameObject;
        obj.name = obj.name.Replace("(Clone)", "");
        InitObj(obj);
    }

    public void InitObj(GameObject bundle)
    {
        funitureObj = bundle;
        funitureTrans = funitureObj.transform;
        funitureTrans.transform.parent = AQ_GameMain.self.fishContain.transform;
        funitureTrans.localPosition = position;
        // A negative x scale mirrors the object. Scale rate 1.2 with config scale 2 gives 2.4.
        if (isHorizontalTurn)
            funitureTrans.localScale = new Vector3(-1, 1, 1) * scaleRate * funitureCof.scale;
        else
            funitureTrans.localScale = Vector3.one * scaleRate * funitureCof.scale;
        // The renderer is expected under the first child, named like the object itself.
        sMeshRender = funitureTrans.GetChild(0).FindChild(funitureObj.name).GetComponent<SkinnedMeshRenderer>();
        // Keeps the material's starting _LightDensity.
        defaultLightDensity = sMeshRender.material.GetFloat("_LightDensity");
        UIEventListener listener = funitureObj.AddComponent<UIEventListener>();
        listener.onLongPress = OnLongPress;
        listener.onClick = OnClicked;
        listener.onDrag = OnDrag;

        Transform shadow = funitureTrans.FindChild("eff_fish_shadow");
        if (shadow == null)
        {
            CapsuleCollider capsuleCollider = funitureTrans.GetComponent<CapsuleCollider>();
            // Shadow size is the capsule radius × 1.2 / scaleRate × config scale. A radius of 1
            // with rate 1.2 and scale 2 gives 2.
            shadow = AQ_Tank.self.creaShadowObj(funitureTrans, Vector3.zero, Vector3.one * capsuleCollider.radius * 1.2f / scaleRate * funitureCof.scale);
        }
        MeshRenderer shadowRenderer = shadow.GetChild(0).GetComponent<MeshRenderer>();
        // Half-transparent black tint.
        shadowRenderer.material.SetColor("_TintColor", new Color(0, 0, 0, 0.5f));
        Sdk.Tools.setLayerRecursively(bundle, AQ_GameMain.self.fishContain.layer);
    }

    public Vector3 GetRandomPosition()
    {
        // Uniform depth from 17 to 35.
        float localZ = (float)(Sdk.Tools.ran.NextDouble() * 18 + MIN_DEPTH);
        Vector3[] corners = AQ_FishTrack.GetCorners(localZ);
        float wh = Mathf.Abs(corners[0].x - corners[1].x);
        float hh = Mathf.Abs(corners[0].y - corners[2].y);
        float localX = corners[0].x + (float)Sdk.Tools.ran.NextDouble() * (wh * 0.8f) + wh * 0.1f;
        // Rises with depth, from hh/10 at 17 to hh/2+hh/10 at 35.
        float localY = (localZ - MIN_DEPTH) / 18f * (hh / 2f) + hh / 10f;

        // With hh 10 at depth 26, localY is 3.5, so y is corners[2].y+3.
        float worldY = corners[2].y + localY - 0.5f;
        return new Vector3(localX, worldY, localZ);
    }

    public Vector3 GetPosition(float x, float depth)
    {
        Vector3[] corners = AQ_FishTrack.GetCorners(depth);
        float wh = Mathf.Abs(corners[0].x - corners[1].x);
        float hh = Mathf.Abs(corners[0].y - corners[2].y);
        // Same floor height formula as GetRandomPosition, with the caller's x.
        float localY = (depth - MIN_DEPTH) / 18f * (hh / 2f) + hh / 10f;
                
        float worldY = corners[2].y + localY - 0.5f;
        return new Vector3(x, worldY, depth);
    }

    public void OnLongPress(GameObject go, bool state)
    {
        //被邀请状态时禁用功能
        if (AQ_Aquarium.aquarium.friend != null)
        {
            return;
        }

        if (state)
        {
            AQ_Tank.self.openFunitureOption(this);
        }
    }

    public void OnClicked(GameObject go)
    {
        if (AQ_Tank.funitureOption != null)//有偏移才点击选中
            AQ_Tank.self.setFocusFuniture(this);
    }

    public void OnDrag(GameObject go, Vector2 delta)
    {
        // Dragging works only while the edit option is open.
        if (AQ_Tank.funitureOption == null)
            return;
        float depth = 0;
        float clickX = Input.mousePosition.x;
        float clickY = Input.mousePosition.y / Screen.height;
        // Screen height fraction maps to depth: 0.2 or below gives 17, 0.7 or above gives 35, and
        // in between it is linear, so 0.45 gives 26.
        if (clickY <= 0.2)
        {
            depth = MIN_DEPTH;
        }
        else if (clickY >= 0.7)
        {
            depth = MAX_DEPTH;
        }
        else
        {
            depth = 17 + 18 * (clickY - 0.2f) * 2;
        }

        // Keeps x at least 50 pixels from either screen edge.
        if (clickX < 50)
            clickX = 50;
        else if (clickX > Screen.width - 50)
            clickX = Screen.width - 50;

        Vector3[] corners = AQ_FishTrack.GetCorners(depth);
        float wh = Mathf.Abs(corners[0].x - corners[1].x);
        float hh = Mathf.Abs(corners[0].y - corners[2].y);
        float localY = (depth - MIN_DEPTH) / 18f * (hh / 2f) + hh / 10f;

        float worldY = corners[2].y + localY - 0.5f;
        Vector3 worldPosition = AQ_GameMain.self.CameraFish.ScreenToWorldPoint(new Vector3(clickX, Input.mousePosition.y, depth));
        // Screen y only picks the depth. Height comes from the floor formula above.
        funitureTrans.position = new Vector3(worldPosition.x, worldY, depth);
    }

    public void TurnRound()
    {
        // Only the edit flag flips. isHorizontalTurn is unchanged.
        isHorizontalTurnOption = !isHorizontalTurnOption;
        if (isHorizontalTurnOption)
        {
            funitureTrans.localScale = new Vector3(-1, 1, 1) * scaleOption * funitureCof.scale;
        }
        else
        {
            funitureTrans.localScale = Vector3.one * scaleOption * funitureCof.scale;
        }
    }

    public void ChangeScale(float offer)
    {
        scaleOption += offer;
        // Clamped to 0.8–1.5, so 1.4 plus 0.3 gives 1.5.
        if (scaleOption > 1.5f)
            scaleOption = 1.5f;
        else if (scaleOption < 0.8f)
            scaleOption = 0.8f;
        if (isHorizontalTurnOption)
        {
            funitureTrans.localScale = new Vector3(-1, 1, 1) * scaleOption * funitureCof.scale;
        }
        else
        {
            funitureTrans.localScale = Vector3.one * scaleOption * funitureCof.scale;
        }
    }
    /// <summary>
    /// 获取是不是绑定的玩家
    /// </summary>
    public bool isTargetFish(AQ_Fish fish)
    {
        // Returns false for every fish.
        return false;
    }
    public void HideFuniture()
    {
        if (funitureObj != null)
            PoolManager.DestroyAddPool(funitureObj, 5);
    }

    public void showFetterEffect()
    {
        // Only sets the flag.
        isShowFetter = true;
    }
}
