using System.Collections.Generic;
using UnityEngine;

// The classic bot's aim (player 1): searches at random, then sinks a damaged ship along its line.
public class AIClassic : MonoBehaviour {
	public int last;
	List<int> hits=new List<int>();

	public int Hit() {
		List<int> aim=new List<int>();
		if(hits.Count>=2) {
			// Two hits in one row (index/10) mean a horizontal ship. Hits 34 and 35 aim at 33 and
			// 36; hits 34 and 44 aim at 24 and 54.
			bool horiz=hits[0]/10==hits[1]/10;
			int d=horiz ? 1 : 10;
			int min=100, max=-1;
			foreach(int h in hits) { if(h<min) min=h; if(h>max) max=h; }
			AddFree(aim, min, -d, horiz);
			AddFree(aim, max, d, horiz);
		}
		// With both line ends blocked, or only one hit, every neighbour of every hit is tried.
		if(aim.Count==0) foreach(int h in hits) {
			AddFree(aim, h, -1, true);
			AddFree(aim, h, 1, true);
			AddFree(aim, h, -10, false);
			AddFree(aim, h, 10, false);
		}
		// Needs some cell still below 1000; otherwise aim stays empty and indexing it throws.
		if(aim.Count==0) for(int i=0; i<100; i++) if(p.enemyBoard[1][i]<1000) aim.Add(i);
		last=aim[Random.Range(0, aim.Count)];
		return last;
	}

	void AddFree(List<int> aim_, int from_, int d_, bool horiz_) {
		int i=from_+d_;
		// The row check stops a horizontal step from wrapping: 39+1 is 40, which is in the next
		// row.
		if(i<0 || i>99 || (horiz_ && i/10!=from_/10)) return;
		if(p.enemyBoard[1][i]<1000 && !aim_.Contains(i)) aim_.Add(i);
	}

	public void Attack() {		// the turn passes after a miss: the aim stays
	}
	public void Damage() {
		hits.Add(last);
	}
	public void Kill() {
		hits.Clear();
	}
}
