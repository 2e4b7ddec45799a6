/// <summary>
/// Contract that exposes three bone-update events of type UpdateBonesDelegate and a LateUpdate
/// method for implementers.
/// </summary>
public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;

	event UpdateBonesDelegate UpdateWorld;

	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();
}
