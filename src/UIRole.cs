/*
 * Hosts a 3D model for the UI. LoadModel swaps in a prefab instance, sets its transform and layer,
 * then shows this object and plays an optional clip. Drag events and the auto-rotate flag read by
 * Update both turn the model about its local up axis. The BoxCollider set by SetTouchArea defines
 * where drags are caught.
 */
using UnityEngine;

using Happy_BuYus.Util;

public class UIRole : MonoBehaviour
{
    public enum RotateDir
    {
        Left,
        Right
    };

    GameObject go_Model = null;
    BoxCollider boxCollider;

	/// <summary>
	/// 是否正在自动旋转
	/// </summary>
	bool isRotate = false;
	/// <summary>
	/// 需要旋转的角度
	/// </summary>
	float rotateAngle = 0;
	/// <summary>
	/// 自动旋转角度默认值
	/// </summary>
	const float rotateAngle_Def = 2;

    const string TAG = "UIRole ";


    void Awake()
    {
        boxCollider = this.GetComponent<BoxCollider>();
    }

    public GameObject LoadModel(
        string pfbPath,
        Transform parent,
        Vector3 pos,
        Vector3 rot,
        Vector3 scl,
        string layerName,
        string aniName = null)
    {
        // Only the first child of this transform is removed, and DestroyImmediate makes it go at
        // once rather than at the end of the frame.
        if (this.transform.childCount > 0)
            GameObject.DestroyImmediate(this.transform.GetChild(0).gameObject);

        go_Model = null;

        // With no parent given, the model becomes a child of this transform, which the next
        // LoadModel call then removes.
        if (parent == null)
        {
            parent = this.transform;
        }

        go_Model = Sdk.Tools.makeInstance(pfbPath, parent, pos, true, true);

        if (null == go_Model)
            return null;

        go_Model.transform.localEulerAngles = rot;
        go_Model.transform.localScale = scl;
        BY_GameObjectUtil.SetLayer(go_Model.transform, layerName);

        CharacterController charactervar = go_Model.GetComponent<CharacterController>();
        // The controller is switched off so the displayed model has no active character collision.
        if (charactervar)
        {
            charactervar.enabled = false;
        }

        ShowOrHide(true, aniName);

        return go_Model;
    }


	public void PlayAni(string aniName)
	{
		if(go_Model==null)
		{
			return ;
		}
		
		Animation ani = go_Model.GetComponent<Animation>();

        if (ani == null || ani[aniName] == null)
            return;

		// Rewinds so the clip restarts from its first frame even if it was already playing.
		ani[aniName].time=0;
		ani.Play(aniName, PlayMode.StopAll);
	}

    /// <summary>
    /// 设置点击区域
    /// </summary>
    /// <param name="xPos"></param>
    /// <param name="yPos"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void SetTouchArea(float xPos, float yPos, float width, float height)
    {
        // The box has zero depth, so it is a flat rectangle; for example, (-150, 0, 400, 400)
        // spans x from -350 to 50.
        boxCollider.center = new Vector3(xPos, yPos, 0);
        boxCollider.size = new Vector3(width, height, 0);
    }

    public void ShowOrHide(bool isShow, string aniName = null)
    {
        gameObject.SetActive(isShow);

        if (!isShow)
            return;

        PlayAni(aniName);
    }

    public void Clear()
    {
        if (go_Model)
        {
            GameObject.Destroy(go_Model);
            go_Model = null;
        }

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Clear();
    }

    public GameObject GetModel()
    {
        return go_Model;
    }

    void OnPress(bool isDown)
    {
        CPrint.printString(TAG + "OnPress() isDown=" + isDown);
    }

    void OnDrag(Vector2 dt)
    {
        // Negated so that dragging 10 units to the right turns the model by -10 degrees.
        Rotate(-dt.x);
    }

    void Rotate(float angle)
    {
        if (go_Model != null)
        {
            Quaternion deltaRotation = Quaternion.AngleAxis(angle, Vector3.up);

            // Multiplying on the right applies the turn in the model's own local frame.
            go_Model.transform.localRotation *= deltaRotation;
        }
    }

	/// <summary>
	/// 设置是否自动旋转
	/// </summary>
	/// <param name="isRotate">True or false.</param>
	/// <param name="dir">Dir.</param>
	public void SetRotate(bool isRotate,RotateDir dir =RotateDir.Left)
	{
		this.isRotate =isRotate;
		if(dir == RotateDir.Left)
		{
			// Left turns the model +2 degrees per frame and Right turns it -2 degrees.
			rotateAngle = rotateAngle_Def;
		}
		else{
			rotateAngle = -rotateAngle_Def;
		}
	}
	
	void Update()
	{
		// Applied once per frame, so the speed depends on frame rate: at 60 fps it is 120 degrees
		// per second.
		if(isRotate)
			Rotate(rotateAngle);
	}
}
