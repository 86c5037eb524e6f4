/*
 * Provides the serial-port transport for a hub. It opens the named port at 115200 baud, gives the
 * base HubCommunicatorAsync a count of pending bytes and the raw bytes themselves, and writes
 * command strings as text. CreateAndConnect must run before sending or receiving.
 * DisconnectAndNullify stops the base receive thread first, then closes and drops the port.
 */
namespace TorriTor
{
    using System.Threading;
    using System.IO.Ports;
    using CrossCOM.Utilities;

    using FocusLynx.DataTypes;

    // Handles a serial connection to a FocusLynx Hub (theoretically, a FocusLynx Focuser could also be used, but it has no reason to be)
    public class SerialCommunicatorAsync : HubCommunicatorAsync
    {
        SerialPort myPort;
                
        /// <summary>
        /// Only records the port name; nothing is opened until CreateAndConnect.
        /// </summary>
        public SerialCommunicatorAsync(string comPortName, ILoggingProvider logger = null)
             : base(logger)
        {
            Logger.LogMessage("Creating SerialCommunicatorAsync instance using port " + comPortName, LogEventLevel.Information);
            this.ComPortName = comPortName;
        }

        public override void DisconnectAndNullify()
        {
            // Auto refresh and the receive thread stop before the port closes, so no read runs
            // against a closed port. Close errors are swallowed, and myPort is nulled in every
            // case so the next connect builds a fresh port.
            AutoRefreshDeviceInfo = false;
            stopReceiveThread();
            try
            {
                if (myPort != null)
                {
                    if (myPort.IsOpen)
                    {
                        Logger.LogMessage("Closing Serial port: " + myPort.PortName, LogEventLevel.Verbose);
                        myPort.Close();
                    }
                    myPort.Dispose();
                }
            }
            catch
            {                
            }
            finally
            {
                myPort = null;
            }
        }

        public override void CreateAndConnect()
        {
            // Make sure that the port exists
            if (myPort == null || myPort.PortName != ComPortName)
            {
                Logger.LogMessage("Creating new SerialPort object", LogEventLevel.Verbose);
                myPort = new SerialPort(ComPortName);
                myPort.BaudRate = 115200;
            }

            if (myPort.IsOpen)
                return;

            Logger.LogMessage("Opening serial port " + myPort.PortName, LogEventLevel.Verbose);
            myPort.Open();
            // Bytes buffered before this connection are dropped so they are not parsed as replies.
            myPort.DiscardInBuffer();
            myPort.DiscardOutBuffer();            
            myPort.ErrorReceived += myPort_ErrorReceived;
            // The base setup runs last, once the port is open.
            base.CreateAndConnect();
        }

        void myPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        { 
            // We can handle it by simply discarding the buffer
            myPort.DiscardInBuffer();
            myPort.DiscardOutBuffer();
            Logger.LogMessage("Serial Error Received. Discarding both buffers", LogEventLevel.Information);
        }

        public override bool IsConnected
        {
            get
            {
                // Connected only when the port is open and the base receive thread is running.
                if (myPort == null) { return false; }
                else if (myPort.IsOpen && this.receiveThreadRunning) { return true; }
                else { return false; }
            }
        }

        protected override int incomingDataAvailable
        { 
            get
            {
                return myPort.BytesToRead; 
            }
        }

        public override void SendCmdString(string s)
        {
            myPort.Write(s);
            Logger.LogMessage("Sent serial command: " + s, LogEventLevel.Information);
        }

        protected override int receiveIncomingData(ref byte[] bytes)
        {
            // Give the other device a little time to respond. Particularly when lots of stuff is being queried. 
            Thread.Sleep(10);

            string s = this.myPort.ReadExisting();

            // SerialPort.Read is somehow clearing the buffer. Non-Trivial race condition that results
            // in lost messages
            
            if(s.Length > bytes.Length)
            {
                bytes = new byte[s.Length];
            }

            // ReadExisting returns whatever text is buffered. It is ASCII-encoded into a new array
            // handed back through bytes, and that array's length is the returned count.
            bytes = System.Text.Encoding.ASCII.GetBytes(s);
            return bytes.Length;
        }

        /// <summary>
        /// Lists the serial port names that can be passed as comPortName.
        /// </summary>
        public static string[] AvailibleConnectionStrings
        {
            get {return System.IO.Ports.SerialPort.GetPortNames();}
        }
    }
}
