/*
 * Makes a prop drift randomly around its start point and spawn random effect prefabs near it. Each
 * hop lerps for about one second to a new point inside loMoveRange to hiMoveRange on X and Z.
 * Effects appear after a random cooldown drawn from effectCoolDown, scattered within
 * effectSpawnRange.
 */
using UnityEngine;

public class PlayerProp : MonoBehaviour 
{
	public Vector2 loMoveRange = new Vector2(-.25f, -.20f);
	public Vector2 hiMoveRange = new Vector2(.25f, .20f);
	
	/// <summary>
	/// Both Vector2 fields hold a min and a max: seconds for the cooldown, and units of offset for
	/// the spawn range.
	/// </summary>
	public Vector2 effectCoolDown = new Vector2(.5f, 1);
	public Vector2 effectSpawnRange = new Vector2(-.5f, .5f);
	public GameObject[] effectsToSpawnRandomly;
	
	
	private float lerpTimer;
	private float currentEffectCD;
	private float effectTimer;
	
	
	private Transform trans;
	
	private Vector3 startPos;
	private Vector3 prevPos;
	private Vector3 nextPos;
	
	
	
	// Use this for initialization
	void Start () 
	{
		trans = transform;
		
		startPos = trans.position;
		prevPos = startPos;
		setNextPos();
		
		spawnEffect();
		resetEffectTimer();
	}
	
	// Update is called once per frame
	void Update () 
	{
		handleTwitching();
		handleEffectSpawns();
	}
	
	void handleEffectSpawns()
	{
		if (effectTimer < currentEffectCD)
			effectTimer += Time.deltaTime;
		else
		{
			spawnEffect();
			resetEffectTimer();
		}
	}
	
	void handleTwitching()
	{
		if (lerpTimer < 1)
		{
			lerpTimer += Time.deltaTime;
			// lerpTimer counts seconds, so a hop lasts about one second; the else branch then
			// snaps exactly onto nextPos.
			trans.position = Vector3.Lerp(prevPos, nextPos, lerpTimer / 1);
		}
		else
		{
			trans.position = nextPos;
			prevPos = nextPos;
			setNextPos();
			
			resetLerpTimer();
		}
	}
	
	void setNextPos()
	{
		// Y is forced to 0 whatever the start height; the offsets are always measured from
		// startPos, so the drift never accumulates.
		nextPos = new Vector3(startPos.x + Random.Range(loMoveRange.x, hiMoveRange.x), 
								0, 
								startPos.z + Random.Range(loMoveRange.y, hiMoveRange.y));
	}
	
	void spawnEffect()
	{
		// An empty array only logs, and it does so again after every cooldown.
		if (effectsToSpawnRandomly.Length > 0)
		{
			Instantiate(
				effectsToSpawnRandomly[Random.Range(0, effectsToSpawnRandomly.Length)], 
				new Vector3(trans.position.x + Random.Range(effectSpawnRange.x, effectSpawnRange.y), 
							.1f, 
							trans.position.z + Random.Range(effectSpawnRange.x, effectSpawnRange.y)),
				trans.rotation);
		}
		else
		{
			Debug.Log("No effects set to spawn");
		}
	}
	
	void resetLerpTimer()
	{
		lerpTimer = 0;
	}
	
	void resetEffectTimer()
	{
		currentEffectCD = Random.Range(effectCoolDown.x, effectCoolDown.y);
		effectTimer = 0;
	}
}
