namespace TorriTor
{
    /// <summary>
    /// An enum that defines which Focuser is being refered to.
    /// </summary>
    public enum FocuserNumber
    {
        /// <summary>
        /// Teh First Focuser.
        /// </summary>
        ONE,
        /// <summary>
        /// The Second Focuser.
        /// </summary>
        TWO
    }
}
