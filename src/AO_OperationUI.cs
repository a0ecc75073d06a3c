using System.Collections.Generic;
using UnityEngine;

/// <summary>推进机关卡的操作层 (in AO_MyRoot): the marks over the fish the lock skill aims at (lockTag0..2).</summary>
public class AO_OperationUI : MonoBehaviour
{
    public static AO_OperationUI self;

    public List<GameObject> lockFishTagList = new List<GameObject>();

    void Awake()
    {
        self = this;
        for (int i = 0; i < 3; i++)
        {
            GameObject tag = transform.FindChild("lockTag" + i).gameObject;
            tag.GetComponent<TweenScale>();
            tag.SetActive(false);
            lockFishTagList.Add(tag);
        }
    }
}
