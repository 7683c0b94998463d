/*
 * These tests drive the game through text commands given to Program.Run, such as "frames N",
 * "click", "axis", "key", "button", "touch", "tilt", "mouse" and "type", then inspect what the
 * last frame drew, the live objects in EngineHost.objects and the game's statics. Each test begins
 * with Launch, which resets shared statics and reseeds Random so a run repeats, and most go on
 * through Play into level 2. Helpers look objects up afresh on each call, so they follow a
 * relaunch rather than holding a stale reference.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the brief, driven through the example's levels and commands as a user drives them.</summary>
public class JobTests
{
	/// <summary>Starts the program afresh, as a new process would, with the game's statics at their launch values.</summary>
	static void Launch(bool android = false, bool touch = false)
	{
		// GetTempFileName makes a new empty file on each launch, so scores saved by one test never
		// show up in another.
		HighScores.scoresFile = Path.GetTempFileName();
		HighScores.showing = HighScores.namePrompt = MainMenu.doHighScoreUpload = false;
		TransitionScreen.nextLevelIndex = 1;
		TransitionScreen.transitionScreens = new[] { 0 };
		TransitionScreen.musicTrack = 0;
		// A fixed seed makes wave spawns and other random choices repeat, which lets tests assert
		// on exact frame counts.
		UnityEngine.Random.seed = 3;
		// The two flags are passed on unchanged; Job07 uses them for the mobile and touch runs.
		Program.Start(android, touch);
	}

	/// <summary>
	/// Each command must return an empty reply, so any output from a command fails the test at that
	/// step.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Equal("", Program.Run(command));
	}

	/// <summary>
	/// Compares the exact text of every element recorded in the last frame, for labels, buttons and
	/// fields alike; for a texture the text is its name.
	/// </summary>
	static bool Drawn(string text) { return GUI.lastFrame.Exists(d => d.text == text); }

	/// <summary>
	/// Returns the first live object with that name; copies made by Instantiate carry a "(Clone)"
	/// suffix.
	/// </summary>
	static GameObject Find(string name) { return EngineHost.objects.Find(o => o.name == name); }

	/// <summary>
	/// Looked up on every use, so after Play runs again it names the new player.
	/// </summary>
	static Ship Player { get { return Find("Player(Clone)").GetComponent<Ship>(); } }

	static GameManager Manager { get { return Find("Game manager").GetComponent<GameManager>(); } }

	static GameObject Spawn(GameObject prefab, Vector3 position) { return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity); }

	static void Play(bool android = false, bool touch = false)
	{
		Launch(android, touch);
		// Takes 110 frames to reach the menu, then 210 frames after Start to pass the comics and
		// loading into level 2.
		Do("frames 110", "click Start", "frames 210");
		Assert.Equal(2, EngineHost.loadedLevel);
	}

	[Fact]
	public void Job01LaunchShowsTheTransitionWithMusicThenTheMenu()
	{
		Launch();
		Do("frames 1");
		Assert.True(Drawn("splash"));
		Assert.Contains("playing intro theme", Program.Show());
		Do("frames 110");
		Assert.True(Drawn("Start"));
		// With no credits screen set, the menu must still draw its Start button on the next frame.
		Find("Main menu").GetComponent<MainMenu>().creditsScreen = null;
		Do("frames 1");
		Assert.True(Drawn("Start"));
	}

	[Fact]
	public void Job02MenuStartGoesThroughTheComicsToLoadingThenPlay()
	{
		Launch();
		Do("frames 110", "click Start", "frames 1");
		Assert.True(Drawn("comic 1"));
		Do("frames 101");
		Assert.True(Drawn("comic 2"));
		// Steps one frame at a time because the number of frames the comics take is not fixed
		// here.
		while (EngineHost.loadedLevel != 2)
			Do("frames 1");
		Do("frames 1");
		Assert.True(Drawn("Loading"));
		Do("frames 5");
		// The player ship starts at the centre, three units toward the bottom of the stage.
		Assert.Equal(new Vector3(0, 0, -3), Player.transform.position);
		Assert.Contains("playing game theme", Program.Show());
		Assert.Equal(0, EngineHost.errors);
	}

	[Fact]
	public void Job03CreditsOpenAndClose()
	{
		Launch();
		Do("frames 110", "click Credits", "frames 1");
		Assert.True(Drawn("CREDITS"));
		Assert.False(Drawn("Start"));
		Do("click Close", "frames 1");
		Assert.False(Drawn("CREDITS"));
		Assert.True(Drawn("Start"));
	}

	[Fact]
	public void Job04HighScoreTableFromTheMenuAndThePauseMenu()
	{
		Launch();
		Do("frames 110", "click High Scores");
		Assert.True(Drawn("HIGH SCORES"));
		Do("click Close", "frames 1");
		Assert.True(Drawn("Start"));
		// Play relaunches, so the same test can check the table from the pause menu too.
		Play();
		Do("key Escape", "frames 1", "click High Scores");
		Assert.True(Drawn("HIGH SCORES"));
		Do("click Close", "frames 1");
		Assert.True(Drawn("PAUSED"));
	}

	[Fact]
	public void Job05ExitFromTheMenuAndThePauseMenu()
	{
		Launch();
		Do("frames 110", "click Exit");
		Assert.True(EngineHost.quit);
		Play();
		Do("key Escape", "frames 1", "click Exit");
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void Job06AxesMoveTheShipWithinTheStage()
	{
		Play();
		Do("axis Horizontal 1", "axis Vertical -0.5", "frames 10");
		// After ten frames of full right and half down input, the ship has moved right and toward
		// the bottom.
		Assert.True(Player.transform.position.x > 0.5f && Player.transform.position.z < -3.2f);
		Do("frames 300");
		// Three hundred more frames push the ship into the stage's corner, where it stops at x 7
		// and z -5.
		Assert.Equal(new Vector3(7, 0, -5), Player.transform.position);
	}

	[Fact]
	public void Job07MobileTiltTouchAndTouchUI()
	{
		Play(true);
		Assert.NotNull(Find("Touch UI(Clone)"));
		float z = Player.transform.position.z;
		Do("tilt -0.5 1", "frames 20");
		Assert.True(Player.transform.position.x < -1f);
		Assert.Equal(z, Player.transform.position.z, 3);

		Play(true, true);
		Do("touch 1 Began 400 150", "touch 1 Moved 500 150", "frames 20", "touch 1 Ended 500 150");
		float x = Player.transform.position.x;
		Assert.True(x > 1f);
		Do("touch 2 Ended 90 440", "frames 1");
		Assert.False(Player.getConsumable("Power").enabled);
		Do("touch 2 Began 700 570", "frames 1");
		Assert.True(Drawn("PAUSED"));
		Assert.Equal(x, Player.transform.position.x);
	}

	[Fact]
	public void Job08MouseAimTurnsTheMountAndTheShots()
	{
		Play();
		Do("mouse 600 500", "frames 30");
		Transform mount = Player.GetComponentsInChildren(typeof(ModuleMount))[0].transform;
		Assert.Equal(0.5f, mount.forward.x, 2);
		Assert.Contains(EngineHost.objects, o => o.name == "Bolt(Clone)" && o.transform.position.x > 1f && o.transform.position.z > -1f);
	}

	[Fact]
	public void Job09StagesRaiseSpeedShowTheWaveAndScroll()
	{
		Play();
		Assert.True(Drawn("Wave 3"));
		Assert.Equal(1.25f, GameManager.baseSpeed);
		// The background's scroll rate follows the current speed, one twenty-fifth of it toward
		// negative x.
		Assert.Equal(-GameManager.currentSpeed / 25f, Manager.scrollingBackground.uvAnimationRate.x, 2);
		Do("frames 760");
		Assert.True(Drawn("Wave 4"));
		Assert.Equal(1.5f, GameManager.baseSpeed);
	}

	[Fact]
	public void Job10WavesSpawnEnemiesThatTargetThePlayer()
	{
		Play();
		Do("frames 5");
		Ship enemy = EngineHost.objects.Find(o => o.tag == "Enemy").GetComponent<Ship>();
		Assert.Contains(Player.gameObject, enemy.targets.Cast<GameObject>());
		Assert.Contains(enemy.gameObject, Player.targets.Cast<GameObject>());
		// Enemies enter in one of three lanes.
		Assert.Contains(enemy.transform.position.x, new[] { -4f, 0f, 4f });
	}

	[Fact]
	public void Job11EnemiesMoveFireAndLeaveTheStage()
	{
		Play();
		// Power is switched off and the ship steered aside, so the player neither fires on nor
		// meets the enemy being measured.
		Do("button Power", "axis Horizontal 1", "frames 60");
		GameObject enemy = EngineHost.objects.Find(o => o.tag == "Enemy");
		Vector3 before = enemy.transform.position;
		Do("frames 10");
		Vector3 moved = enemy.transform.position - before;
		// moveMe scales the direction, already the ship's speed, by the speed again.
		float expected = (float)System.Math.Pow(2 + GameManager.currentSpeed / 5, 2) * 0.2f;
		Assert.Equal(expected, -(enemy.GetComponent<AIShipController>().attackPattern == AIShipController.AttackPattern.Vertical ? moved.z : moved.x), 0.1);
		Assert.Contains(EngineHost.objects, o => o.GetComponent<OffensiveObject>() && o.GetComponent<OffensiveObject>().teamID == 1);
		Do("frames 450");
		// The enemy has left the stage and been destroyed without a kill, so the score stays at
		// zero.
		Assert.False(enemy);
		Assert.Equal(0, GameManager.score);
	}

	[Fact]
	public void Job12MountsGetModulesWithBonusesAndFire()
	{
		Play();
		Do("frames 30");
		Assert.NotNull(Player.GetComponentsInChildren(typeof(Module)).Single());
		Stat power = Player.getConsumable("Power");
		Assert.Equal(150, power.maxValue);
		Assert.True(power.currentValue < 150);
		Assert.Contains(EngineHost.objects, o => o.name == "Bolt(Clone)" && o.GetComponent<OffensiveObject>().teamID == 0);
		Do("frames 100");
		Assert.Contains(EngineHost.objects, o => o.name == "Missile(Clone)" && o.GetComponent<OffensiveObject>().target == Player.gameObject);
	}

	[Fact]
	public void Job13HitsDrainDestroyAndScore()
	{
		Play();
		GameObject diver = Manager.metaEnemyWaves[0].prefab;
		Ship target = Spawn(diver, new Vector3(0, 0, 1)).GetComponent<Ship>();
		Do("frames 15");
		Assert.True(target.getConsumable("Hull").currentValue < 30);
		Assert.NotNull(Find("Spark(Clone)"));
		Do("frames 30");
		Assert.False(target);
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.True(GameManager.score >= 100);

		Ship rammer = Spawn(diver, Player.transform.position).GetComponent<Ship>();
		// A flame from the third module is turned to the enemy team and given no speed, so it sits
		// on the player and keeps hitting.
		GameObject flame = Spawn(Manager.modulesAvailable[2].prefab.GetComponent<Module>().projectile, Player.transform.position);
		flame.GetComponent<OffensiveObject>().teamID = 1;
		flame.GetComponent<OffensiveObject>().speed = 0;
		float shield = Player.getConsumable("Shield").currentValue;
		Do("frames 11");
		Assert.False(rammer);
		Assert.True(Player);
		// Over 11 frames the rammer dies on contact while the player survives, losing about five
		// shield points.
		Assert.InRange(Player.getConsumable("Shield").currentValue, shield - 6, shield - 4);
	}

	[Fact]
	public void Job14PickupsDriftSpinAndFillTheirStat()
	{
		Play();
		GameObject powerUp = Manager.metaEnemyWaves[0].prefab.GetComponent<Ship>().lootTable[0].pickupToDrop;
		GameObject drifting = Spawn(powerUp, new Vector3(3, 0, 3));
		// One pickup lands on the player and is taken; the other drifts, from x 3 to 2.6 over ten
		// frames, and spins.
		Spawn(powerUp, Player.transform.position);
		int score = GameManager.score;
		Do("frames 10");
		Assert.Equal(25, Player.getConsumable("Points").currentValue);
		Assert.Equal(score + 150, GameManager.score);
		Assert.Equal(2.6f, drifting.transform.position.x, 3);
		Assert.NotEqual(Quaternion.identity, drifting.transform.rotation);
	}

	[Fact]
	public void Job15FullMeterMakesThePlayerInvulnerableAndFast()
	{
		Play();
		// Reaches the same point as Job18, where the points meter is not yet full.
		Do("frames 520");
		Assert.False(Player.invulnerable);
		GameObject powerUp = Manager.metaEnemyWaves[0].prefab.GetComponent<Ship>().lootTable[0].pickupToDrop;
		// Four pickups on the player fill the points meter, which empties again as the
		// invulnerable boost starts.
		for (int i = 0; i < 4; i++)
			Spawn(powerUp, Player.transform.position);
		Do("frames 130");
		Assert.True(Player.invulnerable);
		Assert.Equal(0, Player.getConsumable("Points").currentValue);
		// While boosted the speed is four times the base and the music plays faster.
		Assert.Equal(GameManager.baseSpeed * 4, GameManager.currentSpeed, 3);
		Assert.Equal(1, Player.GetComponent<PackedSprite>().currentAnim);
		Assert.Contains("playing game theme at pitch 1.10", Program.Show());
		Do("frames 300");
		// The ship's animation moves from 1 to 2 some time before the boost ends.
		Assert.Equal(2, Player.GetComponent<PackedSprite>().currentAnim);
		Do("frames 100");
		Assert.False(Player.invulnerable);
		Assert.Equal(GameManager.baseSpeed, GameManager.currentSpeed);
	}

	[Fact]
	public void Job16HudBarsScoreAndToggles()
	{
		Play();
		Assert.True(Drawn("Shield bar") && Drawn("Hull bar") && Drawn("Power bar") && Drawn("Points bar") && Drawn("000000"));
		Do("button Power");
		Assert.False(Player.getConsumable("Power").enabled);
		Do("button Power");
		Assert.True(Player.getConsumable("Power").enabled);
	}

	[Fact]
	public void Job17PauseResumeAndRetry()
	{
		Play();
		Do("key Escape", "frames 1", "axis Horizontal 1", "frames 5");
		Assert.True(Drawn("PAUSED"));
		Assert.Equal(0, Time.timeScale);
		// A time scale of zero makes deltaTime zero, so the axis input has no effect while paused.
		Assert.Equal(0, Player.transform.position.x);
		Do("click Resume", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Do("button Pause", "frames 1");
		Assert.True(Drawn("PAUSED"));
		// The Menu click arrives before the frame in which Pause toggles the menu; the pause menu
		// is expected to still be drawn.
		Do("button Pause", "click Menu", "frames 1");
		Assert.True(Drawn("PAUSED"));
		Do("click Retry", "frames 1");
		Assert.True(Drawn("Loading"));
	}

	[Fact]
	public void Job18GameOverLeadsToTheNamePromptAndSavesTheScore()
	{
		Play();
		Do("frames 520");
		Spawn(Manager.metaEnemyWaves[0].prefab, Player.transform.position);
		Do("frames 3");
		Assert.True(Drawn("game over"));
		Do("frames 150");
		Assert.True(Drawn("game over comic"));
		Assert.Contains("playing game over theme", Program.Show());
		Do("frames 105");
		Do("type ACE", "click Submit", "frames 1");
		Assert.True(HighScores.scoreUploaded);
		// The fresh temp file holds just one line: the final score, a tab, then the typed name.
		Assert.Equal(new[] { GameManager.score + "\tACE" }, File.ReadAllLines(HighScores.scoresFile));
		Assert.True(Drawn("Start"));
	}

	[Fact]
	public void Job19LaserCannonFiresThePatternOfItsLevel()
	{
		// Built by hand after EngineHost.Reset, without launching the game, to test the cannon on
		// its own.
		EngineHost.Reset();
		GameObject cannon = new GameObject("Cannon");
		cannon.AddComponent<AudioSource>();
		LaserCannon laser = cannon.AddComponent<LaserCannon>();
		laser.prefabLaser = new GameObject("Laser", null, true);
		laser.level = 5;
		laser.fire();
		// At level 5 the cannon fires five lasers spread half a unit apart from x -1 to 1.
		Assert.Equal(new[] { -1f, -0.5f, 0f, 0.5f, 1f }, EngineHost.objects.Where(o => o.name == "Laser(Clone)").Select(o => o.transform.position.x).OrderBy(x => x));
		Assert.Equal(0.2f, EngineHost.objects.Single(o => o.name == "Laser(Clone)" && o.transform.position.x == 0).transform.position.y, 4);
	}

	[Fact]
	public void Job20PlayerPropTwitchesAroundItsStartAndSpawnsEffects()
	{
		Play();
		Do("frames 150");
		Vector3 prop = Find("Prop").transform.position;
		Assert.InRange(prop.x, -0.25f, 0.25f);
		// The prop stays within a quarter unit of x 0 and between z -3.8 and -3.4.
		Assert.InRange(prop.z, -3.8f, -3.4f);
		Assert.True(EngineHost.objects.Count(o => o.name == "Exhaust(Clone)") >= 2);
	}

	[Fact]
	public void Job21OnDestructionSpawnsWhereItsObjectDies()
	{
		Play();
		GameObject enemy = Spawn(Manager.metaEnemyWaves[1].prefab, new Vector3(-6, 0, 4));
		Object.Destroy(enemy);
		Do("frames 1");
		// The smoke appears near the enemy's last position, just left of x -6.
		Assert.Contains(EngineHost.objects, o => o.name == "Smoke(Clone)" && o.transform.position.x < -6 && o.transform.position.x > -7);
	}
}
