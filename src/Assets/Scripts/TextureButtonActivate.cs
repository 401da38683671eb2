/*
 * Shows the first child while a pointer is held down on this object and hides it again on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TextureButtonActivate : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	public GameObject child;

	void Start () {
		// This replaces any Inspector value and requires at least one child.
		child=transform.GetChild(0).gameObject;
	}

	void Update () {
		
	}

	public void OnPointerUp(PointerEventData eventData) {
		child.SetActive(false);
	}
	public void OnPointerDown(PointerEventData eventData) {
		child.SetActive(true);
	}
}
