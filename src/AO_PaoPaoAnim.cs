/*
 * Spawns small textures that float upward inside a circle. Every period seconds CreatePaoPao
 * starts amount new ones, reuses idle PaoPao entries from storeList, and schedules itself again
 * with Invoke. Each entry tweens from the bottom of the circle to the top and marks itself idle
 * when the tween finishes. Meanwhile, Update hides any texture that gets near the circle's edge or
 * near tex_CurY.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

public class AO_PaoPaoAnim : MonoBehaviour {

	const string TAG = "AO_PaoPaoAnim ";
	public static AO_PaoPaoAnim self;

	private int amount = 2;			//间隔创建几个
	private int lifeDown = 20;
	private int lifeUp = 30;

	private float period = 0.3f;		//a period passes

	private float x;
	private float y;
	private float radius = 55f;


	private GameObject[] cloneArr;
	public int tex_MaxY = 110;
	public int tex_CurY = 55;
	private float startTime;

	private Vector3 eulerAngle3;

	List<PaoPao> storeList = new List<PaoPao>();
	
	// Use this for initialization
	void Awake () {
		// The four templates must exist as children named tex_clone_0 to tex_clone_3, or FindChild
		// returns null here.
		cloneArr = new GameObject[ 4 ];
		for(int i = 0; i < cloneArr.Length; ++ i){
			cloneArr[i] = transform.FindChild( "tex_clone_" + i ).gameObject;
		}
		self = this;
	}
	void Start () {
		CreatePaoPao();
	}
	private void CreatePaoPao(){
		for( int i = 0; i< amount; ++ i){
			PaoPao paoPao = null;
			// The first idle entry is reused, so the list grows only when every entry is busy.
			for( int j = 0; j < storeList.Count; ++ j ){
				if( !storeList[j].isUseing ){
					paoPao = storeList[j];
					break;
				}
			}
			if( paoPao == null ){
				paoPao = new PaoPao();
				storeList.Add( paoPao );
			}
			int ramd = Random.Range(0, cloneArr.Length);

			if( paoPao.tex != null ){
				Destroy( paoPao.tex.gameObject );
			}
			paoPao.tex = Sdk.Tools.Instantiate( cloneArr[ramd], transform, Vector3.zero, Vector3.one * 0.15f ).GetComponent<UITexture>();

			paoPao.tm_tex = paoPao.tex.transform;

			paoPao.tweenPos = paoPao.tex.GetComponent<TweenPosition>();
			
			paoPao.tex.gameObject.SetActive(true);
			paoPao.PaoPaoPosion();
			paoPao.isUseing = true;
			
			// The callback is registered as one-shot, so it is added again each time the entry is
			// reused.
			EventDelegate.Add( paoPao.tweenPos.onFinished, paoPao.SetFinish, true );
		}
		Invoke("CreatePaoPao", period);
	}
	public class PaoPao{

		public UITexture tex;
		public Transform tm_tex;
		public TweenPosition tweenPos;

		public bool isUseing;

		public void SetFinish(){
			tex.gameObject.SetActive(false);
			tweenPos.enabled = false;
			isUseing = false;
		}
		public void PaoPaoPosion(){
			// With radius 55, a value from [1, 109) minus 55 gives x from about -54 to 54.
			float x = Random.Range( 1, self.radius * 2 - 1 ) - self.radius;

			tweenPos.from = new Vector3(x, -(self.radius), 0);
			tweenPos.to = new Vector3(x, self.radius, 0);

			// The int range excludes its upper bound, so life is 20 to 29 and the duration is 2.0
			// to 2.9 s.
			int life = Random.Range( self.lifeDown, self.lifeUp );
			tweenPos.duration = (float)life / 10;

			tweenPos.ResetToBeginning();
			tweenPos.enabled = true;
		}
	}
	// Update is called once per frame
	void Update () {
		for( int i = 0; i < storeList.Count; ++ i ){
			if( storeList[i].isUseing){
				float xTem = (Mathf.Abs( storeList[i].tm_tex.localPosition.x ));
				float yTem = (Mathf.Abs( storeList[i].tm_tex.localPosition.y ));

				// With radius 55, a texture at (30, 45) is about 54 from the centre, which is over
				// 50, so it is hidden. At (30, 40) it is exactly 50 and stays visible unless y
				// reaches 47.
				if( Mathf.Sqrt( xTem * xTem + yTem * yTem ) > radius - 5f || storeList[i].tm_tex.localPosition.y >= tex_CurY - 8 ){
					storeList[i].tex.enabled = false;
				}
				else{
					storeList[i].tex.enabled = true;
				}
			}
		}
	}
}
