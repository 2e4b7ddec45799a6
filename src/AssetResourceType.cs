/// <summary>
/// Which asset of a bundle an image is taken from; the name is the asset's name.
/// </summary>
public enum AssetResourceType
{
	mainAsset,
	large,
	medium,
	thum,
	order
}
