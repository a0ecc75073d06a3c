/*
 * Walks this object along a BezierSpline through a list of Node targets. Each node gives a spline
 * parameter to reach and the time to spend getting there. Update accumulates time and advances
 * form linearly from the previous node's progress toward the current node's progress. Surplus time
 * carries into the next segment, and nodeCall fires on each arrival. SetRotate runs when a node
 * becomes current and UpdateRotate on every move, both driven by that node's rotateMode. Start,
 * ReStart and NodeStart index nodes directly, so the list must not be empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rotation settings for one node. smoothTimer counts down the time left in a smooth rotation, and
/// aimPosition/aimObject are the LookAt targets.
/// </summary>
[System.Serializable]
public class RotateDate
{
	public Vector3 rot = Vector3.zero;

	public float smoothTimer = 0;
	public Vector3 smoothStart = Vector3.zero;

	public Vector3 offSet = Vector3.zero;

	public bool freezeX = false;
	public bool freezeY = false;
	public bool freezeZ = false;

	public Object aimObject = null;
	public Object aimTransform = null;
	public Vector3 aimPosition = Vector3.zero;

}

/// <summary>
/// One walk target. progress is the spline parameter to reach and spendTime is the seconds spent
/// travelling to it.
/// </summary>
[System.Serializable]
public class Node
{
	public bool 		showInspect 				= false;
	public float 		progress 					= 0;
	public SplineRotateMode 
						rotateMode 					= SplineRotateMode.None;

	public string 		name 						= string.Empty; 
	public float 		spendTime 					= 1;
	public RotateDate 	rotateDate 					= new RotateDate ();

	public bool 		showScene 					= true;
	public Vector3 		pos 						= Vector3.zero;
}

public class SplineWalkByNodes : MonoBehaviour {

	public delegate void NodeCallDelegate(int num);
	public NodeCallDelegate 				nodeCall 					= null;

	public delegate void EndCallDelegate();
	public EndCallDelegate 					endCall 					= null;

	public Object 							obj_Spline;
	public BezierSpline 					spline;
	public List<Node> 						nodes 						= new List<Node> ();
	/// <summary>
	/// Update wraps after this many nodes, not after nodes.Count, so it must not exceed the list
	/// size.
	/// </summary>
	public int 								nodeCount ;
	public int 								temp_NodeCount;

	public bool 							usingUpdate 				= true;
	public int 								lastControlID;
	public int 								num;

	/// <summary>
	/// passTime is the time spent in the current segment, form is the current spline parameter, and
	/// ahead is the parameter distance the current segment covers.
	/// </summary>
	public float 							passTime;
	public float 							form;
	public float 							ahead;

	/// <summary>
	/// Divides Time.deltaTime, so 2 makes the walk take twice as long.
	/// </summary>
	public float 							timeScale 					= 1f;


	private void Start () {
		num 							= 0;
		passTime 						= 0;
		form 							= 0;
		// The first segment runs from parameter 0 to the first node's progress.
		ahead 							= nodes[num].progress - form;
		SetRotate ();
	}


	private void Update () {
		if (!usingUpdate) {
			return;
		}
		// 计算前进的时间
		float deltaTime 			= Time.deltaTime / timeScale;
		// Time is scaled before accumulating, so spendTime values are measured in scaled time.
		passTime 					= passTime + deltaTime;
		if (passTime < nodes [num].spendTime) 
		{
			Move (deltaTime);
		}
		else 
		{
			// Snaps exactly onto the node's progress so stepping error from Move does not build up
			// across segments.
			form 					= 	nodes [num].progress;
			Vector3 point 			= 	spline.GetPoint (form);
			transform.position 		= 	point;

			// Keeps the overshoot. With spendTime 1 and passTime 1.2, the 0.2 left over is applied
			// at once by Move(passTime) in the next segment.
			passTime 				-=	nodes [num].spendTime;
			num 					= 	num + 1;

			if (nodeCall != null) 
			{
				// Receives the already incremented index. That is the next node, or nodeCount
				// after the last one.
				nodeCall (num);
			}
			if (num >= nodeCount) 
			{
				num 				= 	0;
				if (endCall != null) 
				{
					endCall ();
				}
			} 
			else 
			{
				ahead 				=	nodes[num].progress - form;
				SetRotate ();
				Move (passTime);
			}
		}
	}

	private void Move(float deltaTime)
	{
		// Linear in time. With ahead 0.3, spendTime 2 and a 0.5 s step, form grows by 0.075, and
		// over the whole spendTime it grows by exactly ahead.
		form 						+= ahead * deltaTime / nodes[num].spendTime;


		Vector3 point 				= spline.GetPoint (form);

		transform.position 			= point;

		// Runs after form is updated, so Along mode orients to the new point.
		UpdateRotate (deltaTime);
	}

	// 设置 旋转模式
	private void SetRotate ()
	{
		// Runs once per segment start. Single applies its rotation immediately, Smooth primes the
		// countdown with spendTime, and AB_Smooth also first snaps to smoothStart. The other modes
		// act every frame in UpdateRotate.
		switch (nodes [num].rotateMode) 
		{
		case SplineRotateMode.None:
			break;
		case SplineRotateMode.Single:
			transform.rotation = Quaternion.Euler (nodes[num].rotateDate.rot);
			break;
		case SplineRotateMode.Smooth:
			nodes[num].rotateDate.smoothTimer = nodes[num].spendTime;
			break;
		case SplineRotateMode.AB_Smooth:
			transform.rotation = Quaternion.Euler (nodes[num].rotateDate.smoothStart);
			nodes[num].rotateDate.smoothTimer = nodes[num].spendTime;
			break;
		case SplineRotateMode.Along:
			break;
		case SplineRotateMode.LookAtPos:
			break;
		case SplineRotateMode.LookAtObj:
			break;
		}
	}

	//  更新 旋转模式
	private void UpdateRotate(float deltaTime)
	{
		float _smoothTime = 0f;
		Vector3 _degreeXYZ = new Vector3 ();
		switch (nodes [num].rotateMode) 
		{
		case SplineRotateMode.None:
			break;

		case SplineRotateMode.Single :
			break;
		case SplineRotateMode.Smooth:
			// The timer is reduced first, then the slerp fraction is the step over the time left.
			// With spendTime 1 and 0.25 s steps, the first fraction is 0.25/0.75 ≈ 0.33, so the
			// rotation closes in on rot as the timer nears zero.
			nodes[num].rotateDate.smoothTimer = nodes[num].rotateDate.smoothTimer - deltaTime;
			_smoothTime = deltaTime/nodes[num].rotateDate.smoothTimer;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(nodes[num].rotateDate.rot), _smoothTime);
			break;
		case SplineRotateMode.AB_Smooth:
			nodes[num].rotateDate.smoothTimer = nodes[num].rotateDate.smoothTimer - deltaTime;
			_smoothTime = deltaTime/nodes[num].rotateDate.smoothTimer;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(nodes[num].rotateDate.rot), _smoothTime);
			break;
		case SplineRotateMode.Along:

			// Faces the spline tangent, then pitches 90° about local right. It yaws 180° when the
			// segment runs backwards (ahead < 0), adds offSet, and finally zeroes any frozen Euler
			// axes.
			Vector3 point = spline.GetPoint (form);
			transform.LookAt (point + spline.GetDirection (form));
			transform.Rotate (Vector3.right, 90f, Space.Self);

			if (ahead < 0)
			{
				transform.Rotate (new Vector3(0,180,0));
			}

			transform.Rotate (nodes[num].rotateDate.offSet);


			_degreeXYZ = transform.rotation.eulerAngles;
			if (nodes[num].rotateDate.freezeX) 
			{
				_degreeXYZ.x = 0;
			}
			if (nodes[num].rotateDate.freezeY) 
			{
				_degreeXYZ.y = 0;
			}
			if (nodes[num].rotateDate.freezeZ) 
			{
				_degreeXYZ.z = 0;
			}

			transform.rotation = Quaternion.Euler (_degreeXYZ);

			break;
		case SplineRotateMode.LookAtPos:
			// When the spline has a parent, aimPosition is treated as relative to that parent's
			// position.
			if (!spline.transform.parent) 
			{
				transform.LookAt (nodes[num].rotateDate.aimPosition);
			}
			else
			{
				transform.LookAt (nodes[num].rotateDate.aimPosition+ spline.transform.parent.position);
			}

			transform.Rotate (nodes[num].rotateDate.offSet);

			_degreeXYZ = transform.rotation.eulerAngles;
			if (nodes[num].rotateDate.freezeX) 
			{
				_degreeXYZ.x = 0;
			}
			if (nodes[num].rotateDate.freezeY) 
			{
				_degreeXYZ.y = 0;
			}
			if (nodes[num].rotateDate.freezeZ) 
			{
				_degreeXYZ.z = 0;
			}

			transform.rotation = Quaternion.Euler (_degreeXYZ);

			break;
		case SplineRotateMode.LookAtObj:

			// aimObject is cast to Transform, so it must reference a Transform component.
			transform.LookAt (nodes[num].rotateDate.aimObject as Transform);

			transform.Rotate (nodes[num].rotateDate.offSet);

			_degreeXYZ = transform.rotation.eulerAngles;
			if (nodes[num].rotateDate.freezeX) 
			{
				_degreeXYZ.x = 0;
			}
			if (nodes[num].rotateDate.freezeY) 
			{
				_degreeXYZ.y = 0;
			}
			if (nodes[num].rotateDate.freezeZ) 
			{
				_degreeXYZ.z = 0;
			}

			transform.rotation = Quaternion.Euler (_degreeXYZ);
			break;
		}
	}

	// 重新开始
	public void ReStart()
	{
		// Same reset as Start, and it also re-enables usingUpdate.
		num 							= 	0;
		passTime 						= 	0;
		form 							= 	0;
		ahead 							= 	nodes[num].progress - form;
		SetRotate ();

		usingUpdate 					=	true;
	}

	public void NodeStart(int Num)
	{
		if (Num == 0) 
		{
			ReStart ();
		} else 
		{
			num 						=	Num;
			passTime 					= 	0;
			// Begins the segment that leads into node Num, starting from the previous node's
			// progress. Num must therefore be between 1 and the last index.
			form 						= 	nodes [num-1].progress;
			ahead 						=	nodes[num].progress - form;
			SetRotate ();
			usingUpdate 				=	true;
		}
	}

	// 脚本之间的交互
	public static SplineWalkByNodes Get(GameObject go){
		// Logs and returns null when the object has no such component.
		SplineWalkByNodes swbn = go.GetComponent<SplineWalkByNodes> ();
		if(swbn == null){
			Debug.Log("你指定的物件没有SplineWalkByNodes脚本元件");
		}
		return swbn;
	}
}
