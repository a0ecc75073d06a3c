/*
 * Plays a flipbook from a sheet of xTile by yTile frames by moving the renderer material's texture
 * offset one frame every interval seconds. It repeats either forever (iLoopTimes 0) or a set
 * number of cycles.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour 
{
	public float interval;
	public int xTile;
	public int yTile;
	public int iLoopTimes;//默认无限次循环,循环次数

	private int _curFrame;
	private int _totalFrame;
	private int _x;
	private int _y;
	private float _xOffset;
	private float _yOffset;
	
	private float _timer;

	private bool bPlayEnd;
	
	void Start()
	{
		_curFrame = 0;
		_timer = Time.time;
		
		// On bad settings Start leaves _totalFrame at 0. Update also skips zero tile counts.
		if(xTile == 0 || yTile == 0)
		{
			Debug.LogError("xTile和yTile不能为0");
			return;
		}
		
		if(iLoopTimes < 0)
		{
			Debug.LogError("iLoopTimes小于0");
			return;
		}
		
		bPlayEnd = false;
		_totalFrame = xTile * yTile;
		
	}

	public bool GetPlayeStatus()
	{
		return bPlayEnd;
	}
	
	void Update()
	{
		if(xTile == 0 || yTile == 0 || bPlayEnd)
			return;
		
		// Frame 0 is never written here: the first tick moves to frame 1.
		if(Time.time > _timer + interval)
		{
			_curFrame++;
			if(_curFrame >= _totalFrame)
			{
				_curFrame = 0;
				// Each completed cycle uses up one loop; when the count hits 0, playback stops and
				// the last frame stays shown.
				if(iLoopTimes > 0)
				{
					iLoopTimes--;
					if(iLoopTimes == 0)
					{
						bPlayEnd = true;
						return;
					}
				}
			}
			
			// Rows are counted from the top of the sheet. With xTile 4 and yTile 2, frame 5 gives
			// x 1 and y 0, so the offset is (0.25, 0); frame 0 gives (0, 0.5).
			_x = _curFrame % xTile;
			_y = (yTile-1) - _curFrame / xTile;
			_xOffset = (float)_x / (float)xTile;
			_yOffset = (float)_y / (float)yTile;
			
			base.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(_xOffset,_yOffset);
			_timer = Time.time;
		}
	}

	/// <summary>
	/// Only rewinds the frame; it doesn't clear bPlayEnd or restore iLoopTimes.
	/// </summary>
	public void Rest()
	{
		_curFrame=0;
	}

}
