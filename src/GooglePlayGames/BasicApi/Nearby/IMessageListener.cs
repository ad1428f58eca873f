namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listens for messages, including remote endpoint disconnection events.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received.
        /// </summary>
        /// <param name="remoteEndpointId">Endpoint identifier of the sender.</param>
        /// <param name="data">The message payload.</param>
        /// <param name="isReliableMessage">
        /// <c>true</c> if the message was sent with reliable guarantees (guaranteed delivery and order); see
        /// <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.SendReliable(System.Collections.Generic.List{string}, byte[])"/>.
        /// <c>false</c> if the message was sent with unreliable guarantees (no guarantees regarding delivery or order, faster);
        /// see <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.SendUnreliable(System.Collections.Generic.List{string}, byte[])"/>.
        /// </param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">Endpoint identifier.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
