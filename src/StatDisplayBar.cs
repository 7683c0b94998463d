using UnityEngine;
using System;

/// <summary>
/// Serializable so bar layouts can be edited as fields of a component in the inspector.
/// </summary>
[Serializable]
public class StatDisplayBar : AlignableArea
{
	public enum DrawModes
	{
		Fade,
		Horizontal,
		Vertical		
	}
	
	public Texture2D backgroud;
	public Texture2D foregroud;
	public Texture2D filler;
	
	public Texture2D icon;
	public AlignableArea iconPlacement;
	
	public bool acceptInput;
	
	public AudioSource toggleSoundOn;
	public AudioSource toggleSoundOff;
	
	public DrawModes drawMode = DrawModes.Horizontal;
	
	public float maxValue = 100.0f;
	public float value = 100.0f;
	
	public float alpha = 1.0f;
	
	public string keyBinding = string.Empty;
	
	private bool _interacted = false;
	private bool _enabled = true;
	
	/// <summary>
	/// Determines whether the instance has been interacted.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is interacted; otherwise, <c>false</c>.
	/// </value>
	public bool interacted
	{
		get { return _interacted; }
		set { _interacted = value; }
	}
	
	public bool enabled
	{
		get { return _enabled; }
		set 
		{
			_enabled = value;
			if (_enabled && toggleSoundOn)
				toggleSoundOn.Play();
				
			if (!_enabled && toggleSoundOff)
				toggleSoundOff.Play();
		}
	}
	
	/// <summary>
	/// Evaluate touch or key binding if acceptInput is true
	/// </summary>
	public bool evaluate()
	{
		if (acceptInput)
		{		
			if (GameManager.mobile)
				interacted = TouchManager.evaluateTouch(bounds, true);	
			else
				interacted = Input.GetButtonUp(keyBinding);
		}
		else
			interacted = false;
		
		return interacted;
	}
	
	/// <summary>
	/// Draw this instance.
	/// </summary>
	public void draw()
	{
		Color current = GUI.color;
		Color defaultCol = Color.white;
		if (!enabled)
			defaultCol.a *= 0.25f;
		GUI.color = defaultCol;
		
		doAlign();
		iconPlacement.doAlign();
		
		// The bar parts are drawn with the given alpha, dimmed as above when disabled.
		GUI.color = new Color(1, 1, 1, alpha * defaultCol.a);
		
		if (backgroud)
			GUI.DrawTexture(bounds, backgroud);
		
		switch (drawMode)
		{
			// The filler opacity follows the fill ratio. For example, value 25 of maxValue 100
			// draws it at alpha 0.25.
			case DrawModes.Fade:
				GUI.color = new Color(1, 1, 1, value / maxValue);
				if (filler)
					GUI.DrawTexture(bounds, filler);

				GUI.color = defaultCol;
				break;
			
			// The filler is cut from the left edge. For example, value 50 of 100 fills half the
			// width. A maxValue of zero gives no usable width.
			case DrawModes.Horizontal:
				if (filler)
					GUI.DrawTexture(new Rect(bounds.x, bounds.y, bounds.width * (value / maxValue), bounds.height), filler);
				
				break;
			
			// The filler grows down from the top edge by the same ratio as the horizontal mode.
			case DrawModes.Vertical:
				if (filler)
					GUI.DrawTexture(new Rect(bounds.x, bounds.y, bounds.width, bounds.height * (value / maxValue)), filler);
				
				break;
			
			default:
				break;
		}
		
		if (foregroud)
			GUI.DrawTexture(bounds, foregroud);
		
		// The caller's GUI color is restored before the icon, so the icon ignores the bar alpha.
		GUI.color = current;
		
		if (icon)
			GUI.DrawTexture(iconPlacement.bounds, icon);
	}	
}
