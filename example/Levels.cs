// The engine's part for the built game: the objects each level's scene would hold (the scenes are not
// written), built in code with blank placeholder pictures and silent sounds. 0 transition, 1 menu, 2 game.
using UnityEngine;
using Alignment = AlignableArea.Alignment;

public static class Levels
{
	/// <summary>On mobile the player's ship follows a finger instead of the tilt.</summary>
	public static bool touchMode;

	static GameObject player, diver, strafer, powerUp, waveText, blaster, homing, flamer;

	public static void Register()
	{
		MakePrefabs();
		EngineHost.Register(0, Transition);
		EngineHost.Register(1, Menu);
		EngineHost.Register(2, Game);
	}

	static GameObject Prefab(string name, string tag = "Untagged", Transform parent = null)
	{
		return new GameObject(name, parent, true) { tag = tag };
	}

	static Texture2D Picture(string name, int width = 800, int height = 600) { return new Texture2D(width, height) { name = name }; }

	static AudioSource Sound(GameObject go, string name)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = name };
		return source;
	}

	static Button Btn(string text, Alignment alignment, float x, float y) { return new Button { text = text, alignment = alignment, offset = new Vector2(x, y) }; }

	static Transform Point(string name, float x, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		return go.transform;
	}

	static void MakePrefabs()
	{
		GameObject spark = Prefab("Spark"), explosion = Prefab("Explosion"), smoke = Prefab("Smoke"), exhaust = Prefab("Exhaust");
		EffectTemplate hit = new EffectTemplate { prefab = spark, sound = Sound(spark, "hit") };
		powerUp = Prefab("PowerUp", "PowerUp");
		powerUp.AddComponent<Collider>();
		powerUp.AddComponent<PowerUp>().powerUpStats = new NameValuePair { name = "Points", value = 25 };
		waveText = Prefab("Wave text");
		waveText.AddComponent<AnimatedText>();

		blaster = Weapon("Blaster", Shot("Bolt", 10, 12, false), Module.Behaviour.Straight, 5, 0.2f);
		blaster.GetComponent<Module>().Bonuses = new[] { new NameValuePair { name = "Power", value = 50 } };
		homing = Weapon("Homing launcher", Shot("Missile", 10, 6, false), Module.Behaviour.Tracking, 20, 2);
		flamer = Weapon("Flamer", Shot("Flame", 30, 3, true), Module.Behaviour.Straight, 10, 0.5f);

		player = Prefab("Player", "Player");
		player.AddComponent<Collider>();
		Ship ship = player.AddComponent<Ship>();
		ship.staysInStageBounds = true;
		ship.usesAimer = true;
		ship.consumables = new[] {
			new Stat { name = "Shield", regenRate = 0.05f, triggerEffect = hit },
			new Stat { name = "Hull", triggerEffect = hit },
			new Stat { name = "Power", regenRate = 0.25f, mustHaveEnough = true },
			new Stat { name = "Points", currentValue = 0 } };
		ship.hitConsumableOrder = new[] { "Shield", "Hull" };
		ship.DestructionEffect = explosion;
		ship.sndPickup = Sound(player, "pickup");
		PlayerShipController controller = player.AddComponent<PlayerShipController>();
		controller.inputMode = touchMode ? PlayerShipController.InputModes.Touch : PlayerShipController.InputModes.Accelerometer;
		controller.sndInvulnerabilityStart = Sound(player, "power up");
		controller.sndInvulnerabilityEnd = Sound(player, "power down");
		controller.InvulnerabilityStartAnim = 1;
		controller.InvulnerabilityEndAnim = 2;
		controller.touchInputPrefab = Prefab("Touch UI");
		controller.touchInputPrefab.AddComponent<TouchInput>();
		player.AddComponent<PackedSprite>();
		player.AddComponent<TouchTracker>();
		Mount(player, 0);
		GameObject prop = Prefab("Prop", "Untagged", player.transform);
		prop.transform.localPosition = new Vector3(0, 0, -0.6f);
		prop.AddComponent<PlayerProp>().effectsToSpawnRandomly = new[] { exhaust };

		diver = Enemy("Diver", AIShipController.AttackPattern.Vertical, 1, explosion, smoke, hit);
		strafer = Enemy("Strafer", AIShipController.AttackPattern.Horizontal, 2, explosion, smoke, hit);
	}

	static GameObject Shot(string name, float damage, float speed, bool overTime)
	{
		GameObject go = Prefab(name, "Offensive");
		go.AddComponent<Collider>().size = overTime ? Vector3.one : new Vector3(0.3f, 0.3f, 0.3f);
		OffensiveObject shot = go.AddComponent<OffensiveObject>();
		shot.damage = damage;
		shot.speed = speed;
		shot.damageOverTime = overTime;
		return go;
	}

	static GameObject Weapon(string name, GameObject shot, Module.Behaviour behaviour, float cost, float cooldown)
	{
		GameObject go = Prefab(name);
		Module module = go.AddComponent<Module>();
		module.projectile = shot;
		module.behaviour = behaviour;
		module.cost = cost;
		module.cooldown = cooldown;
		return go;
	}

	/// <summary>Enemies' mounts face down the screen, toward the player.</summary>
	static void Mount(GameObject ship, int weapon)
	{
		GameObject go = Prefab("Mount", "Untagged", ship.transform);
		go.transform.localRotation = Quaternion.Euler(0, ship == player ? 0 : 180, 0);
		go.AddComponent<ModuleMount>().initialWeapon = weapon;
	}

	static GameObject Enemy(string name, AIShipController.AttackPattern pattern, int weapon, GameObject explosion, GameObject smoke, EffectTemplate hit)
	{
		GameObject go = Prefab(name, "Enemy");
		go.AddComponent<Collider>();
		Ship ship = go.AddComponent<Ship>();
		ship.teamID = 1;
		ship.consumables = new[] { new Stat { name = "Hull", currentValue = 30, triggerEffect = hit }, new Stat { name = "Power", regenRate = 0.3f } };
		ship.hitConsumableOrder = new[] { "Hull" };
		ship.DestructionEffect = explosion;
		ship.lootTable = new[] { new LootTemplate { pickupToDrop = powerUp, dropAmount = new Vector2(1, 2) } };
		go.AddComponent<AIShipController>().attackPattern = pattern;
		go.AddComponent<OnDestruction>().prefabsToSpawn = new[] { smoke };
		Mount(go, weapon);
		return go;
	}

	static void Transition()
	{
		GameObject go = new GameObject("Transition");
		go.AddComponent<AudioSource>();
		TransitionScreen screen = go.AddComponent<TransitionScreen>();
		screen.screens = new[] { Picture("splash"), Picture("comic 1"), Picture("comic 2"), Picture("game over comic") };
		screen.musicTracks = new[] { new AudioClip { name = "intro theme" }, new AudioClip { name = "game over theme" } };
	}

	static void Menu()
	{
		GameObject go = new GameObject("Main menu");
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.background = Picture("menu background");
		menu.comicScreensOrder = new[] { 1, 2 };
		menu.btnStart = Btn("Start", Alignment.Center, 0, -75);
		menu.btnHighScoers = Btn("High Scores", Alignment.Center, 0, -25);
		menu.btnCredits = Btn("Credits", Alignment.Center, 0, 25);
		menu.btnExit = Btn("Exit", Alignment.Center, 0, 75);
		menu.btnCloseCredits = Btn("Close", Alignment.Bottom, 0, -20);
		menu.creditsScreen = go.AddComponent<Credits>();
		menu.creditsScreen.lines = new[] { "CREDITS", "Code: the developers", "Pictures and music: placeholders" };
		new GameObject("High scores").AddComponent<HighScores>();
	}

	static void Game()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 10, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>().orthographicSize = 6;
		GameObject background = new GameObject("Background");
		background.AddComponent<Renderer>().material = new Material { name = "stars" };

		GameObject go = new GameObject("Game manager");
		Sound(go, "game theme");
		GameManager manager = go.AddComponent<GameManager>();
		manager.scrollingBackground = background.AddComponent<ScrollingUVs>();
		manager.stageLowerBounds = new Vector2(-7, -5);
		manager.stageUpperBounds = new Vector2(7, 5);
		manager.playerPrefab = player;
		manager.playerSpawnPoint = Point("Player spawn", 0, -3);
		manager.EnemySpawnPoints = new[] { Point("Spawn left", -4, 8), Point("Spawn middle", 0, 8), Point("Spawn right", 4, 8) };
		manager.metaEnemyWaves = new[] { new EnemyWaveTemplate { prefab = diver }, new EnemyWaveTemplate { prefab = strafer, min = 2, max = 4 } };
		manager.modulesAvailable = new[] {
			new ModuleDef { name = "Blaster", prefab = blaster },
			new ModuleDef { name = "Homing launcher", prefab = homing },
			new ModuleDef { name = "Flamer", prefab = flamer } };
		manager.SDBs = new[] { Bar("Shield", StatDisplayBar.DrawModes.Fade, 40), Bar("Hull", StatDisplayBar.DrawModes.Horizontal, 90),
			Bar("Power", StatDisplayBar.DrawModes.Vertical, 140), Bar("Points", StatDisplayBar.DrawModes.Horizontal, 190) };
		manager.animatedTextPrefab = waveText;
		manager.texGameOver = Picture("game over", 400, 200);
		manager.comicScreensOrder = new[] { 3 };
		manager.btnMenu = Btn("Menu", Alignment.TopRight, -10, 10);
		manager.btnResume = Btn("Resume", Alignment.Center, 0, -50);
		manager.btnRetry = Btn("Retry", Alignment.Center, 0, 0);
		manager.btnHighScores = Btn("High Scores", Alignment.Center, 0, 50);
		manager.btnExit = Btn("Exit", Alignment.Center, 0, 100);
		new GameObject("High scores").AddComponent<HighScores>();
	}

	/// <summary>A HUD bar; its key is the stat's name.</summary>
	static StatDisplayBar Bar(string stat, StatDisplayBar.DrawModes mode, float y)
	{
		return new StatDisplayBar { keyBinding = stat, acceptInput = true, drawMode = mode, offset = new Vector2(10, y), filler = Picture(stat + " bar", 160, 40) };
	}
}
