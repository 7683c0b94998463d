using UnityEngine;

public class PowerUp : MonoBehaviour 
{
	public float speed = 2;
	public float rotateSpeed = 100;
	public NameValuePair powerUpStats;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The power-up spins around Y and drifts toward negative X at a frame-rate independent
		// speed.
		transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
		transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z);
		
		// Removed once it has drifted past -5 on X.
		if (transform.position.x < -5)
			Destroy(this.gameObject);
	}
}
