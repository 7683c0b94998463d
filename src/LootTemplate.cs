using UnityEngine;
using System;

/// <summary>
/// 	Defines the drop amounts and item to spawn on death
/// </summary>
[Serializable]
public class LootTemplate {
	
	
	
	/// <summary>
	/// The pickup to drop.
	/// </summary>
	public GameObject pickupToDrop;
	/// <summary>
	/// The drop amount. x=min, y=max roll
	/// </summary>
	public Vector2 dropAmount;
	/// <summary>
	/// The percent chance to drop.
	/// </summary>
	public float percentChanceToDrop=50f;
	
	/// <summary>
	/// Generates a drop driven by chance the number of items to spawn
	/// </summary>
	/// <returns>
	/// The number of drop to spawn
	/// </returns>
	public int roll(){
		
		int numberOfDrops=0;
		
		if(pickupToDrop){
			
			
			if(dropAmount.x<0f) dropAmount.x=0f;
			if(dropAmount.y<1f) dropAmount.y=1f;
			
			// The int Random.Range excludes its max, so +1 makes the max reachable: (1,3) yields 1 to 3,
			// and (0,1) yields 0 or 1.
			int levelRoll=UnityEngine.Random.Range(Mathf.CeilToInt(dropAmount.x),Mathf.CeilToInt(dropAmount.y)+1);
			
			
			for(int i=0; i<levelRoll; ++i){
				// Range(1,100) returns 1 to 99, so a chance of 50 passes about 50 times in 99, and
				// 100 or more always passes.
				if(percentChanceToDrop>=UnityEngine.Random.Range(1,100)){
					numberOfDrops++;
				}
			}
			
		}else{
			Debug.Log("No drop prefab set for loot table");
		}
		
		return numberOfDrops;
		
	}
	
	
}
