// Stand-in for the sprite-animation package's PackedSprite: it keeps which animation plays; no sprites are drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	/// <summary>The animation playing, -1 before any.</summary>
	public int currentAnim = -1;

	public void PlayAnim(int index)
	{
		currentAnim = index;
	}
}
