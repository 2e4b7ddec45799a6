/*
 * Holds fixed local positions for the battle formation: six friend slots indexed by party
 * position, enemy slots chosen by count, and shared movement distances that the battle animation
 * adds to after each section run. The nearest and farthest positions are found by scanning the z
 * of every friend and enemy slot. They are cached in static fields, with Vector3.zero meaning not
 * yet computed. All state is static, so it lasts for the life of the process.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattlePosition
{
	/// <summary>
	/// Local x distance that friends and the camera advance per section. It is a mutable static,
	/// not a constant, and BattleProcessAnimation reads it for every move.
	/// </summary>
	public static int MOVE_DISTANCE = 3400;
	public static int MAP_MOVE_DISTANCE = 3066;
	/// <summary>
	/// Running sum, grown by MOVE_DISTANCE once per section run in
	/// BattleProcessAnimation.ResetCameraOrthographicSize.
	/// </summary>
	public static int TOTAL_MOVE_DISTANCE;
	/// <summary>
	/// Set to MOVE_DISTANCE at the end of each section run.
	/// </summary>
	public static int CURRENT_USED_MAP_MOVE_DISTANCE;

	private static int BOSSPOSITION = 4;

	/// <summary>
	/// Indexed by a player's partyPosition (0 to 5). The player in slot 0 becomes battle leader,
	/// and GetCenterFrontFriendPosition returns this slot. Every friend slot has negative x and
	/// every enemy slot has positive x.
	/// </summary>
	public static Vector3[] friendsPositionArray = new Vector3[6] {
				new Vector3 (-136f, 260f, 11000f),
				new Vector3 (-199f, 358f, 13000f),
				new Vector3 (-177f, 158f, 7000f),
				new Vector3 (-319f, 388f, 15000f),
				new Vector3 (-319f, 128f, 5000f),
				new Vector3 (-256f, 260f, 9000f)
		};

	public static Vector3[] enemiesPositionArray = new Vector3[4] {
				new Vector3 (120f, 328f, 14000f),
				new Vector3 (120f, 128f, 10000f),
				new Vector3 (290f, 328f, 12000f),
				new Vector3 (290f, 128f, 8000f)
		};

	/// <summary>
	/// Vector3.zero marks an empty cache, so a real result equal to zero would be recomputed on
	/// every call.
	/// </summary>
	private static Vector3 nearestPosition = Vector3.zero;

	private static Vector3 farthestPosition = Vector3.zero;

	/// <summary>
	/// The list capacity is num. Any num outside 1 to 6 matches no case and returns an empty list,
	/// and a negative num makes the List constructor throw.
	/// </summary>
	public static List<Vector3> GetMonstersPositionList (int num)
	{
		List<Vector3> positionList = new List<Vector3> (num);

		switch (num) {
		case 1:
			positionList.Add (enemiesPositionArray [4]);
			break;
		case 2:
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		case 3:
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [4]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		case 4:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [2]);
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		case 5:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [1]);
			positionList.Add (enemiesPositionArray [2]);
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		case 6:
			for (int i = 0; i < num; i++) {
				positionList.Add (enemiesPositionArray [i]);
			}
			break;
		}
		return positionList;
	}

	/// <summary>
	/// Follows the same count-to-slot pattern for counts 1 to 5; any other count returns an empty
	/// list.
	/// </summary>
	public static List<Vector3> GetMonstersAndBossPositionList (int num)
	{
		List<Vector3> positionList = new List<Vector3> (num);

		switch (num) {
		case 1:
			positionList.Add (enemiesPositionArray [1]);
			break;
		case 2:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [2]);
			break;
		case 3:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [1]);
			positionList.Add (enemiesPositionArray [2]);
			break;
		case 4:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [2]);
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		case 5:
			positionList.Add (enemiesPositionArray [0]);
			positionList.Add (enemiesPositionArray [1]);
			positionList.Add (enemiesPositionArray [2]);
			positionList.Add (enemiesPositionArray [3]);
			positionList.Add (enemiesPositionArray [5]);
			break;
		}
		return positionList;
	}

	public static Vector3 GetBossPosition ()
	{
		return enemiesPositionArray [BOSSPOSITION];
	}

	public static Vector3 GetNearestPosition ()
	{
		// Computed on the first call only; later calls return the cached value.
		if (nearestPosition == Vector3.zero) {
			List<Vector3> positionList = new List<Vector3> (friendsPositionArray);

			List<Vector3> enemiesPositionList = new List<Vector3> (enemiesPositionArray);

			// Friends come first, then enemies, so the scan order is friend slots 0-5 and then
			// enemy slots 0-3.
			positionList.AddRange (enemiesPositionList);
			nearestPosition = positionList [0];
			foreach (Vector3 item in positionList) {
				// Using <= lets a later slot win a z tie. With the current tables the minimum z is
				// 5000, which gives friend slot 4 (-319, 128, 5000).
				if (item.z <= nearestPosition.z) {
					nearestPosition = item;
				}
			}
		}
		return nearestPosition;
	}

	public static Vector3 GetFarthestPosition ()
	{
		if (farthestPosition == Vector3.zero) {
			List<Vector3> positionList = new List<Vector3> (friendsPositionArray);

			List<Vector3> enemiesPositionList = new List<Vector3> (enemiesPositionArray);

			positionList.AddRange (enemiesPositionList);
			farthestPosition = positionList [0];
			foreach (Vector3 item in positionList) {
				// Mirrors the nearest scan. The maximum z is 15000, which gives friend slot 3
				// (-319, 388, 15000).
				if (item.z >= farthestPosition.z) {
					farthestPosition = item;
				}
			}
		}
		return farthestPosition;
	}

	public static Vector3 GetCenterFrontFriendPosition ()
	{
		return friendsPositionArray [0];
	}
}
