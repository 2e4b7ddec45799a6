/*
 * RaiseEvent is 0 and therefore the default; ThrowException is 2.
 */
namespace Csv
{
	public enum ParseErrorAction
	{
		RaiseEvent,
		AdvanceToNextLine,
		ThrowException
	}
}
