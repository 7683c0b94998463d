using UnityEngine;

/// <summary>
/// Keeps the finger that moves the ship apart from the fingers that press buttons and bars.
/// </summary>
public static class TouchManager
{
	private static int movementFingerID = -1;
	
	public static void startTouch(int fingerID)
	{
		movementFingerID = fingerID;
	}
	
	public static void endTouch(int fingerID)
	{
		if (movementFingerID == fingerID)
			movementFingerID = -1;
	}
	
	/// <summary>
	/// Whether a finger other than the movement finger touched the area this frame: when it lifted if
	/// onRelease, else when it came down. GUI rects count y from the top, touches from the bottom.
	/// </summary>
	public static bool evaluateTouch(Rect area, bool onRelease)
	{
		TouchPhase wanted = onRelease ? TouchPhase.Ended : TouchPhase.Began;
		
		foreach (Touch t in Input.touches)
		{
			if (t.fingerId != movementFingerID && t.phase == wanted &&
				area.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
				return true;
		}
		
		return false;
	}
}
