/*
 * Holds one ship's stats, weapon mounts, targets and damage handling. Start initialises every
 * ModuleMount in the children and applies their bonuses to the consumable stats of the same name;
 * controllers then call moveMe and ActivateModules each frame. Direct hits from enemy Offensive
 * objects go through hit, which drains consumables in hitConsumableOrder. Damage-over-time sources
 * are tracked by a DoTManager and applied in FixedUpdate. Contact with another ship, or damage
 * left over after the whole order, runs DestroyShip: effect, loot, points, then removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ship : MonoBehaviour
{	
	public int teamID;
	public bool staysInStageBounds;
	public bool usesAimer = false;
	public bool invulnerable = false;
	
	/// <summary>
	/// Stats are found by name: module bonuses, power-ups, the hit order and module consumable
	/// types all match against S.name.
	/// </summary>
	public Stat[] consumables;
	public string[] hitConsumableOrder;
	/// <summary>
	/// Untyped list of GameObjects; entries can turn into destroyed objects, which getTarget
	/// removes as it meets them.
	/// </summary>
	public ArrayList targets = new ArrayList();
	
	public GameObject DestructionEffect;
	public LootTemplate[] lootTable;
	
	public float speed = 5;
	public int points = 100;
	public float destroyDelay = 0.1f;
	public float effectCooldown = 0.2f;
	public AudioSource sndPickup;
	
	[HideInInspector] public GameObject currentTarget;
	
	private Vector2 dir;
	/// <summary>
	/// Point the mounts look at when usesAimer is set. setAim keeps its z at least one unit ahead,
	/// and y stays 0.
	/// </summary>
	private Vector3 aim = new Vector3(0, 0, 5);
	private Transform myTrans;
	
	/// <summary>
	/// Fixed 50 slots filled from index 0; empty slots stay null and are skipped by the M
	/// &amp;&amp; M.mod checks.
	/// </summary>
	private ModuleMount[] ModuleMounts;
	private DoTManager dotMan = new DoTManager();
	/// <summary>
	/// Seconds left before another hit effect may spawn; counted down in FixedUpdate.
	/// </summary>
	private float effectTimer=0.0f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		myTrans = transform;
		
		setupModuleMounts();
	}
	
	//called every fixed frame
	void FixedUpdate()
	{
		//do-overtime effects
		foreach(Stat S in consumables)
			S.doRegen(Time.deltaTime);
		
		// DoT damage is applied on the fixed step; inside FixedUpdate, Time.deltaTime reports the
		// fixed timestep.
		handleDoTs();
		
		if (effectTimer > 0)
			effectTimer -= Time.deltaTime;
	}
	
	/// <summary>
	/// Updates the target.
	/// </summary>
	public void updateTarget()
	{
		// The current target is kept until it is destroyed; only then is the first live entry
		// taken.
		if (!currentTarget && targets.Count > 0)
			currentTarget = getTarget();
	}
	
	/// <summary>
	/// Moves me.
	/// </summary>
	/// <param name='dir'>Direction.</param>
	/// <param name='deltaTime'>Delta time.</param>
	public void moveMe(Vector2 dir, float deltaTime)
	{
		if (myTrans)
		{
			// For example, dir (1,0) with speed 5 and deltaTime 0.02 moves 0.1 units; dir.y maps
			// to world Z and height is left unchanged.
			dir *= speed * deltaTime;
			
			Vector2 newPos = new Vector2(myTrans.position.x + dir.x, 
										 myTrans.position.z + dir.y);
			
			// Each axis is clamped on its own; the y of the stage bound vectors is world Z.
			if (staysInStageBounds)
			{
				if (newPos.x < GameManager.StageLowerBounds.x)
					newPos.x = GameManager.StageLowerBounds.x;
				else if (newPos.x > GameManager.StageUpperBounds.x)
					newPos.x = GameManager.StageUpperBounds.x;
				
				if (newPos.y < GameManager.StageLowerBounds.y)
					newPos.y = GameManager.StageLowerBounds.y;
				else if (newPos.y > GameManager.StageUpperBounds.y)
					newPos.y = GameManager.StageUpperBounds.y;
			}
			
			myTrans.position = new Vector3(newPos.x, myTrans.position.y, newPos.y);
		}
	}
	
	/// <summary>
	/// Sets the aim.
	/// </summary>
	/// <param name='newAim'>New aim.</param>
	public void setAim(Vector3 newAim)
	{
		aim.x = newAim.x;
		
		// A ship at z 2 aiming at z 1 gets an aim z of 3, so mounts never point behind or level
		// with it.
		if (newAim.z < myTrans.position.z + 1)
			aim.z = myTrans.position.z + 1;
		else
			aim.z = newAim.z;
	}
	
	/// <summary>
	/// Removes the target.
	/// </summary>
	/// <param name='target'>Target.</param>
	public void removeTarget(GameObject target)
	{
		targets.Remove(target);
		// The target is reselected even if the removed object was not the current one.
		currentTarget = getTarget();
	}
	
	/// <summary>
	/// Adds the target.
	/// </summary>
	/// <param name='target'>Target.</param>
	public void addTarget(GameObject target)
	{
		targets.Add(target);
	}
	
	/// <summary>
	/// Gets the target.
	/// </summary>
	/// <returns>The target.</returns>
	public GameObject getTarget()
	{
		GameObject test = null;
		
		// Returns the first live entry. A destroyed entry is removed and the search restarts by
		// recursion; the break straight after Remove avoids going on with an enumeration of a
		// changed ArrayList.
		foreach (GameObject each in targets)
		{
			if (each)
			{
				test = each;
				break;
			}
			else
			{
				targets.Remove(each);
				test = getTarget();
				break;
			}
		}
		
		return test;
	}
	
	/// <summary>
	/// Sets up the module mounts.
	/// </summary>
	void setupModuleMounts()
	{
		// Only mounts present in the children at Start are registered; more than 50 would overrun
		// the fixed array with IndexOutOfRangeException.
		Component[] mounts = GetComponentsInChildren(typeof(ModuleMount));
		ModuleMounts = new ModuleMount[50];
		
		int mountIndex = 0;
		
		foreach (ModuleMount M in mounts)
		{
			M.init();
			ModuleMounts[mountIndex] = M;
			
			mountIndex++;
		}
			
		calcModuleBonuses();
	}
	
	/// <summary>
	/// Calculates the module bonuses.
	/// </summary>
	void calcModuleBonuses()
	{
		// Bonuses are reset first so that recalculating does not stack them. Each bonus goes only
		// to the first consumable with its name, and a bonus with no match is dropped.
		foreach (Stat S in consumables)
			S.resetBonuses();
			
		foreach (ModuleMount M in ModuleMounts)
		{
			if (M && M.mod)
			{
				foreach (NameValuePair B in M.mod.Bonuses)
				{
					foreach (Stat S in consumables)
					{
						if (S.name == B.name)
						{
							S.addBonus(B.value);
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the consumable.
	/// </summary>
	/// <returns>The consumable.</returns>
	/// <param name='name'>Name.</param>
	public Stat getConsumable(string name)
	{
		foreach (Stat S in consumables)
		{
			if (S.name == name)
				return S;
		}
		
		return null;
	}
	
	/// <summary>
	/// Activates the modules.
	/// </summary>
	/// <param name='weaponType'>Weapon type, or -1 for any.</param>
	public void ActivateModules(int weaponType=-1)
	{
		// Mounts are tried in array order and the loop stops at the first module whose fire
		// returns true, so one call fires at most one module; a weaponType of -1 matches every
		// mount.
		foreach (ModuleMount M in ModuleMounts)
		{
			if (M && M.mod)
			{
				if (weaponType == -1 || M.initialWeapon == weaponType)
				{
					if (usesAimer)
						M.transform.LookAt(aim);
						
					// The target is refreshed only for a tracking module that is about to fire.
					if (M.mod.behaviour == Module.Behaviour.Tracking)
						updateTarget();
			
					if (M.mod.fire(currentTarget, getConsumable(M.mod.consumableType), teamID))
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the power up.
	/// </summary>
	/// <param name='P'>P.</param>
	public void applyPowerUp(PowerUp P)
	{
		if (sndPickup)
			sndPickup.Play();
		
		foreach (Stat S in consumables)
		{
			// Only the first consumable named like the power-up gains its value and the 150-point
			// bonus. With no match, the pickup sound still plays and nothing else changes.
			if (S.name == P.powerUpStats.name)
			{
				S.add(P.powerUpStats.value, true);
				GameManager.score += 150;
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles the do Ts.
	/// </summary>
	void handleDoTs()
	{
		float dmg = dotMan.getTotalDamage(Time.deltaTime);
		
		if (dmg > 0)
			hit(dmg);
	}
	
	
	/// <summary>
	/// Determines whether this instance is effect ready.
	/// </summary>
	/// <returns>
	/// true if this instance is effect ready; otherwise, false.
	/// </returns>
	public bool isEffectReady()
	{
		return effectTimer <= 0;
	}
	
	/// <summary>
	/// Dos the effect cool down.
	/// </summary>
	public void doEffectCoolDown()
	{
		effectTimer = effectCooldown;
	}
	
	
	/// <summary>
	/// Spawns the hit effect.
	/// </summary>
	/// <param name='effect'>Effect.</param>
	void spawnHitEffect(EffectTemplate effect)
	{
		// After one effect, further hits within effectCooldown seconds spawn nothing.
		if (effect.prefab && isEffectReady())
		{
			float maxOffset = 0.5f;
			// Random jitter of up to 0.5 units on X and Z, lifted 0.1 above the ship.
			Vector3 test = new Vector3(
				myTrans.position.x + Random.Range(-maxOffset, maxOffset), 
				myTrans.position.y + 0.1f, 
				myTrans.position.z + Random.Range(-maxOffset, maxOffset)
				);
			
			GameObject effectInstance = (GameObject)Instantiate(effect.prefab, test + effect.offset, myTrans.rotation);
			effectInstance.transform.localScale *= effect.scaleMultiplier;
			
			if (effect.sound)
				effect.sound.Play();
			
			doEffectCoolDown();
		}
	}
	/// <summary>
	/// Hit the specified damage.
	/// </summary>
	/// <param name='damage'>Damage.</param>
	void hit(float damage)
	{
		bool destroy = false;
		
		// Damage is made negative and passed down hitConsumableOrder, and each Stat.add result
		// becomes the remaining damage. A result of 0 stops the chain with that stat's hit effect;
		// anything still negative after the last stat destroys the ship.
		if (hitConsumableOrder.Length > 0)
		{
			//invert the damage sign if ness.
			if (damage > 0)
				damage = -damage;
			
			Stat S;
			float damageOverflow = damage;
			
			foreach (string each in hitConsumableOrder)
			{
				S = getConsumable(each);
				
				// A name with no matching consumable is skipped and the remaining damage carries
				// on unchanged.
				if (S != null)					
					damageOverflow = S.add(damageOverflow, false);
				
				if (damageOverflow == 0)
				{
					spawnHitEffect(S.triggerEffect);
					break;
				}
	
				damage = damageOverflow;
			}
			
			destroy = (damageOverflow < 0);
		}
		else
		{
			Debug.Log ("No hit order (eg: shield/armor/hull) - autodestroying");
			destroy = true;
		}

		if (destroy)
				DestroyShip();
	}
	
	void dropLoot()
	{
		// Each LootTemplate rolls on its own, and its result is how many copies of its pickup
		// appear at the ship's position.
		foreach(LootTemplate each in lootTable)
		{
			int numToDrop = each.roll();
			
			for (int x = 0; x < numToDrop; x++)
				Instantiate(each.pickupToDrop, myTrans.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Destroies the ship.
	/// </summary>
	void DestroyShip()
	{
		//Spawn a destruction effect
		if (DestructionEffect)
			Instantiate(DestructionEffect, myTrans.position, myTrans.rotation);
		
		//Disable consumables (stops debuffs on a ship about to be destroyed)
		disableAllConsumables();
		
		//drop loot
		dropLoot();
		
		//Add points
		if (tag != "Player")
			GameManager.score += points;
		
		//Destroy ship
		Destroy (this.gameObject);		
	}
	
	void disableAllConsumables()
	{
		foreach (Stat each in consumables)
			each.disable(true);
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='otherObject'>Other object.</param>
	void OnTriggerEnter(Collider otherObject)
	{
		if (active)
		{
			switch (otherObject.tag)
			{
				case "PowerUp":
					// Only a ship tagged Player collects power-ups; the pickup object is destroyed
					// after it is applied.
					if (tag == "Player")
					{
						PowerUp P = (PowerUp)otherObject.gameObject.GetComponent(typeof(PowerUp));
						applyPowerUp(P);
						Destroy(otherObject.gameObject);
					}
					break;
				
				// Ship-to-ship contact destroys this ship outright unless it is invulnerable,
				// bypassing the consumable chain.
				case "Player":case "Enemy":
					if (!invulnerable)
						DestroyShip();
					
					break;
				
				case "Obstacle":					

					break;
	
				case "Offensive":
				
					OffensiveObject O = (OffensiveObject)otherObject.gameObject.GetComponent(typeof(OffensiveObject));

					// Same-team hits are ignored. Direct damage is read before the projectile is
					// destroyed. A DoT source is registered once and keeps hurting until
					// OnTriggerExit removes it.
					if (O.teamID != teamID)
					{
						if (O.damageOverTime)
							dotMan.add(O);
						else
						{
							float dmg = O.damage;
							O.destroy();
							hit(dmg);
						}
					}	
					break;
			}
		}
	}
	
	void OnTriggerExit(Collider otherObject)
	{
		if (otherObject.tag == "Offensive")
		{
			OffensiveObject O = (OffensiveObject)otherObject.gameObject.GetComponent(typeof(OffensiveObject));

			// Uses the same condition as entry, so only enemy DoT sources that were registered are
			// removed.
			if (O.teamID != teamID && O.damageOverTime)						
				dotMan.remove(O);
		}
	}
}


/// <summary>
/// Pairs an OffensiveObject with its instance ID, the key used for duplicate checks and removal.
/// </summary>
[System.Serializable]	
public class DoT
{
	public int id;
	public OffensiveObject OOLink;
}

[System.Serializable]
public class DoTManager
{
	private ArrayList dots = new ArrayList();
	
	public void clear()
	{
		dots.Clear();
	}
	
	bool contains(int id)
	{
		bool test = false;
		
		foreach (DoT D in dots)
		{
			if (D.id == id)
				test = true;
		}
		
		return test;
	}
	
	/// <summary>
	/// Returns false for a null object or one already tracked, so re-entering the same trigger does
	/// not double its damage.
	/// </summary>
	public bool add(OffensiveObject OO)
	{
		bool success = false;
		
		if (OO)
		{
			int id = OO.GetInstanceID();
			
			if (!contains(id))
			{
				DoT D = new DoT();
				D.id = id;
				D.OOLink = OO;
				dots.Add(D);
				
				success = true;
			}
		}
		return success;
	}
	
	public void remove(OffensiveObject OO)
	{
		int id = OO.GetInstanceID();
		
		// Removes at most one entry; breaking straight after Remove avoids iterating a modified
		// list.
		foreach (DoT D in dots)
		{
			if (D.id == id)
			{
				dots.Remove(D);
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Sums damage times Time.deltaTime over the live sources; two sources of 5 at a 0.02 step give
	/// 0.2. A destroyed source is removed and the whole sum starts again. The deltaTime parameter
	/// is only handed to that recursive call.
	/// </summary>
	public float getTotalDamage(float deltaTime)
	{
		float damage = 0;
			
		if (dots.Count > 0)
		{
			foreach (DoT D in dots)
			{
				if (D.OOLink)
					damage += D.OOLink.damage * Time.deltaTime;
				else
				{
					dots.Remove(D);
					damage = getTotalDamage(deltaTime);
					break;
				}
			}
		}
		
		return damage;
	}
}
