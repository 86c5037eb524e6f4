/*
 * Declares a parameterless void delegate type, used by the ConnectionTimeout event in
 * ICommunicatorAsync.
 */
namespace FocusLynx.DataTypes
{
    public delegate void ConnectionTimeoutHandler();
}
