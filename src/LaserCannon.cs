/*
 * Fires one laser prefab per level: symmetric pairs beside the cannon, plus a centred shot when
 * the level is odd.
 */
using UnityEngine;

public class LaserCannon : MonoBehaviour 
{
	public GameObject prefabLaser;
	public Material laserLevelUpTo10;
	public Material laserLevelUpTo20;
	public Material laserLevelUpTo30;
	public int level = 1;
	private float YOffset = 0.1f;
	private float initSpacing = 0.25f;
	private float newSpacing;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	private void spawnMiddle(float YSpacing)
	{
		Instantiate(
			prefabLaser,
			new Vector3(transform.position.x, transform.position.y+YOffset*YSpacing),
			Quaternion.identity);
	}
	
	private void spawnTwins(float XSpacing, float YSpacing)
	{
		Instantiate(
			prefabLaser,
			new Vector3(transform.position.x-XSpacing, transform.position.y-YOffset*YSpacing),
			Quaternion.identity);

		Instantiate(
			prefabLaser,
			new Vector3(transform.position.x+XSpacing, transform.position.y-YOffset*YSpacing),
			Quaternion.identity);
				
	}
	
	public void fire()
	{
		audio.Play();
		// Integer division gives a spacing of 0.25 for levels 1 to 9 and 0.125 for levels 10 to
		// 19.
		newSpacing = initSpacing/(level/10+1);
		// At level 5, i=1 and i=3 place pairs at 2 and 4 spacings, then a middle shot at Y spacing
		// 2, five in all.
		for(int i=1; i<level; i+=2)
		{
			spawnTwins(newSpacing+i*newSpacing,i);
		}
		if(level%2!=0)
			spawnMiddle(Mathf.FloorToInt(level/2)+level/10);
	}
}
