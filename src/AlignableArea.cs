using UnityEngine;
using System;

/// <summary>
/// A screen area placed by its alignment, then moved by offset; size is in pixels.
/// </summary>
[Serializable]
public class AlignableArea
{
	public enum Alignment
	{
		TopLeft, Top, TopRight,
		Left, Center, Right,
		BottomLeft, Bottom, BottomRight
	}
	
	public Alignment alignment = Alignment.TopLeft;
	public Vector2 offset;
	public Vector2 size = new Vector2(160, 40);
	
	[HideInInspector] public Rect bounds;
	
	/// <summary>
	/// Places bounds on the screen: the column and row of the alignment split the free space in halves.
	/// </summary>
	public void doAlign()
	{
		int column = (int)alignment % 3;
		int row = (int)alignment / 3;
		
		bounds = new Rect((Screen.width - size.x) * column / 2f + offset.x,
						  (Screen.height - size.y) * row / 2f + offset.y,
						  size.x, size.y);
	}
}
