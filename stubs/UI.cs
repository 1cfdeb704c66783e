// Stand-in for Unity's UI (UnityEngine.UI) and pointer events (UnityEngine.EventSystems): a text,
// a slider whose value stays within its bounds, and the pointer handlers of an on-screen control.
// Own code.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		float min, max = 1, current;

		public float minValue { get => min; set { min = value; this.value = current; } }
		public float maxValue { get => max; set { max = value; this.value = current; } }
		public float value { get => current; set => current = Math.Clamp(value, min, Math.Max(min, max)); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
