/// <summary>
/// Body rotation amounts in 90-degree steps, frontside and backside, up to 1080.
/// </summary>
public enum BodyRotType
{
	none = 0,
	FS90,
	BS90,
	FS180,
	BS180,
	FS270,
	BS270,
	FS360,
	BS360,
	FS450,
	BS450,
	FS540,
	BS540,
	FS630,
	BS630,
	FS720,
	BS720,
	FS810,
	BS810,
	FS900,
	BS900,
	FS990,
	BS990,
	FS1080,
	BS1080
}
