using UnityEngine;

/// <summary>
/// A place on a ship that holds one module, a child of the ship.
/// </summary>
public class ModuleMount : MonoBehaviour
{
	/// <summary>
	/// The entry of GameManager's weapon table this mount is equipped with.
	/// </summary>
	public int initialWeapon;
	[HideInInspector] public Module mod;
	
	/// <summary>
	/// Equips the mount with its own instance of its module, which turns and moves with the mount.
	/// </summary>
	public void init()
	{
		GameObject go = (GameObject)Instantiate(GameManager._modulesAvailable[initialWeapon].prefab, transform.position, transform.rotation);
		go.transform.parent = transform;
		mod = go.GetComponent<Module>();
	}
}
