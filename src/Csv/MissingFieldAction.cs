/*
 * ParseError is 0, so an unset value of this type is ParseError.
 */
namespace Csv
{
	public enum MissingFieldAction
	{
		ParseError,
		ReplaceByEmpty,
		ReplaceByNull
	}
}
