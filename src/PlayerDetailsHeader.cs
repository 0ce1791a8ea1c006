using UnityEngine;

/// <summary>
/// Shows the player's name and ranking on one label. Each setter keeps the other value, so setting
/// either one redraws both, for example "Name  •  1200".
/// </summary>
public class PlayerDetailsHeader : MonoBehaviour {
	public UILabel playerDetails;
	
	private string _playerName;
	public string playerName{
		set{SetPlayerDetails(value, _eloRank);}
	}
	
	private int _eloRank;
	public int eloRank{
		set{SetPlayerDetails(_playerName, value);}
	}
	
	private void SetPlayerDetails(string playerNameIn, int eloRankIn){
		_playerName = playerNameIn;
		_eloRank = eloRankIn;
		playerDetails.text = playerNameIn + "  •  "+ eloRankIn;
	}
}
