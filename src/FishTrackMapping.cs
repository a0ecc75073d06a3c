/*
 * Clones resourceObj at a position remapped from where this object sits, using the camera's pitch,
 * field of view and aspect. Start passes this transform's local position to createObj, which calls
 * the static getPosMapping and then activates the clone. getPosMapping projects the point onto a
 * center plane at the same height and rescales x to that plane's view width.
 */
using UnityEngine;

public class FishTrackMapping : MonoBehaviour {

	public Camera camera;

	public GameObject resourceObj;
	// Use this for initialization
	void Start () {


		createObj (transform.localPosition);
	}

	public void createObj(Vector3 pos){


		GameObject go = Instantiate (resourceObj) as GameObject;

		go.transform.localPosition = getPosMapping (pos,camera);

		FishTrackMapping track = go.GetComponent<FishTrackMapping>();

		// The clone carries a copy of this component, and destroying it leaves the clone without
		// the mapping behaviour.
		Destroy(track);


		go.SetActive(true);
	}
	public static Vector3 getPosMapping(Vector3 bodyInfoPosV,Camera camera){

		Vector3 cameraPos  = camera.transform.localPosition;

		Vector3 cameraEulerAngles  = camera.transform.localEulerAngles;


		// This is the vertical gap between the point and the camera, and each tangent below turns
		// it into a z distance.
		float jianju = Mathf.Abs (bodyInfoPosV.y - cameraPos.y);

		//获取上切线 
		float indx_top= (90-cameraEulerAngles.x + camera.fieldOfView * 0.5f) * Mathf.Deg2Rad;

		// The angle reaches 90° when the pitch equals half the FOV, and there the tangent and top
		// grow without bound.
		float top =  jianju * Mathf.Tan(indx_top);



		//获取Center对应的Z坐标
		float centerziz =  top + cameraPos.z;


		float indx_bottom  = (90-cameraEulerAngles.x - camera.fieldOfView * 0.5f) * Mathf.Deg2Rad;

		// For example, a pitch of 30 and a FOV of 60 give 30°, so a gap of 10 makes bottom about
		// 5.77.
		float bottom =  jianju * Mathf.Tan(indx_bottom);

		float bottomZ =  bottom + cameraPos.z;




		//求鱼对应摄像机成像在center那个平面上到像平面的夹角
		Vector3 hudongTrackPos = new Vector3(cameraPos.x,bodyInfoPosV.y,bodyInfoPosV.z);

		//求摄像机到该点的单位向量
		Vector3 cameraLenshudongH = (hudongTrackPos - cameraPos).normalized;

		float cameraDotlensDh = Vector3.Dot (Vector3.down, cameraLenshudongH);

		//弧度数
		float hidngAtu = Mathf.Acos (cameraDotlensDh);

		//角度数
		float tally = hidngAtu * Mathf.Rad2Deg;

		//相机俯角减去半个视野
		float shangJiaoSChangbi = cameraEulerAngles.x - camera.fieldOfView * 0.5f;
		//垂直方向上面的切线
		float chuiJiao = 90 - cameraEulerAngles.x - camera.fieldOfView * 0.5f;

		float shengjiao = 90 - tally - shangJiaoSChangbi +chuiJiao;

		float zHeigh =  jianju * Mathf.Tan (shengjiao * Mathf.Deg2Rad);


		Vector3 hudongTrackCenterPos = new Vector3(bodyInfoPosV.x,bodyInfoPosV.y,zHeigh + cameraPos.z);



		float fovHD2 = camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
		
		//求摄像机成像平面到真实鱼的向量单位向量
		Vector3 cameraToFishR = (bodyInfoPosV - cameraPos).normalized;
		
		//求当前摄像机的前进方向单位向量
		Vector3 cameraFront = camera.transform.forward.normalized;
		
		
		//求夹角余弦值
		float jiaxueZhiR = Vector3.Dot(cameraToFishR,cameraFront);
		
		//求长度
		float juliR = Vector3.Distance (cameraPos, bodyInfoPosV) * jiaxueZhiR;
		

		//求出当前的高度
		float heighR = juliR * Mathf.Tan(fovHD2);
		
		
		//求出比例，求出当前的宽度
		float widthR = heighR * camera.aspect;



		//求摄像机成像平面到center鱼的向量单位向量
		Vector3 cameraTocenterFish = (hudongTrackCenterPos - cameraPos).normalized;
	
		//求夹角余弦值
		float jiaxueZhiCen = Vector3.Dot(cameraTocenterFish,cameraFront);
		
		//求长度
		float julicen = Vector3.Distance (cameraPos, hudongTrackCenterPos) * jiaxueZhiCen;
		
		
		//求出center的高度
		float heighCen = julicen * Mathf.Tan(fovHD2);
		
		
		//求出center的宽度
		float widthCen = heighCen * camera.aspect;


		// Scales x by widthCen/widthR, the ratio of view widths. The point must lie in front of
		// the camera so that widthR is nonzero.
		bodyInfoPosV.x = bodyInfoPosV.x / widthR * widthCen;

		//此时的y，就是center的y了，赋值不改变
		bodyInfoPosV.y = hudongTrackCenterPos.y;


		// Points beyond the top edge cut zHeigh to 60%, and points nearer than the bottom edge
		// raise it to 150%.
		if(bodyInfoPosV.z > centerziz){
			zHeigh *= 0.6f;
		}else if(bodyInfoPosV.z < bottomZ){
			zHeigh *= 1.5f;
		}
		

		bodyInfoPosV.z = zHeigh + cameraPos.z;
		return bodyInfoPosV;
	}


	public static void getPosScreen(){

	}

	public void getPosBaseMapping(){

	}
	
}
