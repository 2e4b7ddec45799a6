using System.Collections.Generic;

namespace Game.Events
{
	/// <summary>
	/// Process-wide event hub: listeners are registered per event type and DispatchEvent calls
	/// those of the event's type.
	/// </summary>
	public class EngineEventManager
	{
		public delegate void EventCallback(EngineEvent engineEvent);

		private static EngineEventManager instance;
		private Dictionary<string, EngineEventHander> handers = new Dictionary<string, EngineEventHander>();

		public static EngineEventManager GetInstance()
		{
			if (instance == null)
			{
				instance = new EngineEventManager();
			}
			return instance;
		}

		public void AddEventListener(string eventType, EventCallback callback)
		{
			EngineEventHander hander;
			if (!handers.TryGetValue(eventType, out hander))
			{
				hander = new EngineEventHander();
				handers.Add(eventType, hander);
			}
			hander.eventHander += callback;
		}

		public void RemoveEventListener(string eventType, EventCallback callback)
		{
			EngineEventHander hander;
			if (handers.TryGetValue(eventType, out hander))
			{
				hander.eventHander -= callback;
				if (!hander.HasEvnet)
				{
					handers.Remove(eventType);
				}
			}
		}

		/// <summary>
		/// Returns whether any listener of the event's type was called.
		/// </summary>
		public bool DispatchEvent(EngineEvent engineEvent)
		{
			EngineEventHander hander;
			if (handers.TryGetValue(engineEvent.eventType, out hander))
			{
				return hander.DispatchEvent(engineEvent);
			}
			return false;
		}
	}
}
