/*
 * Feeds player input into the Ship each frame and runs a timed invulnerability state. Desktop uses
 * the Horizontal and Vertical axes; mobile uses the TouchTracker direction or accelerometer tilt
 * clamped to -1..1. toggleInvulnerability(true) starts a countdown with a start sound and
 * animation. At 20% of the time left, the end animation and sound play once, and at zero the ship
 * becomes vulnerable again.
 */
using UnityEngine;

public class PlayerShipController : BaseShipController 
{
	public enum InputModes
	{
		Touch,
		Accelerometer
	}
	
	public AudioSource sndInvulnerabilityStart;
	public AudioSource sndInvulnerabilityEnd;
	
	public InputModes inputMode = InputModes.Accelerometer;
	public Vector2 androidDeadZone = new Vector2(.075f, .075f);
	public Vector2 androidOffset = new Vector2(.5f, 0);
	
	public float invulnerabilityTime = 10;
	public GameObject touchInputPrefab;
	
	TouchInput TI;
	
	TouchTracker TT;
	
	PackedSprite PS;
	public int InvulnerabilityStartAnim;
	public int InvulnerabilityEndAnim;
	[HideInInspector] public bool invulnerabilityReverting = false;
	
	private float invulnerabilityTimer = 0.0f;
	
	void Awake()
	{
		PS = GetComponent<PackedSprite>();
		TT = GetComponent<TouchTracker>();
		
		// A touch input object is spawned only on mobile and only when a prefab is assigned.
		if (GameManager.mobile &&
			touchInputPrefab)
		{
			GameObject test = (GameObject)Instantiate(touchInputPrefab);
			TI = test.GetComponent<TouchInput>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetButtonUp("Pause"))
			GameManager.paused = !GameManager.paused;
		
		if (ship)
		{
			ship.moveMe(grabInput(), Time.deltaTime);
			ship.ActivateModules();
			
			if (ship.invulnerable)
			{
				if (invulnerabilityTimer > 0)
				{
					invulnerabilityTimer -= Time.deltaTime;
					
					// With invulnerabilityTime 10, the warning fires once the timer drops below 2;
					// invulnerabilityReverting keeps it from repeating.
					if (!invulnerabilityReverting && invulnerabilityTimer < invulnerabilityTime * 0.2f)
					{
						invulnerabilityReverting = true;
						PS.PlayAnim(InvulnerabilityEndAnim);
						
						if (sndInvulnerabilityEnd)
							sndInvulnerabilityEnd.Play();
					}
				}
				else
					toggleInvulnerability(false);
			}
		}
	}
	
	Vector2 grabInput()
	{
		Vector2 test = new Vector2(0, 0);
		if (GameManager.mobile)
		{				
			switch (inputMode)
			{
				case InputModes.Touch:
					test = TT.moveDir;
					break;
				
				case InputModes.Accelerometer:
					// Device X tilt drives forward/back and inverted device Y tilt drives
					// sideways. androidOffset.x shifts the neutral point, and doubling means half
					// a unit of tilt gives full speed.
					test.y = (Input.acceleration.x + androidOffset.x) * 2;
					test.x = (Input.acceleration.y) * 2 * -1;
					
					if (test.y > 1)
						test.y = 1;
					else if (test.y < -1)
						test.y = -1;
					
					if (test.x > 1)
						test.x = 1;
					else if (test.x < -1)
						test.x = -1;
		
					break;
			}
		}
		else
		{
			test.x = Input.GetAxis("Horizontal");
			test.y = Input.GetAxis("Vertical");
		}
		
		return test;
	}
	
	/// <summary>
	/// Does nothing without a ship. Turning it off clears invulnerabilityReverting so the next
	/// activation can warn again.
	/// </summary>
	public void toggleInvulnerability(bool ON)
	{
		if (ship)
		{
			ship.invulnerable = ON;
			
			if (ON)
			{
				invulnerabilityTimer = invulnerabilityTime;
				
				if (sndInvulnerabilityStart)
					sndInvulnerabilityStart.Play();
				
				PS.PlayAnim(InvulnerabilityStartAnim);
			}
			else
				invulnerabilityReverting = false;
		}
	}
}
