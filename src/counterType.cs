/// <summary>
/// Counter kinds; None is value 0, the default for an unset field.
/// </summary>
public enum counterType
{
	None,
	Both,
	TimeAndScore,
	StepsAndScore
}
