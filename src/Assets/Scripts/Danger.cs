using UnityEngine;

// The alarm when the enemy takes aim at you.
public class Danger : MonoBehaviour {
	public void Begin() {
		Sound.s.sDanger.Play();
	}
}
