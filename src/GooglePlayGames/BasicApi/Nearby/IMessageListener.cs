namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for handling messages received
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received from a remote endpoint.
        /// </summary>
        /// <param name="data">The bytes associated with this message.</param>
        /// <param name="isReliableMessage">If <c>true</c> then this is a reliable message.</param>
        /// <param name="remoteEndpointId">An Id for the remote endpoint from which the message originated.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">The Id of the endpoint that disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
