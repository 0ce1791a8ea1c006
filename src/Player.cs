/// <summary>
/// Per-player match state. ToString builds JSON-like text from only the name and status.
/// </summary>
public class Player
{
	public enum Status
	{
		pending,
		accepted,
	}
	
	public bool hasLost = false;
	public bool hasMadeTheRun = false;
	public string name;
	public long numOfLettersSpelledOut = 0;
	public string objectId;
	public string profilePictureURL;
	public string gcId;
	public Status status;
	public RunData runData;
	public override string ToString ()
	{
		return "{ \"player\": " + name + "\"status\":" + status + "}";
	}
}
