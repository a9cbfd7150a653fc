// Part of the stand-in for the Unity engine: sends an event to the handlers on a target object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler =
			(handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }

		// Each enabled component of the target that handles T gets the event; true if any did.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
				return false;
			List<T> handlers = new List<T>();
			foreach (Component component in target.GetComponents<Component>())
			{
				if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
					handlers.Add(handler);
			}
			foreach (T handler in handlers)
				functor(handler, eventData);
			return handlers.Count > 0;
		}
	}
}
