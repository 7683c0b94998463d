using UnityEngine;

/// <summary>
/// The credits, drawn while showing; the main menu opens and closes them.
/// </summary>
public class Credits : MonoBehaviour
{
	public bool showing = false;
	public string[] lines;
	
	void OnGUI()
	{
		if (showing)
		{
			for (int i = 0; i < lines.Length; i++)
				GUI.Label(new Rect(0, 60 + i * 30, Screen.width, 30), lines[i]);
		}
	}
}
