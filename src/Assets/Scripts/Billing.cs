using UnityEngine;
using Store;

// The shot packs of the Arsenal, bought in the store.
public class Billing : MonoBehaviour {
	public static Billing s;

	void Awake() {
		s=this;
	}

	public void Buy200() { Buy(200); }
	public void Buy1000() { Buy(1000); }
	public void Buy2000() { Buy(2000); }
	public void Buy3000() { Buy(3000); }
	public void Buy5000() { Buy(5000); }

	void Buy(int shots_) {
		PlayStore.Purchase("shots_"+shots_, (bool paid_) => {
			if(paid_) {
				StatServer.s.AddShotsFromShop(shots_);
				g.s.SetShots();
			}
		});
	}
}
