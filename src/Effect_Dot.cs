/*
 * Makes the child objects fade in one after another in a repeating loop. Awake gives each child
 * its own TweenAlpha with a staggered delay. Start plays them all, and when the last child's tween
 * finishes, playback restarts after stopTime.
 */
using UnityEngine;

public class Effect_Dot : MonoBehaviour
{

    GameObject[] goArr;
    TweenAlpha[] tweenAlphaArr;


    public float fromValue;
    public float toValue=1;
    public float duration = 1;
    public float delay = 1;
    public float stopTime = 1;

    void Awake()
    {
        if (transform.childCount ==0)
        {
            return;
        }
        goArr = new GameObject[transform.childCount];
        tweenAlphaArr = new TweenAlpha[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            goArr[i] = transform.GetChild(i).gameObject;
            tweenAlphaArr[i] = goArr[i].AddComponent<TweenAlpha>();
            tweenAlphaArr[i].from = fromValue;
            tweenAlphaArr[i].to = toValue;
            tweenAlphaArr[i].duration = duration;
            // The delays stack by child index: with three children, delay 1 and duration 1, the
            // children fade during 0–1 s, 1–2 s and 2–3 s.
            tweenAlphaArr[i].delay = i * delay;
            tweenAlphaArr[i].method =  UITweener.Method.EaseInOut;
            tweenAlphaArr[i].enabled = false;
            tweenAlphaArr[i].value = tweenAlphaArr[i].from;
            if (i ==transform.childCount-1)
            {
                // The callback is bound by method name, so renaming OnFinished_Tween breaks the
                // loop.
                EventDelegate eventDlg = new EventDelegate(this,"OnFinished_Tween");
                EventDelegate.Add(tweenAlphaArr[i].onFinished, eventDlg);
            }

        }
    }

    // Use this for initialization
    void Start()
    {
        StartPlay();
    }


    public void OnFinished_Tween()
    {
        Invoke("StartPlay", stopTime);
    }

    private void StartPlay()
    {
        // Without children Awake leaves the array null, so nothing plays.
        if (tweenAlphaArr == null)
        {
            return;
        }
        for (int i = 0; i < tweenAlphaArr.Length; i++)
        {
            tweenAlphaArr[i].ResetToBeginning();
            tweenAlphaArr[i].PlayForward();
        }
    }

}
