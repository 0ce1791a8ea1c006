/// <summary>
/// Holds a run as one string field named bytes.
/// </summary>
public class RunData {
	public string bytes;
}
