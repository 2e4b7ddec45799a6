/// <summary>
/// Plain holder for the Spine resource names and attack distance type chosen by SpineResource.
/// </summary>
public class SpineResourceName
{
	public string motionResourceName;

	public string avatarResourceName;

	public string weaponAvatarResourceName;

	public int attackDistanceType;

	public bool isHero;
}
