/*
 * Debug display reached through the static s, which is set in Awake. It appends lines to a
 * scrolled log or sets one indexed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class deb : MonoBehaviour {
	public int debI;
	public float debF;
	public Text tDebL;
	public Text[] tDebR;
	public static deb s;

	public ScrollRect scroll;

	void Awake() {
		s=this;
	}
	void Start () {
	}
	
	void Update () {
	}

	public void Deb(string s_) {
		tDebL.text+="\n"+s_;
		// A value of 0 scrolls to the bottom, showing the newest line.
		scroll.verticalNormalizedPosition=0.0f;
	}

	public void Deb(int i_, string s_) {
		tDebR[i_].text=s_;
	}

	void OnEnable() {
		scroll.verticalNormalizedPosition=0.0f;
	}
}
