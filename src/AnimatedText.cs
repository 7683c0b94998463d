using UnityEngine;

/// <summary>
/// Shows txt across the screen, fading out over its lifetime, then destroys itself.
/// </summary>
public class AnimatedText : MonoBehaviour
{
	public string txt = string.Empty;
	public float lifetime = 2;
	
	private float timer = 0;
	
	void Update()
	{
		timer += Time.deltaTime;
		
		if (timer >= lifetime)
			Destroy(gameObject);
	}
	
	void OnGUI()
	{
		Color current = GUI.color;
		GUI.color = new Color(current.r, current.g, current.b, 1 - timer / lifetime);
		GUI.Label(new Rect(0, Screen.height / 3, Screen.width, 50), txt);
		GUI.color = current;
	}
}
