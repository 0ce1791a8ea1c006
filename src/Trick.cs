using System;
using System.Text.RegularExpressions;

/// <summary>
/// A performed trick, built from its id. An id is a two-digit kind (03 aerial, 04 grind, 07 manual)
/// followed by two-digit fields, each the value of one of the game's enums (the layout of each kind
/// is on its class). A field the id is too short for reads as 0, the enum's first member, so
/// "0300000003" and "030000000300" are the same trick. Names and icons are made of the fields'
/// enum member names.
/// </summary>
public class Trick : RunEvent
{
	public string trickId;
	public string trickName = string.Empty;
	public string iconName = string.Empty;
	public string bodyRotIconName = string.Empty;
	public bool spriteHorzFlip;
	public bool spriteVertFlip;
	public bool bodyRotHorzFlip;
	/// <summary>
	/// How cleanly the trick was landed, as gameplay rates it; empty until rated.
	/// </summary>
	public string cleannessString = string.Empty;

	/// <summary>
	/// Another trick matches this one when it is the same trick: the same id.
	/// </summary>
	public virtual bool TestEvent(Trick other)
	{
		return other != null && other.trickId == trickId;
	}

	/// <summary>
	/// Field n of the id: field 0 is the kind, field 1 the two digits after it, and so on.
	/// </summary>
	protected int Field(int n)
	{
		if(n * 2 >= trickId.Length)
			return 0;

		return int.Parse(trickId.Substring(n * 2, Math.Min(2, trickId.Length - n * 2)));
	}

	/// <summary>
	/// The id with field n set to value.
	/// </summary>
	protected string WithField(int n, int value)
	{
		string id = trickId.PadRight(n * 2 + 2, '0');
		return id.Substring(0, n * 2) + value.ToString("00") + id.Substring(n * 2 + 2);
	}

	/// <summary>
	/// An enum member name as upper-case words: doubleKickflip gives "DOUBLE KICKFLIP".
	/// </summary>
	protected static string Words(object enumValue)
	{
		return Regex.Replace(enumValue.ToString(), "(?<=[a-z0-9])(?=[A-Z])", " ").ToUpper();
	}

	protected static string JoinNonEmpty(string separator, params string[] parts)
	{
		return string.Join(separator, Array.FindAll(parts, p => p != string.Empty));
	}
}
