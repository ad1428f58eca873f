namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listens for remote endpoint discovery and loss events.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when a remote endpoint is discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">Discovered endpoint details.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a remote endpoint is no longer reachable.
        /// </summary>
        /// <param name="lostEndpointId">Endpoint identifier for the lost remote endpoint.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
