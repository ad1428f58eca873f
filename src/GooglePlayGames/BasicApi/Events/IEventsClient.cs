namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;
    using BasicEvent = GooglePlayGames.BasicApi.Events.IEvent;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Definition of events visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Specifies that the event should be hidden from Play Games Services UI surfaces.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Specifies that the event should be visible in Play Games Services UI surfaces.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// The basic interface to management of real-time events.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Gets all the event instances.
        /// </summary>
        /// <param name="source">The source the events should be loaded from</param>
        /// <param name="callback">The callback to be invoked when results are available.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<BasicEvent>> callback);

        /// <summary>
        /// Fetch the event instance with the specified Id.
        /// </summary>
        /// <param name="source">The source the events should be loaded from</param>
        /// <param name="eventId">The identifier of the event to locate.</param>
        /// <param name="callback">The callback to be invoked once the event is loaded.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, BasicEvent> callback);

        /// <summary>
        /// Increments the event.
        /// The event must exist and be revealed. For you to be able to increment an event it must be set as:
        ///  - IsVisible = true;
        ///  - and
        ///  - IsDefined = true.
        /// </summary>
        /// <param name="eventId">The Id of the event.</param>
        /// <param name="stepsToIncrement">The steps to increment.</param>
        void IncrementEvent(
            string eventId,
            uint stepsToIncrement);
    }
}
