/*
 * Countdown timer where -1000 marks idle. The first end call loads T, and the timer rearms after
 * it reports expiry.
 */
using UnityEngine;

public class cTmr {
	float t;
	
	public cTmr() { t=-1000; }
	public void reset() { t=-1000; }

	public bool end (float T, float dt) {
		if (t==-1000) t=T;
		t-=dt;
		if (t>0) return false;
		else {
			t=-1000;
			return true;
		}
	}	
	public float  get ( ) {	return t; }

}
