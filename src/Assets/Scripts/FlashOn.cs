using UnityEngine;
using UnityEngine.UI;

// The marker blinks a few times and stays shown.
public class FlashOn : MonoBehaviour {
	public int blinks;
	float t;

	public void FlashBegin() {
		gameObject.SetActive(true);
		blinks=6;
		t=Time.time+p.SightWinkT;
	}

	void Update() {
		if(blinks>0 && t<Time.time) {
			blinks--;
			GetComponent<Image>().enabled=blinks%2==0;
			t=Time.time+p.SightWinkT;
		}
	}
}
