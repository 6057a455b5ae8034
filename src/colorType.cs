/// <summary>
/// Color values; NONE is the default 0. The values index DoodadsList and Colors.colors, so they
/// must stay between 0 and 7.
/// </summary>
public enum colorType
{
	NONE,
	Blue,
	Red,
	Green,
	Orange,
	White,
	Black,
	Violet
}
