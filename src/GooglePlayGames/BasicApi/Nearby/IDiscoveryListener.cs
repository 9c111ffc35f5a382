namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listeners for endpoint discovery events
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint is discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">Discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a discovered endpoint has lost connection to the application.
        /// </summary>
        /// <param name="lostEndpointId">Lost endpoint ID.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
