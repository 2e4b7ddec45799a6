/// <summary>
/// Callback signature for the three ISkeletonAnimation events; each handler receives a
/// SkeletonRenderer argument.
/// </summary>
public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
