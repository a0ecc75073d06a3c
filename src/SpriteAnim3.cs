/*
 * Plays a lie by han sprite sheet on a UITexture by moving a one-tile uvRect every interval
 * seconds. It steps forward when isReverse is true and backward otherwise. It repeats either
 * forever (iLoopTimes 0) or a set number of cycles, then stops with bPlayEnd set.
 */
using UnityEngine;

public class SpriteAnim3 : MonoBehaviour 
{
	
	public float interval;//间隔
	public int lie;//列
	public int han;//行
	public int iLoopTimes;//默认无限次循环
	
	private int _curFrame;//当前帧
	private int _totalFrame;
	private int _x;
	private int _y;
	private float _xOffset;
	private float _yOffset;
	
	private float _timer;
	
	private bool bPlayEnd;
	
	private Rect rect;
	private UITexture tex;
	private float _wOffset;
	private float _hOffset;

	public bool isReverse;


	void Start()
	{
		_curFrame = 0;
		_timer = Time.time;
		
		if(lie == 0 || han == 0)
		{
			Debug.LogError("lie和han不能为0");
			return;
		}
		
		if(iLoopTimes < 0)
		{
			Debug.LogError("iLoopTimes小于0");
			return;
		}
		
		bPlayEnd = false;
		_totalFrame = lie * han;

		// True starts at frame 0 and counts up; false starts at _totalFrame and counts down.
		if( isReverse )
		{
			_curFrame = 0;
		}
		else
		{
			_curFrame = _totalFrame;
		}

		tex = transform.GetComponent<UITexture>();
		// One tile's share of the texture, for example 0.25 for lie 4.
		_wOffset = 1.0f/lie;
		_hOffset = 1.0f/han;
		rect = new Rect();
		rect.width = _wOffset;
		rect.height = _hOffset;
	}
	
	public bool GetPlayeStatus()
	{
		return bPlayEnd;
	}
	
	void Update()
	{
		if(lie == 0 || han == 0)
			return;
		
		if(bPlayEnd)
			return;
		
		if(Time.time > _timer + interval)
		{
			if( isReverse )
			{
				_curFrame++;
				if(_curFrame >= _totalFrame)
				{
					_curFrame = 0;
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
			}
			else
			{
				// Counting down, the frame wraps back to _totalFrame when it reaches 0, and that
				// completes a cycle.
				_curFrame--;
				if(_curFrame <= 0)
				{
					_curFrame = _totalFrame;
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
			}
			// Rows are counted from the top: with lie 4 and han 2, frame 5 gives x 1 and y 0, so
			// the rect is at (0.25, 0).
			_x = _curFrame % lie;
			_y = (han-1) - _curFrame / lie;
			_xOffset = (float)_x / (float)lie;
			_yOffset = (float)_y / (float)han;
			
			rect.x = _xOffset;
			rect.y = _yOffset;
			tex.uvRect = rect;
			_timer = Time.time;
		}
	}
	
	/// <summary>
	/// Sets frame 0 in either direction, and leaves bPlayEnd and iLoopTimes untouched.
	/// </summary>
	public void Rest()
	{
		_curFrame=0;
	}
	
}
