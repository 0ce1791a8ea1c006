using UnityEngine;

/// <summary>
/// One leaderboard row, showing its player's name, score (elo, rounded) and place on its labels.
/// Its name is the player's, not the object's: the object keeps the name the table sorts by.
/// </summary>
public class LeaderBoardItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel placeLabel;
	public bool destroyOnRefresh = true;
	public string gcId;
	public string profilePictureURL;
	public LeaderBoardItemSerializable serializableItem;
	private string _name;
	private float _score;
	private int _place;

	public new string name
	{
		get { return _name; }
		set
		{
			_name = value;
			nameLabel.text = value;
		}
	}

	public float score
	{
		get { return _score; }
		set
		{
			_score = value;
			scoreLabel.text = Mathf.RoundToInt(value).ToString();
		}
	}

	public int place
	{
		get { return _place; }
		set
		{
			_place = value;
			placeLabel.text = value.ToString();
		}
	}
}
