/*
 * Flag values combine bitwise, so All equals UnquotedOnly | QuotedOnly, which is 3.
 */
namespace Csv
{
	[System.Flags]
	public enum ValueTrimmingOptions
	{
		None = 0,
		UnquotedOnly = 1,
		QuotedOnly = 2,
		All = 3
	}
}
