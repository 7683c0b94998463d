/*
 * Moves an enemy ship in a straight line each frame, fires all its modules and destroys it once it
 * leaves an enlarged stage area. Its speed rises with the global game speed, and nothing runs
 * until BaseShipController.Start has found the Ship.
 */
using UnityEngine;

public class AIShipController : BaseShipController 
{
	public enum AttackPattern
	{
		Vertical,	//basic shooting at player vertically
		Horizontal	//basic shooting at player horizontally
	}
	
	public AttackPattern attackPattern;
	public float hoverDistance = 3;
	public bool hovers = false;
	public float baseShipSpeed = 2.0f;
	public float boundaryExtensionMultiplier = 2;
	
	/// <summary>
	/// Nothing calls this method.
	/// </summary>
	bool inHoverRange()
	{
		switch (attackPattern)
		{
			case AttackPattern.Vertical:
				ship.moveMe(new Vector2(0, -1 * ship.speed), Time.deltaTime);				
				return true;
			
			case AttackPattern.Horizontal:
				ship.moveMe(new Vector2(-1 * ship.speed, 0), Time.deltaTime);					
				return true;
		}
		
		return true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ship)
		{
			// Recomputed every frame so enemies speed up with the game: base 2, currentSpeed 10
			// and speedDivider 5 give speed 4.
			ship.speed = baseShipSpeed + GameManager.currentSpeed / GameManager.speedDivider;
			
			switch (attackPattern)
			{
				case AttackPattern.Vertical:
						// The vector already holds ship.speed and moveMe multiplies by speed
						// again, so speed 4 moves 16 units per second. Y maps to world Z.
						ship.moveMe(new Vector2(0, -1 * ship.speed), Time.deltaTime);				
					
					break;
				
				case AttackPattern.Horizontal:
						ship.moveMe(new Vector2(-1 * ship.speed, 0), Time.deltaTime);					
					
					break;
			}
			
			ship.ActivateModules();
			destroyCheck();
		}
	}
	
	void destroyCheck()
	{
		bool test = false;
		
		// Stage bound y is compared with world z. With an upper x of 5 and a multiplier of 2, the
		// ship lives until x passes 10.
		if (transform.position.x > GameManager.StageUpperBounds.x * boundaryExtensionMultiplier || 
			transform.position.x < GameManager.StageLowerBounds.x * boundaryExtensionMultiplier ||
			transform.position.z > GameManager.StageUpperBounds.y * boundaryExtensionMultiplier ||
			transform.position.z < GameManager.StageLowerBounds.y * boundaryExtensionMultiplier)
			test = true;
		
		if (test)
			Destroy(this.gameObject);
	}
}
