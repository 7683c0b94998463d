using UnityEngine;

/// <summary>
/// A weapon held by a ModuleMount: it fires its projectile and pays for each shot from a stat of its ship.
/// </summary>
public class Module : MonoBehaviour
{
	public enum Behaviour
	{
		Straight,	//shots fly along the mount
		Tracking	//shots fly at the ship's target
	}
	
	public Behaviour behaviour;
	/// <summary>
	/// Raise the maxima of the ship's stats with the same names.
	/// </summary>
	public NameValuePair[] Bonuses;
	public string consumableType = "Power";
	public float cost = 5;
	public float cooldown = 0.25f;
	public GameObject projectile;
	
	private float cooldownTimer = 0.0f;
	
	void Update()
	{
		if (cooldownTimer > 0)
			cooldownTimer -= Time.deltaTime;
	}
	
	/// <summary>
	/// Fires when ready and the consumable pays the cost. Stat.add's remainder is negative when the stat
	/// is short or disabled, so then nothing fires.
	/// </summary>
	/// <returns>true if a shot was fired.</returns>
	public bool fire(GameObject target, Stat consumable, int teamID)
	{
		if (cooldownTimer > 0 || consumable == null || consumable.add(-cost) < 0)
			return false;
		
		GameObject shot = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
		OffensiveObject O = shot.GetComponent<OffensiveObject>();
		O.teamID = teamID;
		
		if (behaviour == Behaviour.Tracking)
			O.target = target;
		
		cooldownTimer = cooldown;
		return true;
	}
}
