/*
 * Flies a score marker from a hit point to a target near the bottom of the screen while a child
 * named lizi tweens on its own. When done, it destroys the marker and adds one to the anger value.
 * CreateScoreAnim spawns one marker per score point and staggers them, and each Show schedules its
 * own Finish.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using System.Collections.Generic;

public class AO_ScoreAnim : MonoBehaviour {

	const string TAG = "AO_ScoreAnim ";

	private Transform lizi;
	
	private TweenPosition tweenPos;
	private TweenPosition tweenPos_lizi;

	public Vector3 tweenPos_from;
	public Vector3 tweenPos_to;

	public Vector3 tweenPos_lizi_to;
	public float tweenPos_lizi_to_y;

	public float angle_h;

	List<GameObject> list = new List<GameObject>();
	public void Show( float delayTime ){
		tweenPos = transform.GetComponent<TweenPosition>();
		tweenPos.from = tweenPos_from;
		
		tweenPos_to.x = 290f;
		// angle_h is the anger fill (0 to 1) times 110, so the target y runs from -322 up to -212.
		tweenPos_to.y = ( -322f + angle_h);
		tweenPos_to.z = - 50;
		tweenPos.to = tweenPos_to;
		

		Transform lizi = transform.FindChild("lizi");
		
		tweenPos_lizi = lizi.GetComponent<TweenPosition>();
		tweenPos_lizi_to.x = 0;
		tweenPos_lizi_to.z = 0;
		
		transform.localPosition = tweenPos_from;
		tweenPos_lizi_to.y = tweenPos_lizi_to_y;
		tweenPos_lizi.to = tweenPos_lizi_to;
		
		tweenPos.enabled = true;
		tweenPos_lizi.enabled = true;
		
		tweenPos.ResetToBeginning();
		tweenPos_lizi.ResetToBeginning();
		
		transform.GetComponent<Delay>().delayTime = delayTime;

		gameObject.SetActive(true);
		// Scheduled from now for the Delay value plus the tween duration plus 0.1 s.
		Invoke( "Finish", delayTime + tweenPos.duration + 0.1f );
	}
	private void Finish(){
		DestroyImmediate( gameObject );
		AO_GameMain.self.ChangeAnger( 1 );
	}
	public static void CreateScoreAnim(Vector3 vPos, int score ){


		int maxYInGun = Happy_BuYu.GlobalVO.BY_GlobalData.h_Screen / 4;
		int rann = 0;
		// Picks the lizi rise height by vertical band. For example, with h_Screen 640, maxYInGun
		// is 160, and a vPos.y of 100 gives 150 to 199, since the upper bound is excluded.
		if( vPos.y > maxYInGun ){
			rann = Random.Range(200, 250);
		}
		else if( vPos.y > 0 ){
			rann = Random.Range(150, 200);
		}
		else if( vPos.y > - maxYInGun ){
			rann = Random.Range(50, 100);
		}
		else{
			rann = Random.Range(10, 60);
		}


		for( int i = 0; i < score; ++ i ){
		GameObject clone = Sdk.Tools.Instantiate( AO_GameMain.self.dropScoreAnim_clone, AO_GameMain.self.bf_DropPanel.transform, 
		                                         Vector3.zero, Vector3.one );
		AO_ScoreAnim anim = clone.GetComponent<AO_ScoreAnim>();

			anim.tweenPos_from = vPos;
			// Each later marker rises 20 units higher and waits 0.2 s longer, so a score of 3
			// gives rises of rann, rann+20 and rann+40 with delays of 0, 0.2 and 0.4 s.
			anim.tweenPos_lizi_to_y = rann + 20 * i;
			anim.angle_h = AO_BottomUI.self.spr_anger.fillAmount * 110f;
			anim.Show( (float)0.2 * i );
		}
	}
}
