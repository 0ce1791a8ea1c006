/// <summary>
/// Spin amounts in 180-degree steps, frontside and backside, up to 1080.
/// </summary>
public enum SpinType
{
	none = 0,
	FS180,
	BS180,
	FS360,
	BS360,
	FS540,
	BS540,
	FS720,
	BS720,
	FS900,
	BS900,
	FS1080,
	BS1080
}
