using UnityEngine;

/// <summary>
/// The screen between levels (level 0): shows the listed pictures in turn with a music track, then loads
/// the next level. Others set the statics before they load it.
/// </summary>
public class TransitionScreen : MonoBehaviour
{
	public static int nextLevelIndex = 1;
	/// <summary>
	/// Indices into screens, shown in this order.
	/// </summary>
	public static int[] transitionScreens = { 0 };
	/// <summary>
	/// Index into musicTracks.
	/// </summary>
	public static int musicTrack = 0;
	
	public Texture2D[] screens;
	public AudioClip[] musicTracks;
	public float screenTime = 2;
	
	private int current = 0;
	private float timer = 0;
	
	void Start()
	{
		if (audio && musicTrack < musicTracks.Length)
		{
			audio.clip = musicTracks[musicTrack];
			audio.Play();
		}
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		
		if (timer >= screenTime)
		{
			timer = 0;
			current++;
		}
		
		if (current >= transitionScreens.Length)
			Application.LoadLevel(nextLevelIndex);
	}
	
	void OnGUI()
	{
		if (current < transitionScreens.Length)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), screens[transitionScreens[current]]);
	}
}
