/*
 * Runs one play session of a scrolling shooter. Start resets the public statics that other classes
 * share, such as paused, gameover, score, currentSpeed and the stage bounds. Update does no game
 * work while preCaching is true; OnGUI clears that flag and then creates the first enemy waves and
 * the player. After that, each frame advances distance, stage timing, enemy waves and the
 * invulnerability speed ramp. Once the player ship is gone, endGame stores the score for upload
 * and loads scene 0 after three seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Static fields keep their values across scene loads, so each one is set again here. The
	/// inspector arrays and bounds are copied into their static twins so that other code can read
	/// them without a GameManager reference.
	/// </summary>
	private void initVars(){
		GameManager.mobile=(Application.platform==RuntimePlatform.Android) || (Application.platform==RuntimePlatform.IPhonePlayer);
		GameManager.paused=false;
		GameManager.gameover=false;
		GameManager.highScoreNameSet=false;
		GameManager.speedStepUp=false;
		HighScores.scoreUploaded=false;
		HighScores.scoreToUpload=0;
		if(!HighScores.alwaysUpload){
			HighScores.getScores();
		}
		GameManager.score=0;
		GameManager.distance=0f;
		GameManager.baseSpeed=1f;
		GameManager.currentSpeed=1f;
		GameManager._modulesAvailable=modulesAvailable;
		GameManager.StageUpperBounds=stageUpperBounds;
		GameManager.StageLowerBounds=stageLowerBounds;
	}
	
	public static bool paused;
	public static bool mobile;
	public static bool gameover;
	public static bool highScoreNameSet;
	public static bool speedStepUp=false;
	
	public float adTime=1f;
	
	public float waveSpeedIncrement=0.25f;
	public static float baseSpeed=1f;
	public static float currentSpeed=1f;
	public static float highSpeed=1f;
	
	/// <summary>
	/// Applied squared to the background scroll: with the default of 5, the scroll rate is
	/// currentSpeed divided by 25.
	/// </summary>
	public static float speedDivider=5f;
	
	public float invulnerableSpeedMultiplier=4f;
	
	public float speedStepTime=2.5f;
	/// <summary>
	/// Seconds into the current ramp between baseSpeed and highSpeed, clamped to speedStepTime.
	/// </summary>
	private float speedStepTimer=0f;
	
	public static ModuleDef[] _modulesAvailable;
	public ModuleDef[] modulesAvailable;
	public static Vector2 StageUpperBounds;
	public static Vector2 StageLowerBounds;
	public Vector2 stageUpperBounds;
	public Vector2 stageLowerBounds;
	
	public GameObject animatedTextPrefab;
	public GameObject[] EffectPrefabs;
	
	public GameObject[] PremadeStartupObjects;
	
	public ScrollingUVs scrollingBackground;
	
	public Texture2D texGameOver;
	
	public static int score=0;
	public static float distance=0f;
	
	public int[] comicScreensOrder;
	
	#region player
	public GameObject playerPrefab;
	public Transform playerSpawnPoint;
	private Ship PlayerShip;
	private PlayerShipController PSC;
	#endregion
	#region EnemyWaves
	public EnemyWaveTemplate[] metaEnemyWaves;
	public GameObject[] bossPrefabs;
	public Transform[] EnemySpawnPoints;
	
	private EnemyWave cWave;
	private EnemyWave nWave;
	
	private float adTimer;
	
	private float waveDelayTimer;
	private float spawnDelayTimer;
	
	/// <summary>
	/// One-based index of the next enemy in cWave. The wave has spawned everything once this
	/// exceeds cWave.count.
	/// </summary>
	private int currentSpawn;
	
	private bool waveInProgress=false;
	
	#endregion
	#region gui
	public GUISkin inGameSkin;
	
	public StatDisplayBar[] SDBs = new StatDisplayBar[6];
	
	#endregion
	
	#region Screen running vars
	/// <summary>
	/// Both start at 10, so the first active frame fails stageTimer&lt;stageTime and calls
	/// nextStage, which moves stage from 2 to 3.
	/// </summary>
	float stageTime=10f;
	float stageTimer=10f;
	
	/// <summary>
	/// Also caps how many wave templates generateWave may pick from.
	/// </summary>
	private int stage=2;
	
	/// <summary>
	/// Counted down once per active frame, so the player is made invulnerable on the second frame.
	/// </summary>
	private int invCountDown=2;
	
	private Stat playerPower;
	
	private bool preCaching=true;
	private bool preCacheCompleted=true;
	#endregion
	
	public Button btnMenu;
	public Button btnExit;
	public Button btnResume;
	public Button btnRetry;
	public Button btnUpgrades;
	public Button btnHighScores;
	public Button btnStart;
	
	private int menuPhase=0;
	
	/// <summary>
	/// playerPower is the ship's "Points" consumable; handleInvulnerability triggers the boost when
	/// it fills.
	/// </summary>
	private void initPlayer(){
		if(playerPrefab){
			if(playerSpawnPoint){
				GameObject go=(GameObject)GameObject.Instantiate(playerPrefab, playerSpawnPoint.transform.position, playerSpawnPoint.transform.rotation);
				PlayerShip=go.GetComponent<Ship>();
				PSC=go.GetComponent<PlayerShipController>();
				
				if(PlayerShip){
					playerPower=PlayerShip.getConsumable("Points");
				}
				
			}else{
				Debug.Log("Player SpawnPoint not set!");
			}
		}else{
			Debug.Log("Player Prefab not set!");
		}
	}
	
	private void Start () {
		initVars();
		StartCoroutine(cacheObjects());
	}
	
	
	/// <summary>
	/// Waits one frame before marking loading done, which lets OnGUI finish setup.
	/// </summary>
	private IEnumerator cacheObjects(){
		yield return null;
		
		preCacheCompleted=true;
	}
	
	private void Update () {
		
		if(!GameManager.gameover && !preCaching){
			
			
			if(invCountDown>0){
				invCountDown--;
				if(invCountDown<=0 && PSC){
					PSC.toggleInvulnerability(true);
				}
			}
			
			if(scrollingBackground){
				// With currentSpeed 1, the rate is -1/25 = -0.04 in U, so the background scrolls
				// faster as the speed rises.
				scrollingBackground.uvAnimationRate=new Vector2(-GameManager.currentSpeed/(GameManager.speedDivider*GameManager.speedDivider),0f);
			}
			
			// Distance grows by speed per second, e.g. 2 seconds at speed 1.5 adds 3.
			GameManager.distance+=Time.deltaTime*GameManager.currentSpeed;
			
			handleInput();
			
			
			if(stageTimer<stageTime){
				stageTimer+=Time.deltaTime;
			}else{
				nextStage();
			}
			
			handleEnemyWaves();
			
			// A destroyed ship compares false in Unity, so losing the player ends the game.
			if(!PlayerShip){
				endGame();
			}else{
				handleInvulnerability();
			}
		}
		
		handleAdMob();
		
		
	}
	/// <summary>
	/// Starts the boost: a full bar, e.g. 100 of 100, drops to 0 through Stat.add. The ramp then
	/// restarts from zero.
	/// </summary>
	void initiateInvulnerability(){
		if(PSC){
			PSC.toggleInvulnerability(true);
		}
		playerPower.add(-playerPower.maxValue);
		speedStepUp=true;
		speedStepTimer=0;
		if(audio){
			audio.time-=0.25f;
		}
	}
	
	void handleInvulnerability(){
		if(playerPower!=null && playerPower.currentValue>=playerPower.maxValue){
			initiateInvulnerability();
		}
		if(PlayerShip.invulnerable){
			// Runs once when reverting begins: clearing speedStepUp stops the repeat, and
			// resetting the timer gives the ramp back down the full speedStepTime.
			if(PSC.invulnerabilityReverting && GameManager.speedStepUp){
				GameManager.speedStepUp=false;
				speedStepTimer=0f;
				if(audio){
					audio.time-=0.25f;
				}
			}
			float from,to;
			float from_pitch,to_pitch;
			
			if(!PSC.invulnerabilityReverting){
				highSpeed=baseSpeed*invulnerableSpeedMultiplier;
				if(speedStepTimer<speedStepTime){
					speedStepTimer+=Time.deltaTime;
				}
				
				from=GameManager.baseSpeed;
				to=GameManager.highSpeed;
				
				from_pitch=1f;
				to_pitch=1.1f;
			}else{
				
				if(speedStepTimer<speedStepTime){
					speedStepTimer+=Time.deltaTime;
				}
				
				to=GameManager.baseSpeed;
				from=GameManager.highSpeed;
				from_pitch=1.1f;
				to_pitch=1f;
				
			}
			
			if(speedStepTimer>speedStepTime){
				speedStepTimer=speedStepTime;
			}
			
			// Example: baseSpeed 1 and multiplier 4 give highSpeed 4. At 1.25 of 2.5 seconds,
			// speed is 2.5 and pitch is 1.05.
			GameManager.currentSpeed=Mathf.Lerp(from,to,speedStepTimer/speedStepTime);
			if(audio){
					audio.pitch=Mathf.Lerp(from_pitch,to_pitch,speedStepTimer/speedStepTime);
			}
		}else{
			// Outside invulnerability, speed follows baseSpeed directly, including each stage's
			// increment.
			currentSpeed=baseSpeed;
		}
	}
	
	private void handleAdMob(){
		if(GameManager.mobile){
			// Pushes adTimer far negative once adTime elapses on mobile, so the else branch is not
			// reached again for a very long time.
			if(adTimer<adTime){
				adTimer+=Time.deltaTime;
			}else{
				adTimer=-999999f;
			}
		}
	}
	
	private IEnumerator finishGame(){
		
		
		float timeout=3f;
		
		TransitionScreen.nextLevelIndex=1;
		TransitionScreen.transitionScreens=comicScreensOrder;
		TransitionScreen.musicTrack=1;
		
		// Counts scaled time, so a timeScale of 0 would hold the wait.
		while(timeout>0f){
			timeout-=Time.deltaTime;
			yield return null;
		}

		Application.LoadLevel(0);
		
	}
	
	void endGame(){
		gameover=true;
		// Only a score that HighScores accepts, with no name already entered, is queued; MainMenu
		// reads the flag after the scene change.
		if(HighScores.scoreValid(score) && !highScoreNameSet){
			HighScores.scoreToUpload=score;
			MainMenu.doHighScoreUpload=true;
		}
		
		StartCoroutine(finishGame());
		
	}
	
	void handleInput(){
		if(PlayerShip){
			foreach(StatDisplayBar SDB in SDBs){
				if(SDB.evaluate()){
					SDB.enabled=!SDB.enabled;
				}
			}
			
		}
	}
	
	void initEnemyWaves(){
		if(metaEnemyWaves.Length==0){
			Debug.Log("Enemy Pool is Empty!");
		}
		if(EnemySpawnPoints.Length==0){
			Debug.Log("Enemy Spawn Points not Available!");
		}
		cWave=generateWave();
		nWave=generateWave();
		currentSpawn=1;
	}
	
	
	/// <summary>
	/// Count includes t.max because the int Random.Range excludes its upper bound. The spawn delay
	/// shrinks with speed: a factor of 1/1.02 at speed 1 and 0.5 at speed 50. Returns null when
	/// there are no templates or spawn points.
	/// </summary>
	EnemyWave generateWave(int waveID){
		EnemyWave w=null;
		if(metaEnemyWaves.Length>0 && EnemySpawnPoints.Length>0){
			w=new EnemyWave();
			
			EnemyWaveTemplate t=metaEnemyWaves[waveID];
			
			w.count=UnityEngine.Random.Range(t.min,t.max+1);
			w.delayBeforeStart=UnityEngine.Random.Range(t.delayBeforeStart.x,t.delayBeforeStart.y);
			w.delayBetweenSpawns=UnityEngine.Random.Range(t.delayBetweenSpawns.x,t.delayBetweenSpawns.y)*(1f/(1f+GameManager.currentSpeed/50f));
			w.prefab=t.prefab;
			
			w.transform=EnemySpawnPoints[UnityEngine.Random.Range(0,EnemySpawnPoints.Length)];
		}
		return w;
	}
	
	EnemyWave generateWave(){
		int randomRange = stage;
		
		// E.g. stage 3 with 5 templates picks index 0 to 2; stage 9 with 5 templates picks 0 to 4.
		if(stage>metaEnemyWaves.Length){
			randomRange=metaEnemyWaves.Length;
		}
		return generateWave(UnityEngine.Random.Range(0,randomRange));
	}
			
	void nextStage(){
		stage++;
		stageTimer=0f;
		
		// Stage 3 lasts 15 seconds and stage 7 lasts 27; from stage 8 on, each stage lasts 30.
		if(stage<8){
			stageTime=6+(stage)*3;
		}else{
			stageTime=30;
		}
		
		baseSpeed+=waveSpeedIncrement;
		
		if(animatedTextPrefab){
			GameObject G=(GameObject)Instantiate(animatedTextPrefab);
			
			AnimatedText A=(AnimatedText)G.GetComponent(typeof(AnimatedText));
			
			if(A){
				A.txt="Wave "+stage;
			}
			
		}
		
	}
	
	void nextWave(){
		// The pre-built next wave becomes current, and its delayBeforeStart holds spawning back; a
		// fresh wave is queued behind it.
		waveDelayTimer=nWave.delayBeforeStart;
		currentSpawn=1;
		
		cWave=nWave;
		nWave=generateWave();
	}
	
	void spawnEnemy(GameObject prefab, Transform transform){
		spawnDelayTimer=cWave.delayBetweenSpawns;
		
		GameObject go=(GameObject)Instantiate(prefab,transform.position,transform.rotation);
		// Targets are linked both ways so that the player and the enemy can each aim at the other.
		if(PlayerShip){
			PlayerShip.addTarget(go);
			Ship s=go.GetComponent<Ship>();
			if(s){
				s.addTarget(PlayerShip.gameObject);
			}
		}
		
	}
	
	void handleEnemyWaves(){
		
		// Spawning waits for the wave's start delay, then places one enemy each time
		// spawnDelayTimer runs out.
		if(waveInProgress && waveDelayTimer<=0f){
			
			if(spawnDelayTimer>0f){
				spawnDelayTimer-=Time.deltaTime;
			}else{
				if(currentSpawn<=cWave.count){
					spawnEnemy(cWave.prefab,cWave.transform);
					spawnDelayTimer=cWave.delayBetweenSpawns;
					++currentSpawn;
				}
			}
		}
			
		// Recomputed after spawning, so the frame that spawns the last enemy already reports the
		// wave as finished.
		waveInProgress=(currentSpawn<=cWave.count);
		
		if(waveDelayTimer>0f){
			waveDelayTimer-=Time.deltaTime;
		}else if(!waveInProgress){
			nextWave();
		}
		
	}
	
	private int distanceToScore(){
		
		// Example: a distance of 10.3 times 5 is 51.5, which floors to 51.
		return Mathf.FloorToInt(GameManager.distance*GameManager.scoreMultiplier);
	}
	
	public static float scoreMultiplier=5;
	
	private void OnGUI()
	{
		
		
		// The big color comes from the skin font's material, and the small color is GUI.color
		// after the skin is applied.
		Color big=GUI.color;
		
		if(inGameSkin){
			GUI.skin=inGameSkin;
			if(inGameSkin.font){
				big=inGameSkin.font.material.color;
			}
		}
		Color small=GUI.color;
		
		if(preCaching){
			GUI.Label(new Rect(0,Screen.height/2,Screen.width,100f),"Loading");
			
			// preCacheCompleted starts true, so this branch can run on the first GUI pass. After
			// it, Update starts driving the game.
			if(preCacheCompleted){
				if(audio){
					audio.Play();
				}
				
				preCaching=false;
				initEnemyWaves();
				initPlayer();
				
			}
			
			
		}else if(!HighScores.showing){
			
			Vector2 offset=new Vector2(10,10);
			float buttonHeight=Screen.height*0.1f;
			float yOffset=100;
			
			if(PlayerShip){
				int c=0;
				// Consumables map to display bars by position, and any beyond SDBs.Length are
				// skipped. The bar's enabled flag drives the stat, and disable(false) keeps its
				// value.
				foreach(Stat S in PlayerShip.consumables){
					if(c<SDBs.Length){
						SDBs[c].maxValue=S.maxValue;
						SDBs[c].value=S.currentValue;
						
						if(SDBs[c].enabled){
							S.enable();
						}else{
							S.disable(false);
						}
						
						SDBs[c].draw();
					}
					c++;
				}
				
			}
			
			
			///score
			
			GUI.color=big;
			// The format zero-pads to six digits, so 42 shows as 000042.
			GUI.Label(new Rect(0,offset.y-12f,Screen.width,yOffset), score.ToString("#000000"));
			GUI.color=small;
			
			if(paused || gameover){
				
				if(gameover){
					if(texGameOver){
						GUI.DrawTexture(new Rect(Screen.width/2-texGameOver.width/2,Screen.height/2-texGameOver.height/2,texGameOver.width,texGameOver.height),texGameOver);
					}
				}else{
					// A timeScale of 0 makes Time.deltaTime zero, which freezes every timer in
					// Update while the menu shows.
					Time.timeScale=0f;
					GUI.color=big;
					GUI.Label(new Rect(0,Screen.height-buttonHeight*2,Screen.width,100f),"PAUSED");
					GUI.color=small;
					switch(menuPhase){
						case 0:
							if(btnResume.Draw()){
								paused=false;
							}					
							
							if(!HighScores.namePrompt){
								
								if(btnExit.Draw()){
									Application.Quit();
								}
							
								if(btnRetry.Draw()){
									Application.LoadLevel(2);
								}
							
								if(btnHighScores.Draw()){
									HighScores.showing=!HighScores.showing;
								}
								
							}
							
						break;
						
					}
				}
				
			}else{
				
				// Restores normal time each pass, which undoes the pause once Resume clears
				// paused.
				Time.timeScale=1f;
				GUI.color=big;
				if(btnMenu.Draw() || Input.GetKeyUp(KeyCode.Escape)){
					paused=true;
				}
				
				
			}
			
		}
	}
}
