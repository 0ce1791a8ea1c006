/*
 * A plain data record of a user's account, linked services, rank, progress and gear choices. It
 * has a default constructor and one that takes every field.
 */
using System.Collections.Generic;

public class UserProfile
{
	// Data that parse needs :(
	public string userName;
	public string userAlias;
	public string sessionToken;
	public string objectId;
	/// <summary>
	/// Match.playerForUser finds this user's Player by comparing each player's objectId with this
	/// objectId.
	/// </summary>
	public List<Match> myMatches;
	public bool hasLinkedWithFacebook;
	public bool hasLinkedWithGameCenter;
	public string profilePictureURL;
	public float eloRank;
	public int stars;
	public int stance;
	public string gcId;
	public int tutorialComplete;
	public Dictionary<string, int> faveRunsStored;
	public Dictionary<string, int> publicRunsCompleted;
	public Dictionary<string, int> gearPurchaseList;
	public string shoeSelection;
	public string boardSelection;
	public string lastPlayedLevel;
	public Dictionary<string, int> challengeList;
	
	// Empty Constructor to assign default data
	public UserProfile ()
	{
		// Every string starts empty and every list and dictionary starts as a new empty instance,
		// so reading a fresh profile's fields never meets null. Numbers start at zero and flags at
		// false.
		userName = string.Empty;
		userAlias = string.Empty;
		sessionToken = string.Empty;
		objectId = string.Empty;
		myMatches = new List<Match>();
		hasLinkedWithFacebook = false;
		hasLinkedWithGameCenter = false;
		profilePictureURL = string.Empty;
		stars = 0;
		eloRank = 0f;
		stance = 0;
		tutorialComplete = 0;
		faveRunsStored = new Dictionary<string, int>();
		publicRunsCompleted = new Dictionary<string, int>();
		gearPurchaseList = new Dictionary<string, int>();
		shoeSelection = string.Empty;
		boardSelection = string.Empty;
		lastPlayedLevel = string.Empty;
		challengeList = new Dictionary<string, int>();
	}
	
	// Complete Constructor
	public UserProfile (string userNameIn,
		string userAliasIn,
		string sessionTokenIn,
		string objectIdIn,
		List<Match> myMatchesIn,
		bool hasLinkedWithFacebookIn,
		bool hasLinkedWithGamecenterIn,
		string profilePictureURLIn,
		float eloRankIn,
		int starsIn,
		int stanceIn,
		int tutorialCompleteIn,
		Dictionary<string, int> faveRunsStoredIn,
		Dictionary<string, int> publicRunsCompletedIn,
		Dictionary<string, int> gearPurchaseListIn,
		string shoeSelectionIn,
		string boardSelectionIn,
		string lastPlayedLevelIn,
		Dictionary<string, int> challengeListIn)
	{
		// Each argument is stored as given. Lists and dictionaries are shared by reference with
		// the caller, so later edits on either side show in both, and a null argument leaves that
		// field null.
		userName = userNameIn;
		userAlias = userAliasIn;
		sessionToken = sessionTokenIn;
		objectId = objectIdIn;
		myMatches = myMatchesIn;
		hasLinkedWithFacebook = hasLinkedWithFacebookIn;
		// The parameter hasLinkedWithGamecenterIn fills hasLinkedWithGameCenter despite the
		// different capitalisation.
		hasLinkedWithGameCenter = hasLinkedWithGamecenterIn;
		profilePictureURL = profilePictureURLIn;
		eloRank = eloRankIn;
		stars = starsIn;
		stance = stanceIn;
		tutorialComplete = tutorialCompleteIn;
		faveRunsStored = faveRunsStoredIn;
		publicRunsCompleted = publicRunsCompletedIn;
		gearPurchaseList = gearPurchaseListIn;
		shoeSelection = shoeSelectionIn;
		boardSelection = boardSelectionIn;
		lastPlayedLevel = lastPlayedLevelIn;
		challengeList = challengeListIn;
	}
}
