/// <summary>
/// Direction of a screen shake. The value is the quake_id of the sword skill master data:
/// 0 is none, then the eight directions clockwise from up.
/// </summary>
public enum EasyQuakeType
{
	NONE = 0,
	UP = 1,
	UP_RIGHT = 2,
	RIGHT = 3,
	DOWN_RIGHT = 4,
	DOWN = 5,
	DOWN_LEFT = 6,
	LEFT = 7,
	UP_LEFT = 8
}
