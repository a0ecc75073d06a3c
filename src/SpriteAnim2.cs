/*
 * Picks a frame from a sprite sheet of xTile by yTile tiles every frame, with no timer of its own,
 * and sets this renderer's material offset to it. It follows the named clip of the Animation
 * component when there is one; otherwise it follows the frame progress of the fish animation info
 * found for the parent object in Start.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.Data;

public class SpriteAnim2 : MonoBehaviour 
{
	private const string	TAG = "SpriteAnim2 ";

	Material material ; 
	public int xTile;
	public int yTile;
	
	private int _curFrame;
	private int _totalFrame;
	private int _x;
	private int _y;
	private float _xOffset;
	private float _yOffset;



	void Start()
	{
		// Reading material gives this renderer its own material copy, so offsets don't change
		// other objects.
		material = GetComponent<Renderer>().material;

		// The lookup key is the parent object, so this component expects to sit under the fish
		// body.
		if( BY_FishContain.m_animManage != null )
		{
			fishAnimInfo = BY_FishContain.m_animManage.GetFishAnimInfo_ByFishBody( transform.parent.gameObject );
		}
		
		CPrint.printWarning( TAG + "fishAnimInfo=" + fishAnimInfo );
		
		_curFrame = 0;
		
		if(xTile == 0 || yTile == 0)
		{
			Debug.LogError("SpriteAnim2 xTile和yTile不能为0");
			return;
		}
		_totalFrame = xTile * yTile;
		
	}
	
	public string aniActName = "swim0";
	public Animation ani ;
	BY_FishAnimInfo fishAnimInfo ;
	
	void Update()
	{
		if(xTile == 0 || yTile == 0)
			return;
		
		// The Animation clip, when present, wins over the fish animation info.
		if( ani != null && ani[aniActName] != null )
		{
			float curTime = ani[ aniActName ].time;
			float totalTime = ani[ aniActName ].length;
			
			// Maps clip time to a frame. For example, with 8 frames, time 2.5 and length 2,
			// cycleTime is 0.5 and the frame is 2.
			float cycleTime = curTime % totalTime;
			_curFrame = (int)( _totalFrame * cycleTime / totalTime );
		}
		else if( fishAnimInfo != null )
		{
			BY_FishAnimData fishAnimData = BY_FishAnimManage.m_dicFishAnimData[ fishAnimInfo.fishObj.m_iFishType ];
			int totalCount = fishAnimData.verties[fishAnimInfo.curActNameIndex].Count-1;
			// Integer division scales the current vertex-frame index onto the sheet, using the
			// vertex-frame count minus one for the current action.
			_curFrame = _totalFrame * fishAnimInfo.curFrame_CurAct / totalCount;
		}
		
		_x = _curFrame % xTile;
		_y = (yTile-1) - _curFrame / xTile;
		_xOffset = (float)_x / (float)xTile;
		_yOffset = (float)_y / (float)yTile;
		
		material.mainTextureOffset = new Vector2(_xOffset,_yOffset);
	}
}
