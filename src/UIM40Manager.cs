using UnityEngine;

/// <summary>
/// The multiplayer menu page: its match panels sit in one table.
/// </summary>
public class UIM40Manager : MonoBehaviour
{
	public UITable table;

	public void RepositionTable()
	{
		table.repositionNow = true;
	}
}
