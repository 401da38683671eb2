/*
 * Button handlers that load another scene, mostly after calling Net.s.Exit(). Each also sets the
 * shared g.quitOnPause flag: true for most destinations, false for the buy scene. The handlers
 * whose names end in 3 first check pl.IsFighting() and do nothing while it returns true.
 */
using UnityEngine;

public class MainButtons : MonoBehaviour {
	public int debI;
	public string buttonName;
	/// <summary>
	/// Must be assigned before any handler ending in 3 runs, because those handlers call
	/// pl.IsFighting() first.
	/// </summary>
	public PlayerMy pl;
	
// Use this for initialization
	void Start () {
	}

// Update is called once per frame
	void Update () {
	}
//--------------
	public void bRating(){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_13_rating");
	}//------------
	public void bNews(){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_11_news");
	}//------------
	public void bBuy(){
		Net.s.Exit();
		// The buy scene is the only destination that sets quitOnPause to false rather than true.
		g.quitOnPause=false;
		Application.LoadLevel("Sc_21_buy");
	}//------------
	public void bPlay(){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_3");
	}//------------
	/// <summary>
	/// Unlike the other handlers, including bOptions3, this one does not call Net.s.Exit() before
	/// loading.
	/// </summary>
	public void bOptions(){
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_12_options");
	}//------------
//-------------
	public void bRating3(){
		// While fighting, the click is ignored, with no exit, flag change or scene load.
		if(!pl.IsFighting()){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_13_rating");
		}
	}
//-----------------
	public void bNews3(){
		if(!pl.IsFighting()){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_11_news");
		}
	}
//-----------------
	public void bBuy3(){
		if(!pl.IsFighting()){
		Net.s.Exit();
		g.quitOnPause=false;
		Application.LoadLevel("Sc_21_buy");
		}
	}
//-----------------
	public void bPlay3(){
		if(!pl.IsFighting()){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_3");
		}
	}
//-----------------
	public void bOptions3(){
		if(!pl.IsFighting()){
		Net.s.Exit();
		if(!g.quitOnPause)
			g.quitOnPause=true;
		Application.LoadLevel("Sc_12_options");
		}
	}
//-----------------
}
