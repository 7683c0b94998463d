/*
 * On mobile, claims one finger that touches down within a 2×2×2 box around this object and turns
 * its world offset from the object into moveDir, clamped to -1..1 per axis. Lifting or cancelling
 * that finger resets moveDir to zero. On desktop, it aims the attached Ship at the mouse's world
 * point instead.
 */
using UnityEngine;

public class TouchTracker : MonoBehaviour {
	
	public Vector2 moveDir;
	private Transform trans;
	private Vector3 deltaPos;
		
	/// <summary>
	/// -1 means no finger is claimed, so only one finger steers at a time.
	/// </summary>
	private int movementFingerID = -1;
	
	// Use this for initialization
	void Start () {
		trans = transform;
	}
	
	void Update() {
		if(GameManager.mobile) {
			for(int a=0; a<Input.touches.Length; a++) {
				switch(Input.touches[a].phase) {
				case TouchPhase.Moved:
					touchMove(Input.touches[a]);
					break;
				case TouchPhase.Began:
					touchBegin(Input.touches[a]);
					break;
				case TouchPhase.Canceled:
				case TouchPhase.Ended:
					touchEnd(Input.touches[a]);
					break;
				}
			}
		}else{
			setAimer(Input.mousePosition);
		}
	}
	
	private void setAimer(Vector2 point) {
		// The ship on this object aims at the world point under the mouse.
		Ship ship = GetComponent<Ship>();
		if(ship) {
			ship.setAim(getPoint(point));
		}
	}
	
	private void trimDir() {
		if(moveDir.x<-1) {
			moveDir.x = -1;
		}else if(moveDir.x>1) {
			moveDir.x = 1;
		}
		if(moveDir.y<-1) {
			moveDir.y = -1;
		}else if(moveDir.y>1) {
			moveDir.y = 1;
		}
	}
	
	
	
	
	private Vector3 getPoint(Vector2 pos) {
		// The camera's height is used as the distance in front of the camera at which the screen
		// point is placed.
		return Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, Camera.main.transform.position.y));
	}
	
	private void touchBegin(Touch t) {
		if(movementFingerID==-1) {
			if(new Bounds(trans.position, new Vector3(2,2,2)).Contains(getPoint(t.position))) {
				movementFingerID = t.fingerId;
				TouchManager.startTouch(t.fingerId);
			}
		}
	}
	
	private void touchEnd(Touch t) {
		if(movementFingerID==t.fingerId) {
			movementFingerID = -1;
			TouchManager.endTouch(t.fingerId);
			// Zeroing stops steering once the finger lifts.
			moveDir = new Vector2(0,0);
		}
	}
	
	private void touchMove(Touch t) {
		if(movementFingerID == t.fingerId) {
			deltaPos = (getPoint(t.position) - trans.position);
			moveDir.x = deltaPos.x; 
			// World z becomes moveDir.y. For example, a finger 3 units right of the object gives x
			// = 3, which trimDir clamps to 1.
			moveDir.y = deltaPos.z;
			trimDir();
		}
	}
	
}
