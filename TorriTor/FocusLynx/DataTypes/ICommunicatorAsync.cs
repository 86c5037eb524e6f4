/*
 * Describes a communicator that can be connected and torn down and that sends text either alone or
 * paired with a FocuserManualResetEvent. It raises ConnectionTimeout through the delegate declared
 * beside it.
 */
using System;

namespace FocusLynx.DataTypes
{
    public interface ICommunicatorAsync
    {
        event ConnectionTimeoutHandler ConnectionTimeout;
        int TimeoutCounter { get; set; }
        void CreateAndConnect();
        bool IsConnected { get; }
        void DisconnectAndNullify();
        void SendCmdString(string s);
        void SendString(string p, FocuserManualResetEvent responseEvent);
        bool AutoRefreshDeviceInfo { get; set; }
        String[] AvailibleConnectionStrings { get; }
    }
}
