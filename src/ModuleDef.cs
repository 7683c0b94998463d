using UnityEngine;
using System;

/// <summary>
/// An entry of the weapon table; a mount's initialWeapon is its index.
/// </summary>
[Serializable]
public class ModuleDef
{
	public string name;
	public GameObject prefab;
}
