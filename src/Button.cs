using UnityEngine;
using System;

/// <summary>
/// A GUI button placed as an AlignableArea.
/// </summary>
[Serializable]
public class Button : AlignableArea
{
	public string text = string.Empty;
	public Texture2D image;
	
	/// <summary>
	/// Draws the button.
	/// </summary>
	/// <returns>true when clicked, or touched by a finger other than the one moving the ship.</returns>
	public bool Draw()
	{
		doAlign();
		
		if (image)
			GUI.DrawTexture(bounds, image);
		
		return GUI.Button(bounds, text) || TouchManager.evaluateTouch(bounds, false);
	}
}
