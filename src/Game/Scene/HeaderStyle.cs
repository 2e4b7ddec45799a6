/*
 * Header layout passed to SceneController.SetHeaderStyle; the party editor sets NormalStyle.
 */
namespace Game.Scene
{
	public enum HeaderStyle
	{
		NormalStyle,
		ArcStyle,
		OnlyReturnStyle,
		QuestChapterStyle
	}
}
