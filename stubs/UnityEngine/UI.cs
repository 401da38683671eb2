// Stand-in for Unity's UI widgets and pointer events: they keep their values; the host delivers the events.
using UnityEngine;

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
		public Color color = Color.white;
	}
	public class Image : MonoBehaviour {
		public Color color = Color.white;
	}
	public class InputField : MonoBehaviour {
		public string text = "";
	}
	public class Slider : MonoBehaviour {
		float v;
		/// <summary>
		/// Unity clamps to minValue..maxValue and raises onValueChanged; this stub always clamps to
		/// 0..1 and raises nothing.
		/// </summary>
		public float value { get { return v; } set { v = Mathf.Clamp01(value); } }	// within Unity's default range, 0..1
	}
	public class Toggle : MonoBehaviour {
		public bool isOn;
	}
	public class ScrollRect : MonoBehaviour {
		public float verticalNormalizedPosition;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}
