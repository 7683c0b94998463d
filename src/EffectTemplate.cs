/*
 * Inspector settings for one spawned hit effect and its sound.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectTemplate
{
	public GameObject prefab;
	public Vector3 offset;
	public AudioSource sound;
	public float scaleMultiplier = 1.0f;
}
