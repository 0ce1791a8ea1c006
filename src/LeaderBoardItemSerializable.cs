using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderBoardItemSerializable
{
    public string name;
    public float score;
    public string profilePictureURL;
    public int place;
    public string userName;
    public string gcId;
    public LeaderBoardItemSerializable() { }   // needed by XmlSerializer (XMLTools.XmlDeserializeFromString)
    public LeaderBoardItemSerializable(string name, float score, string profilePictureURL, int place, string userName, string gcId) { }
}
