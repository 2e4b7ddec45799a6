/// <summary>
/// Element IDs of the elemental combo table. LINK (0) stands for no previous element: the
/// first attack of a chain links to any element.
/// </summary>
public enum ElementId
{
	LINK = 0
}
