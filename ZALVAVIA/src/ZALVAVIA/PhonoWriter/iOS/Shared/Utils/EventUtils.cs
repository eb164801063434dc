/*
 * Detaches every handler from an event delegate held in a caller's variable or field and then
 * nulls it.
 */
using System;

namespace ZALVAVIA.PhonoWriter.iOS.Shared.Utils
{
    public static class EventUtils
    {
        /// <summary>
        /// Unregisters all events of the given EventHandler.
        /// </summary>
        public static void UnregisterAllEvents(ref EventHandler eventHandler)
        {
            if (eventHandler == null)
                return;
            // GetInvocationList returns a separate array, so removing handlers while looping over
            // it is allowed; each removal builds a new delegate.
            foreach (var d in eventHandler.GetInvocationList())
                eventHandler -= d as EventHandler;

            // The ref parameter makes this null reach the caller's own field.
            eventHandler = null;
        }

        /// <summary>
        /// Generic twin of the method above with the same steps for EventHandler&lt;T&gt;.
        /// </summary>
        public static void UnregisterAllEvents<T>(ref EventHandler<T> eventHandler)
        {
            if (eventHandler == null)
                return;
            foreach (var d in eventHandler.GetInvocationList())
                eventHandler -= d as EventHandler<T>;

            eventHandler = null;
        }
    }
}
