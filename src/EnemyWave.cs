using UnityEngine;

/// <summary>
/// One rolled wave: how many of which enemy spawn where, and when.
/// </summary>
public class EnemyWave
{
	public int count;
	public float delayBeforeStart;
	public float delayBetweenSpawns;
	public GameObject prefab;
	public Transform transform;
}
