/*
 * Plays a sprite-sheet animation by moving the material's texture offset across an xTile by yTile
 * grid, one frame every interval seconds. An iLoopTimes of 0 loops forever, while a positive count
 * stops after that many passes and sets the flag that GetPlayeStatus returns.
 */
using UnityEngine;

public class BY_SpriteAnim : MonoBehaviour {
    public float interval;
    public int xTile;
    public int yTile;
    public int iLoopTimes;

    private int _curFrame;
    private int _totalFrame;

    private int _x;
    private int _y;
    private float _xOffset;
    private float _yOffset;
    private float _timer;
    private bool bPlayEnd = false;
	// Use this for initialization
	void Start () {
        _curFrame = 0;
        _timer = Time.time;
        // Zero tiles would cause a modulo by zero in Update, which also returns early in this
        // case.
        if (xTile == 0 || yTile == 0)
        {
            Debug.LogError("xTile和yTile不能为0");
            return;
        }

        if (iLoopTimes <0)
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
	// Update is called once per frame
	void Update () {
        if (xTile == 0 || yTile == 0)
        {
            return;
        }
        if (bPlayEnd)
        {
            return;
        }
        if (Time.time > _timer + interval)
        {
            _curFrame++;
            // Example with iLoopTimes 2: the first wrap leaves 1 and keeps playing, and the second
            // reaches 0 and ends.
            if (_curFrame >= _totalFrame)
            {
                _curFrame = 0;
                if (iLoopTimes>0)
                {
                    iLoopTimes--;
                    if (iLoopTimes == 0)
                    {
                        bPlayEnd = true;
                        // Returns before setting the offset, so the last frame of the sheet stays
                        // on screen.
                        return;
                    }
                }
            }

            _x = _curFrame % xTile;
            // Example with xTile 4 and yTile 2: frame 5 gives column 1 and row 0, so the offset is
            // (0.25, 0); rows count up from the bottom, so frame 0 is in the top row.
            _y = (yTile - 1) - _curFrame / xTile;

            _xOffset = (float)_x / xTile;
            _yOffset = (float)_y / yTile;
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(_xOffset, _yOffset);
            _timer = Time.time;
        }

    }
    /// <summary>
    /// Resets only the frame index; the timer, the loop count and the end flag stay as they are.
    /// </summary>
    public void Rest()
    {
        _curFrame = 0;
    }
}
