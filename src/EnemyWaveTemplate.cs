using UnityEngine;
using System;

/// <summary>
/// The ranges a wave is rolled from. Delays are x=min, y=max in seconds.
/// </summary>
[Serializable]
public class EnemyWaveTemplate
{
	public GameObject prefab;
	public int min = 1;
	public int max = 3;
	public Vector2 delayBeforeStart = new Vector2(1, 2);
	public Vector2 delayBetweenSpawns = new Vector2(0.5f, 1);
}
