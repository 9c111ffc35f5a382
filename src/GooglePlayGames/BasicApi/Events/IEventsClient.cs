/*
 * Event visibility states and the events client contract: fetching all events or one event by id
 * answers through a callback with a ResponseStatus and the result, with DataSource choosing
 * cache-or-network or network only, while IncrementEvent returns nothing and takes no callback.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility state of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Numbering starts at 1, so default(EventVisibility), which is 0, names no member and a
        /// value never set can be told apart from Hidden.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }

    /// <summary>
    /// Client for retrieving and incrementing events.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Asynchronously retrieves the events list.
        /// The recommended poll frequency for this API is 5 seconds.
        /// </summary>
        /// <param name="source">How to source the data.</param>
        /// <param name="callback">Callback to invoke when result is ready.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Asynchronously retrieves the event with the given ID.
        /// The recommended poll frequency for this API is 5 seconds.
        /// </summary>
        /// <param name="source">How to source the data.</param>
        /// <param name="eventId">Event id.</param>
        /// <param name="callback">Callback to invoke when result is ready.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Asynchronously increments the given event by the specified number of steps.
        /// Note: there is a rate limit on event updates (see events resource
        /// documentation for details). The caller should respect this rate limit when
        /// calling this method multiple times.
        /// </summary>
        /// <param name="eventId">Event id.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
