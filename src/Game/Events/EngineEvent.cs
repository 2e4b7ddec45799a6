/*
 * Defines an event object carrying a type string and an optional payload. Alongside it is a
 * wrapper around a multicast EngineEventManager.EventCallback that invokes every subscriber with
 * that event.
 */
namespace Game.Events
{
    public  class EngineEvent
    {
        public  object eventParams; 
        public string eventType;

        public EngineEvent(string eventType, object eventParams = null)
        {
            this.eventType = eventType;
            this.eventParams = eventParams;
        }

        
    }

    public  class EngineEventHander
    {
        public event EngineEventManager.EventCallback eventHander;

        /// <summary>
        /// Returns true when at least one handler was subscribed and invoked, and false when none
        /// are.
        /// </summary>
        public bool DispatchEvent(EngineEvent engineEvent)
        {
            if (this.eventHander != null)
            {
                this.eventHander(engineEvent);
                return true;
            }
            else
            {
                return false; ;
            }
        }

        public bool HasEvnet
        {
            get { return this.eventHander != null; }
        }

    }
}
