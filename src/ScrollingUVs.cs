using UnityEngine;

/// <summary>
/// Scrolls its material's texture by uvAnimationRate per second.
/// </summary>
public class ScrollingUVs : MonoBehaviour
{
	public Vector2 uvAnimationRate = new Vector2(1, 0);
	
	private Vector2 uvOffset;
	
	void LateUpdate()
	{
		uvOffset += uvAnimationRate * Time.deltaTime;
		
		if (renderer)
			renderer.material.mainTextureOffset = uvOffset;
	}
}
