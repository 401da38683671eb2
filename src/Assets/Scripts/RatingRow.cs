/*
 * Fills one leaderboard row's text fields from a player's stats and shows the own-row marker when
 * the name equals the current player's nickname.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingRow : MonoBehaviour {
	public	Text		gamer;
	public	Text		victory;
	public	Text		battles;
	public	Text		shots;
	public	Text		time;
	public	Text		percent;
	public	GameObject	oMyRow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//-------------------------------
	public	void	Init(string name_, int victory_, int battles_, int shots_, int time_, int percent_) {
		gamer.text	= name_;
		victory.text	= victory_.ToString();
		battles.text	= battles_.ToString();
		shots.text	= shots_.ToString();
		percent.text	= percent_.ToString()+"%";
		// time_ is in seconds and is split into h:mm:ss. For 3725 the parts are 1, 2 and 5, shown
		// as "1:02:05" with the hours unpadded.
		int	t1	= time_ / 3600;
		int	t2	= (time_ - t1*3600) / 60;
		int	t3	= time_ - t1*3600 - t2*60;
		time.text	= t1.ToString()+":"+t2.ToString("00")+":"+t3.ToString("00");
		// Init only switches the marker on, never off.
		if (name_ == StatServer.s.gam.nickname) {
			oMyRow.SetActive(true);
		}
	}
}
