/*
 * Builds leaderboard rows under an NGUI table from a Parse result dictionary, which holds "result"
 * (a list of ParseUser) and "ranks" (a list read at the same indexes), and caches the row data as
 * XML in PlayerPrefs under "LeaderBoardItemList". RefreshHighScores clears rows flagged for
 * refresh, creates one row per user through CreateUIPanel, then saves the whole array. A row whose
 * userName matches the stored "userName" is built from userItemPrefab and kept as userItem, which
 * SetUserElo later updates. ReconstructLeaderBoardFromPlayerPrefs rebuilds rows from that cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;
using ArabicSupport;

public class LeaderBoardManager : MonoBehaviour 
{

    public GameObject leaderBoardItemPrefab;
    public GameObject userItemPrefab;
    public LeaderBoardItem userItem;
    public UITable table;
    
    //serialzable list
    LeaderBoardItemSerializable[] serializableItemArray;

    public void Initialize()
    {		
    }

    public void SetUserElo(float eloRankIn)
    {
        if (userItem != null)
        {
            userItem.score = eloRankIn;
        }   
    }

    public void RefreshHighScores(Dictionary<string, object> dict)
    {        
        // If either key is missing, nothing changes: existing rows and the cached array stay as
        // they were.
        if (dict.ContainsKey("ranks") && dict.ContainsKey("result"))
        {            
            // The array is sized from "result" only, so "ranks" needs at least as many entries or
            // the index read below throws.
            serializableItemArray = new LeaderBoardItemSerializable[((List<object>)dict["result"]).Count];

            // Rows are gathered before any new ones are created, so rows added in this call are
            // never destroyed by this loop.
            var lbItems = GetComponentsInChildren<LeaderBoardItem>();
            foreach(var myLbItem in lbItems){
				
                // Rows without destroyOnRefresh survive every refresh and stay alongside the new
                // rows.
                if(myLbItem.destroyOnRefresh)
                {
                    Destroy(myLbItem.gameObject);
                }
            }

            for (int i = 0; i < ((List<object>)dict["result"]).Count; i++)
            {
                ParseUser thatUser = (ParseUser)((List<object>)dict["result"])[i];
                int thatRank = Convert.ToInt32(((List<object>)dict["ranks"])[i]);

                LeaderBoardItemSerializable thisItemSerializable = new LeaderBoardItemSerializable(
				thatUser["userAlias"].ToString(),
                Convert.ToSingle(thatUser["eloRank"]),
				thatUser["profilePictureURL"].ToString(),
                thatRank,
                        thatUser.Username,
				thatUser["gcId"].ToString()
			);
				
                //display the users in the leaderboard
                CreateUIPanel(thisItemSerializable,IsUser(thisItemSerializable));

                // Entries keep the order of "result", which is the order the cache restores.
                serializableItemArray[i] = thisItemSerializable;
				
            }
            
            // Saved only after every row is built, so an exception partway through leaves the
            // previous cache in place.
            UpdatePlayerPrefs();
        }
    }

    public void ResetTablePositions()
    {
        table.repositionNow = true;
    }

    private void ReconstructLeaderBoardFromPlayerPrefs()
    {
        string storedItemList = PlayerPrefs.GetString("LeaderBoardItemList");
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run restores
        // nothing.
        if (storedItemList != null && storedItemList != string.Empty)
        {
            serializableItemArray = XMLTools.XmlDeserializeFromString<LeaderBoardItemSerializable[]>(storedItemList);

            foreach(var thisItemSerializable in serializableItemArray)
            {
                CreateUIPanel(thisItemSerializable,IsUser(thisItemSerializable));
            }
        }
    }
    private bool IsUser(LeaderBoardItemSerializable thisUser)
    {
        // An empty userName never counts as the player, even if the stored "userName" is also
        // empty.
        return thisUser.userName != string.Empty && thisUser.userName == PlayerPrefs.GetString("userName");
    }    
    
    private void UpdatePlayerPrefs()
    {
        PlayerPrefs.SetString("LeaderBoardItemList", XMLTools.XmlSerializeToString(serializableItemArray));
    }


    //create ui panle on the leaderboard recycleable grid
    private void CreateUIPanel(LeaderBoardItemSerializable newSerializableItem, bool isUser)
    {
        Transform newItem;
        if (!isUser) newItem = ((GameObject)Instantiate(leaderBoardItemPrefab, table.transform.position, table.transform.rotation)).transform;
        else newItem = ((GameObject)Instantiate(userItemPrefab, table.transform.position, table.transform.rotation)).transform;

        newItem.parent = table.transform;
        newItem.localScale = Vector3.one;
        // The place is cast to a single character rather than formatted as digits, so a place of
        // 12 does not produce "B12".
        newItem.name = "B" + (char)newSerializableItem.place;

        LeaderBoardItem thisItem = newItem.GetComponent<LeaderBoardItem>();
        // If several entries match the player, the last one created becomes userItem.
        if(isUser) userItem = thisItem;
        thisItem.name = newSerializableItem.name.ToUpper();
        thisItem.profilePictureURL = newSerializableItem.profilePictureURL;
        thisItem.score = newSerializableItem.score;
        thisItem.place = newSerializableItem.place;
        thisItem.serializableItem = newSerializableItem;
        thisItem.gcId = newSerializableItem.gcId;

        // Sets the table to reposition on each row, so it re-lays out after every addition.
        ResetTablePositions();
        
        UserProfile up = new UserProfile();
        up.profilePictureURL = thisItem.profilePictureURL;
        up.gcId = thisItem.gcId;
        up.userAlias = newSerializableItem.name.ToUpper();
    }
}
