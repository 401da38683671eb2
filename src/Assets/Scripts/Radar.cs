/*
 * Moves the object back and forth along x in a timed loop. It waits t1, then moves left at v for
 * t2, plays the scanner sound and keeps moving for t3, then turns 180° about z. The same phases
 * then run moving right, and at the end rotation and position snap back to the start.
 */
using UnityEngine;

public class Radar : MonoBehaviour {
	public	int			state;
	public	float		t1;
	public	float		t2;
	public	float		t3;
	public	float		t;
	public	float		v;

	cTmr				tm	= new cTmr();
	Vector3			p0;

	//---------------------------------------
	void	Start() {
		// Restored at the end of every cycle, so drift from uneven frame times does not build up.
		p0	= transform.position;
	}

	//---------------------------------------
	void	Update() {
		switch (state) {
		case 0:
			if (tm.end(t1, Time.deltaTime)) {
				state	= 10;
			}
			break;
		case 10:
			// One pass covers about v*(t2+t3): for v=2 and t2+t3=3 that is 6 units.
			transform.position	-= new Vector3(v*Time.deltaTime, 0f, 0f);
			if (tm.end(t2, Time.deltaTime)) {
				Sound.s.sScaner2.Play();
				state	= 1;
			}
			break;
		case 1:
			transform.position	-= new Vector3(v*Time.deltaTime, 0f, 0f);
			if (tm.end(t3, Time.deltaTime)) {
				transform.eulerAngles	= new Vector3(0f, 0f, 180f);
				state	= 2;
			}
			break;
		case 2:
			if (tm.end(t1, Time.deltaTime)) {
				state	= 30;
			}
			break;
		case 30:
			transform.position	+= new Vector3(v*Time.deltaTime, 0f, 0f);
			if (tm.end(t2, Time.deltaTime)) {
				Sound.s.sScaner2.Play();
				state	= 3;
			}
			break;
		case 3:
			transform.position	+= new Vector3(v*Time.deltaTime, 0f, 0f);
			if (tm.end(t3, Time.deltaTime)) {
				transform.eulerAngles	= new Vector3(0f, 0f, 0f);
				transform.position		= p0;
				state	= 0;
			}
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
			break;
		case 7:
			break;
		default:
			break;
		}
	}
}
