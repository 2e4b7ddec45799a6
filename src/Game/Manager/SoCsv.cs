using UnityEngine;

/// <summary>
/// One master table packed in the csv asset bundle: the table's file name (e.g. "m_quest") and
/// the bytes of its CSV text.
/// </summary>
public class SoCsv : Object
{
	public string fileName;
	public byte[] content;
}
