/*
 * Base for ship controllers: on Start it caches the Ship on this object and records the spawn
 * position.
 */
using UnityEngine;

public class BaseShipController : MonoBehaviour
{
	private Ship _ship;
	private Vector3 _startingPoint;

	public Ship ship
	{
		get { return _ship; }
		set { _ship = value; }
	}
	
	public Vector3 startingPoint
	{
		get { return _startingPoint; }
		set { _startingPoint = value; }
	}

	// Use this for initialization
	void Start ()
	{
		ship = (Ship)GetComponent(typeof(Ship));
		startingPoint = transform.position;
	}
}
