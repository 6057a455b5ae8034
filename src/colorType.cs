/// <summary>
/// Color values; NONE is the default 0.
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
