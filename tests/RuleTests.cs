/*
 * These xUnit facts drive the game's own Stat, Ship, OffensiveObject, DoTManager, LootTemplate,
 * Module, HighScores and TouchManager classes, each asserting one rule through concrete numbers.
 * Scenes are advanced with EngineHost.Frames, and its object list and error count are checked
 * afterwards. HighScores, Input.touches and EngineHost are static, so test parallelization is
 * switched off and state is reset per fact.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules the jobs rest on, each through the game's own classes on the engine stand-in.</summary>
public class RuleTests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so this constructor clears the engine host before
	/// every test.
	/// </summary>
	public RuleTests()
	{
		EngineHost.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	static Stat NewStat(string name, float current, bool mustHaveEnough = false)
	{
		return new Stat { name = name, currentValue = current, mustHaveEnough = mustHaveEnough };
	}

	[Fact]
	public void StatAddCoversEnoughOverflowMaximumAndDisabled()
	{
		Stat power = NewStat("Power", 40, true);
		// With mustHaveEnough set, a drain larger than the value is refused: -1 comes back and 40
		// stays.
		Assert.Equal(-1, power.add(-50));
		Assert.Equal(40, power.currentValue);
		// 40 - 30 succeeds, and the new value 10 is returned.
		Assert.Equal(10, power.add(-30));

		Stat hull = NewStat("Hull", 20);
		// Without mustHaveEnough, 20 - 30 clamps at 0 and returns the unabsorbed -10.
		Assert.Equal(-10, hull.add(-30));
		Assert.Equal(0, hull.currentValue);

		Stat shield = NewStat("Shield", 90);
		// 90 + 50 clamps at the cap of 100 and returns the overflow of 40.
		Assert.Equal(40, shield.add(50));
		Assert.Equal(100, shield.currentValue);
		shield.noMaximumLimit = true;
		Assert.Equal(0, shield.add(50));
		Assert.Equal(150, shield.currentValue);

		shield.disable(false);
		// A disabled stat ignores the change and returns the whole amount, unless true is passed
		// as the second argument.
		Assert.Equal(-5, shield.add(-5));
		Assert.Equal(150, shield.currentValue);
		Assert.Equal(0, shield.add(-5, true));
		Assert.Equal(145, shield.currentValue);
	}

	/// <summary>
	/// The hit order names Shield first, so damage reaches Hull only after Shield is spent.
	/// </summary>
	static Ship NewShip(float shield, float hull, float x = 0)
	{
		GameObject go = new GameObject("Ship");
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<Collider>();
		Ship ship = go.AddComponent<Ship>();
		ship.consumables = new[] { NewStat("Shield", shield), NewStat("Hull", hull) };
		ship.hitConsumableOrder = new[] { "Shield", "Hull" };
		return ship;
	}

	static OffensiveObject NewShot(float damage, bool overTime, float x = 0)
	{
		// Speed 0 keeps the shot on top of its target; teamID 1 is the team that same joins below.
		GameObject go = new GameObject("Shot") { tag = "Offensive" };
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<Collider>();
		OffensiveObject shot = go.AddComponent<OffensiveObject>();
		shot.damage = damage;
		shot.damageOverTime = overTime;
		shot.speed = 0;
		shot.teamID = 1;
		return shot;
	}

	[Fact]
	public void HitOrderAbsorbsThenPassesDamageOnAndDestroys()
	{
		Ship ship = NewShip(30, 100);
		NewShot(50, false);
		// Shield 30 absorbs 30 of the 50, and the remaining 20 takes hull from 100 to 80.
		EngineHost.Frames(1);
		Assert.Equal(0, ship.consumables[0].currentValue);
		Assert.Equal(80, ship.consumables[1].currentValue);
		Assert.True(ship);

		Ship same = NewShip(30, 100, 5);
		// Sharing the shot's team, this ship takes no damage.
		same.teamID = 1;
		NewShot(50, false, 5);
		Ship weak = NewShip(0, 10, 10);
		NewShot(50, false, 10);
		EngineHost.Frames(1);
		Assert.Equal(30, same.consumables[0].currentValue);
		// A hull of 10 hit for 50 destroys the ship, so the destroyed component tests false.
		Assert.False(weak);
		Assert.Equal(0, EngineHost.errors);
	}

	[Fact]
	public void DamageOverTimeDoesNotStack()
	{
		OffensiveObject flame = NewShot(10, true);
		DoTManager dots = new DoTManager();
		Assert.True(dots.add(flame));
		// Adding the same object again is rejected, so the total stays one 10 per second.
		Assert.False(dots.add(flame));
		Assert.Equal(10 * Time.deltaTime, dots.getTotalDamage(Time.deltaTime), 5);
		dots.remove(flame);
		Assert.Equal(0, dots.getTotalDamage(Time.deltaTime));
	}

	[Fact]
	public void LootRollEdges()
	{
		GameObject pickup = new GameObject("PowerUp", null, true);
		Assert.Equal(0, new LootTemplate { percentChanceToDrop = 100 }.roll());
		LootTemplate upToOne = new LootTemplate { pickupToDrop = pickup, dropAmount = new Vector2(0, 1), percentChanceToDrop = 100 };
		// Fifty rolls over (0, 1) give both ends, so the upper bound is reachable.
		Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 50).Select(i => upToOne.roll()).Distinct().OrderBy(n => n));
		Assert.Equal(2, new LootTemplate { pickupToDrop = pickup, dropAmount = new Vector2(2, 2), percentChanceToDrop = 100 }.roll());
		Assert.Equal(0, new LootTemplate { pickupToDrop = pickup, dropAmount = new Vector2(2, 3), percentChanceToDrop = 0 }.roll());
	}

	[Fact]
	public void ModuleFiresOnlyWhenReadyAndPaid()
	{
		GameObject shot = new GameObject("Bolt", null, true);
		shot.AddComponent<OffensiveObject>();
		Module module = new GameObject("Blaster").AddComponent<Module>();
		module.projectile = shot;
		module.cost = 30;
		Stat power = NewStat("Power", 50, true);

		// The first shot pays 30 of 50; the immediate retry fails on readiness; after 20 frames
		// the remaining 20 cannot pay 30.
		Assert.True(module.fire(null, power, 1));
		Assert.False(module.fire(null, power, 1));
		EngineHost.Frames(20);
		Assert.False(module.fire(null, power, 1));
		Assert.Equal(20, power.currentValue);
		power.currentValue = 100;
		power.disable(false);
		Assert.False(module.fire(null, power, 1));
		power.enable();
		Assert.True(module.fire(null, power, 1));
		EngineHost.Frames(1);
		// One Bolt clone is expected for each successful fire.
		Assert.Equal(2, EngineHost.objects.FindAll(o => o.name == "Bolt(Clone)").Count);
	}

	[Fact]
	public void HighScoresKeepTheBestAndSave()
	{
		HighScores.scoresFile = Path.GetTempFileName();
		HighScores.maxScores = 2;
		HighScores.getScores();
		Assert.False(HighScores.scoreValid(0));
		Assert.True(HighScores.scoreValid(5));
		HighScores.saveScore("ann", 300);
		HighScores.saveScore("bob", 100);
		// With the list full at 300 and 100, a tie with the lowest score does not qualify.
		Assert.False(HighScores.scoreValid(100));
		HighScores.saveScore("cy", 200);
		Assert.Equal(new[] { "300\tann", "200\tcy" }, File.ReadAllLines(HighScores.scoresFile));
		// The limit is static, so it is put back for other facts.
		HighScores.maxScores = 10;
	}

	[Fact]
	public void TouchManagerIgnoresTheMovementFinger()
	{
		Rect bar = new Rect(0, 0, 100, 100);
		// A touch at y = Screen.height - 50 counts inside the bar, while one at y = 50 does not.
		Input.touches = new[] { new Touch(1, TouchPhase.Ended, new Vector2(50, Screen.height - 50)) };
		// While finger 1 is registered through startTouch, its touch is not counted until
		// endTouch.
		TouchManager.startTouch(1);
		Assert.False(TouchManager.evaluateTouch(bar, true));
		TouchManager.endTouch(1);
		Assert.True(TouchManager.evaluateTouch(bar, true));
		Assert.False(TouchManager.evaluateTouch(bar, false));
		Input.touches = new[] { new Touch(2, TouchPhase.Ended, new Vector2(50, 50)) };
		Assert.False(TouchManager.evaluateTouch(bar, true));
	}
}
