using UnityEngine;

/// <summary>
/// A projectile (tag "Offensive"): Ship reads its team and damage when it enters.
/// </summary>
public class OffensiveObject : MonoBehaviour
{
	public int teamID;
	/// <summary>
	/// Damage on hit, or per second while inside when damageOverTime is set.
	/// </summary>
	public float damage = 10;
	public bool damageOverTime = false;
	public float speed = 10;
	public float lifetime = 2;
	
	/// <summary>
	/// Set by a tracking module; the shot turns toward it while it lives.
	/// </summary>
	[HideInInspector] public GameObject target;
	
	void Update()
	{
		if (target)
			transform.LookAt(target.transform.position);
		
		transform.position += transform.forward * (speed * Time.deltaTime);
		
		lifetime -= Time.deltaTime;
		if (lifetime <= 0)
			destroy();
	}
	
	public void destroy()
	{
		Destroy(gameObject);
	}
}
