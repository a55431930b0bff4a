// Stand-in for Unity's UI and events: graphics keep their state, nothing is drawn, and there is no
// event system, so the host presses a Button by invoking its onClick.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	interface IListenerCopy
	{
		object Copy(Func<object, object> remap);
	}

	public abstract class UnityEventBase<TAction> : IListenerCopy where TAction : Delegate
	{
		protected List<TAction> listeners = new List<TAction>();

		public void AddListener(TAction call) => listeners.Add(call);

		public void RemoveListener(TAction call) => listeners.RemoveAll(l => l.Equals(call));

		object IListenerCopy.Copy(Func<object, object> remap)
		{
			var copy = (UnityEventBase<TAction>)MemberwiseClone();
			copy.listeners = listeners.Select(l => (TAction)remap(l)).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() => listeners.ToList().ForEach(l => l());
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public enum OriginHorizontal
		{
			Left,
			Right
		}

		public Sprite sprite;
		/// <summary>
		/// Unlike Unity, which clamps fillAmount to 0..1 when it is set, this field keeps any
		/// value.
		/// </summary>
		public float fillAmount = 1;
		public int fillOrigin;
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;

		/// <summary>
		/// Reads an Image on the same object and cannot be set, whereas Unity's image is the
		/// button's settable target graphic.
		/// </summary>
		public Image image => GetComponent<Image>();
	}

	public class ScrollRect : Behaviour
	{
		Vector2 position;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

		// Setting the position raises onValueChanged, as a drag does.
		public Vector2 normalizedPosition
		{
			get => position;
			set
			{
				position = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
