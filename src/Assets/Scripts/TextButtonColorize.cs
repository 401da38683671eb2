/*
 * Tints a UI Text yellow or white while a pointer is pressed on it, then restores its starting
 * color on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextButtonColorize : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	public bool yellow;
	Color col, col0;
	Text txt;

	void Start () {
		txt=GetComponent<Text>();
		if(yellow) col=Color.yellow; else col=Color.white;
		// This is captured once, so a release always restores this value.
		col0=txt.color;
	}

	void Update () {
		
	}

	public void OnPointerUp(PointerEventData eventData) {
		txt.color=col0;
	}
	public void OnPointerDown(PointerEventData eventData) {
		txt.color=col;
	}
}
