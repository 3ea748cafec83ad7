// Stand-in for Unity's UI system (UnityEngine.UI, .Events, .EventSystems): texts, images with their
// cross-fade, buttons and their click events.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() => listeners.ToArray().ToList().ForEach(l => l());
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

		/// <summary>Moves the canvasRenderer's alpha to alpha over duration seconds.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));

		/// <summary>
		/// The fade always advances by Time.deltaTime and never reads ignoreTimeScale, unlike
		/// Unity, where passing true runs the cross-fade on unscaled time.
		/// </summary>
		IEnumerator Fade(float from, float to, float duration)
		{
			for (float t = 0; t < duration; t += Time.deltaTime)
			{
				canvasRenderer.SetAlpha(from + (to - from) * t / duration);
				yield return null;
			}
			canvasRenderer.SetAlpha(to);
		}
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : EventSystems.UIBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public Image image => GetComponent<Image>();
	}

	public struct ColorBlock { }
}
