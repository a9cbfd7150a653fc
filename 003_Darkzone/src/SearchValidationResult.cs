/// <summary>
/// Result of checking a search text. Valid is Success.
/// </summary>
public enum SearchValidationResult
{
	Success,
	EmptyText,
	ContainsInvalidText,
	SearchTooShort,
	SearchTooLong,
	Valid = Success
}
