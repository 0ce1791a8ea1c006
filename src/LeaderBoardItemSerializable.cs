/// <summary>
/// One leaderboard row's values, as the row list is cached in PlayerPrefs (XML).
/// </summary>
public class LeaderBoardItemSerializable
{
	public string name;
	public float score;
	public string profilePictureURL;
	public int place;
	public string userName;
	public string gcId;

	// XmlSerializer needs the empty constructor.
	public LeaderBoardItemSerializable()
	{
	}

	public LeaderBoardItemSerializable(string name, float score, string profilePictureURL, int place, string userName, string gcId)
	{
		this.name = name;
		this.score = score;
		this.profilePictureURL = profilePictureURL;
		this.place = place;
		this.userName = userName;
		this.gcId = gcId;
	}
}
