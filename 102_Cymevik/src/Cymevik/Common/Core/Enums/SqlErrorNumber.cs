/*
 * Names three numeric database error codes, for comparison against the number carried by a caught
 * error.
 */
namespace CymeVik.Common.Core.Enums;

public enum SqlErrorNumber
{
	DuplicateKey = 2627,
	ForeignKeyViolation = 547,
	NullInNotNullField = 515
}
