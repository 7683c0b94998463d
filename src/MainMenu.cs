/*
 * Draws the main menu with immediate-mode GUI: a background, plus buttons that work only while no
 * high-score list, name prompt or credits panel is open. A pending high-score flag becomes a name
 * prompt on the next GUI pass. Start stores the comic screen order, next level 2 and music track 0
 * in TransitionScreen's static fields, then loads scene 0.
 */
using UnityEngine;

/// <summary>
/// Main menu.
/// </summary>
public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// Static, so a value set in another scene is still there when this menu draws.
	/// </summary>
	public static bool doHighScoreUpload = false;
	public GUISkin defaultSkin;
	
	public Button btnStart;
	public Button btnExit;
	public Button btnCredits;
	public Button btnHighScoers;
	public Button btnCloseCredits;
	public Credits creditsScreen;
	public Texture2D background;
	
	public int[] comicScreensOrder;
	float adTimer = 0;
	public float adTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		handleAdMob();
	}
	
	void handleAdMob()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On mobile the timer counts up to adTime once, then is parked far below zero so it
			// stops reaching adTime in practice.
			if (adTimer < adTime)
				adTimer += Time.deltaTime;
			else
				adTimer = -999999;
		}
	}
	
	void showCredits()
	{
		if (creditsScreen)
			creditsScreen.showing = true;
	}
	
	void hideCredits()
	{
		if (creditsScreen)
			creditsScreen.showing = false;
	}	
	/// <summary>
	/// Draws the gui.
	/// </summary>
	void OnGUI()
	{
		if (defaultSkin)
			GUI.skin = defaultSkin;
		
		//if no credits are showing, draw background
		if ((!creditsScreen || !creditsScreen.showing) && background)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		
		if (doHighScoreUpload)
		{
			HighScores.namePrompt = true;
			doHighScoreUpload = false;
		}
		
		// Every menu button is blocked while any overlay is open, which stops clicks passing
		// through to the menu.
		bool enabled = !HighScores.showing && !HighScores.namePrompt;
		
		if (creditsScreen)
			enabled = enabled && !creditsScreen.showing;
		
		if (enabled)
		{
			if (btnCredits.Draw())
				showCredits();
			
			if (btnExit.Draw())
				Application.Quit();
			
			if (btnHighScoers.Draw())
				HighScores.showing = !HighScores.showing;
				
			if (btnStart.Draw())
			{
				TransitionScreen.nextLevelIndex = 2;
				TransitionScreen.transitionScreens = comicScreensOrder;
				TransitionScreen.musicTrack = 0;
				Application.LoadLevel(0);
			}
		}
		
		if (creditsScreen)
		{		
			// The close button is drawn whenever credits are showing, even when the other buttons
			// are blocked.
			if (creditsScreen.showing && btnCloseCredits.Draw())
				hideCredits();
		}
	}
}
