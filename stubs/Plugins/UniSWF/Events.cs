// Stand-in for uniSWF: events (CEvent) and the event dispatcher that display objects extend.
using System.Collections.Generic;

namespace pumpkin.events
{
	public delegate void CEventHandler(CEvent e);

	public class CEvent
	{
		public const string ENTER_FRAME = "enterFrame";

		public const string COMPLETE = "complete";

		public readonly string type;

		public readonly bool bubbles;

		/// <summary>
		/// The dispatcher that sent the event.
		/// </summary>
		public object target;

		/// <summary>
		/// The dispatcher whose listeners are running: the target, then each parent while the
		/// event bubbles.
		/// </summary>
		public object currentTarget;

		public CEvent(string type, bool bubbles = false)
		{
			this.type = type;
			this.bubbles = bubbles;
		}
	}

	public class EventDispatcher
	{
		private readonly Dictionary<string, List<CEventHandler>> listeners = new Dictionary<string, List<CEventHandler>>();

		/// <summary>
		/// A listener already registered for the type is not added twice.
		/// </summary>
		public void addEventListener(string type, CEventHandler listener)
		{
			List<CEventHandler> list;
			if (!listeners.TryGetValue(type, out list))
			{
				list = new List<CEventHandler>();
				listeners[type] = list;
			}
			if (!list.Contains(listener))
			{
				list.Add(listener);
			}
		}

		public void removeEventListener(string type, CEventHandler listener)
		{
			List<CEventHandler> list;
			if (listeners.TryGetValue(type, out list))
			{
				list.Remove(listener);
			}
		}

		public bool dispatchEvent(CEvent e)
		{
			e.target = this;
			for (EventDispatcher dispatcher = this; dispatcher != null; dispatcher = e.bubbles ? dispatcher.bubbleParent : null)
			{
				List<CEventHandler> list;
				if (!dispatcher.listeners.TryGetValue(e.type, out list))
				{
					continue;
				}
				e.currentTarget = dispatcher;
				foreach (CEventHandler listener in list.ToArray())
				{
					listener(e);
				}
			}
			return true;
		}

		protected virtual EventDispatcher bubbleParent
		{
			get { return null; }
		}
	}
}
