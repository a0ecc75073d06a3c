// Stand-in for NGUI's input controls: UIInput, UIToggle, UIProgressBar.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: value holds what was typed and shows on its label; a new value runs onChange,
/// Submit (the Enter key) runs onSubmit.</summary>
public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public bool isSelected;
    UILabel mLabel;
    string mValue = "";

    /// <summary>The label that shows the text: the first one on or under the input.</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
                mLabel = GetComponentInChildren<UILabel>(true);
            return mLabel;
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue)
                return;
            mValue = value;
            if (label != null)
                label.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

/// <summary>A check box: a click flips value.</summary>
public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick()
    {
        if (enabled)
            value = !value;
    }
}

/// <summary>A bar filled to value, 0 to 1.</summary>
public class UIProgressBar : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
