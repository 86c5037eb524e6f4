namespace TorriTor
{
    /// <summary>
    /// An Enum that defines the methods that you can use to connect to your focusLynx Hub with.
    /// </summary>
    public enum ConnectionMethods
    {
        /// <summary>
        /// Serial uses a port; the other two connect over the network.
        /// </summary>
        Serial,
        WiredEthernet,
        WiFi
    }
}
