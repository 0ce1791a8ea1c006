using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Turn-based match record; players keeps the first mover at index 0.
/// </summary>
public class Match {
	
	public enum MatchDescriptionEnum {
		WaitingForOpponentAcceptance,
		MatchReadyToStart,
		BeenInvitedAndPendingDecision,
		AcceptedInvitation,
		Started
	}
	
	public enum ReasonForClosing
	{
		requestCancelledByInviter,
		requestRejectedByInvitee,
		matchCompletedAndClosed
	}
	
	public string gameName; //used to determine which type of Game, e.g. 'SKATE'
	public string state; // used to find open matches from the context of the server. Open matches get deleted shortly after forming
	public MatchDescriptionEnum matchDescription;  // to destinguish between a new request and an accepted invitation
	public string objectId; // Parse objectID
	public string ownerId; // the id of who created the match.
	public string ownerName; // Name to be used to tell the other player who to look for - or even use to display to the player.
	public List<Player> players; // 0 position is ALWAYS the player to go first
	public string levelName;
	public string idOfPlayerSettingTheTrick;
	public string startingPosition; // Used for bails and when determining who goes first.
	
	/// <summary>
	/// With a single player in the list, or no match for the id, this falls back to index 0 and can
	/// return the caller's own Player.
	/// </summary>
	public Player OtherPlayer(string playerId)
	{
		return players[ListPosOfOtherPlayer(playerId)];
	}
	
	public int ListPosOfThisPlayer(string playerId) 
	{
		for(int i = 0; i < players.Count; i++) 
		{
			if(players[i].objectId == playerId) 
			{
				return i;
			}
		}
		// An unknown id returns 0, the same as the first player, so callers cannot tell a miss
		// from a hit at index 0.
		return 0;
	}
	
	/// <summary>
	/// Returns the first entry whose id differs, so it assumes exactly two players.
	/// </summary>
	public int ListPosOfOtherPlayer(string playerId) 
	{
		for(int i = 0; i < players.Count; i++) 
		{
			if(players[i].objectId != playerId) 
			{
				return i;
			}
		}
		// Reached only when every player has this id or the list is empty; an empty list then
		// makes OtherPlayer throw.
		return 0;
	}
	
	public Player playerForUser(UserProfile theUser) {
		foreach(Player player in players) {
			if(player.objectId == theUser.objectId) {
				return player;
			}
		}
		return null;
	}
	
	public string nameForThisPlayerID(string theId) {
		foreach(Player player in players) {
			if(player.objectId == theId) {
				return player.name;
			}
		}
		return string.Empty;
	}
	
	public bool hasThisPlayer(string playerObjectId) {
		for(int i = 0; i < players.Count; i++) 
		{
			if(players[i].objectId == playerObjectId) 
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The setter moves while they have not made the run; the other player moves once the setter
	/// has made it.
	/// </summary>
	public bool isPlayersTurn(string theId) {
		if(theId == idOfPlayerSettingTheTrick) {
			// Throws if the setter id is not among the players, because getPlayerWithID returns
			// null.
			if(!getPlayerWithID(theId).hasMadeTheRun) {
				return true;
			}
		} else {
			// Throws if idOfPlayerSettingTheTrick matches no player, since playerSettingTheTrick
			// then returns null.
			if(playerSettingTheTrick().hasMadeTheRun) {
				return true;
			}
		}
		return false;
	}
	
	public Player getPlayerWithID(string theId) {
		foreach(Player player in players) {
			if(player.objectId == theId) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when no player matches the setter id.
	/// </summary>
	public Player playerSettingTheTrick() 
	{
		Player player = null;
		for(int i = 0; i < players.Count; i++) 
		{
			if(players[i].objectId == idOfPlayerSettingTheTrick) 
			{
				player = players[i]; 
				break;
			}
		}
		return player;
	}
}
