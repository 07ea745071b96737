/// <summary>
/// Enum naming two Android distribution targets: GooglePlay and Amazon.
/// </summary>
public enum AndroidVersion
{
	GooglePlay,
	Amazon
}
