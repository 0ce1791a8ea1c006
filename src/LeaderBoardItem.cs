using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderBoardItem : MonoBehaviour
{
    public bool destroyOnRefresh;
    public string gcId;
    public string profilePictureURL;
    public float score;
    public int place;
    public LeaderBoardItemSerializable serializableItem;
}
