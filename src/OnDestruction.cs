/*
 * Instantiates the listed prefabs at this object's position, with no rotation, when it is
 * destroyed.
 */
using UnityEngine;

public class OnDestruction : MonoBehaviour {
	public GameObject[] prefabsToSpawn;

	private void OnDestroy(){
		foreach(GameObject go in prefabsToSpawn){
			Instantiate(go,transform.position,Quaternion.identity);
		}
	}
}
