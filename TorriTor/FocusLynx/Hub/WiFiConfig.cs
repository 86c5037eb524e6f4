/*
 * Keeps a two-way text conversation with a focuser hub over a byte transport, with a TCP socket as
 * the concrete transport. A background worker thread sends one queued command or one auto-refresh
 * poll each time a 200 ms timer opens the send gate, then reads the bytes that have arrived,
 * splits them into lines at LF and passes each line to a two-state interpreter. The interpreter
 * gathers multi-line response blocks that end in END and raises the matching event with the
 * collected lines. Single-word acknowledgement lines release waiting callers through per-kind FIFO
 * queues of reset events. The timer also drives a watchdog that tears the link down when no data
 * arrives while auto refresh is on, and DataParser turns a block's "key = value" lines into
 * lookups.
 */
namespace FocusLynx.Hub {

    class WiFiConfig {

        public WiFiConfig() {
        }

    }

}
namespace FocusLynx.DataTypes {

    /// <summary>
    /// Carries the lines of one response block to event handlers. The list is stored by reference,
    /// so it is the interpreter's own responseData, which is cleared at the next block header; a
    /// handler must copy any lines it needs to keep.
    /// </summary>
    class FocuserDataReceivedEventArgs : System.EventArgs {

        readonly System.Collections.Generic.List<string> receivedLines;

        internal FocuserDataReceivedEventArgs(System.Collections.Generic.List<string> data) {
            receivedLines = data;
        }

        internal System.Collections.Generic.List<string> ReceivedLines {
            get { return receivedLines; }
        }

    }

}
namespace FocusLynx.DataTypes {

    /// <summary>
    /// Manual-reset wait handle that starts unsignalled and is tied to one acknowledgement kind.
    /// Once SetTimeoutOccurred has been called, processReceivedData discards the event from its
    /// queue instead of signalling it, so a late reply goes to the next waiter in line.
    /// </summary>
    public class FocuserManualResetEvent : System.Threading.EventWaitHandle {

        bool timeoutOccurred;
        readonly CmdResponseOptions command = CmdResponseOptions.M;

        internal FocuserManualResetEvent(CmdResponseOptions cmd)
            : base(false, System.Threading.EventResetMode.ManualReset) {
            command = cmd;
        }

        internal void SetTimeoutOccurred() {
            timeoutOccurred = true;
        }

        internal bool TimeoutOccurred {
            get { return timeoutOccurred; }
        }

        internal CmdResponseOptions Command {
            get { return command; }
        }

    }

}
namespace FocusLynx.DataTypes {

    /// <summary>
    /// Gate for one outstanding status request. Complete is true when the request was explicitly
    /// marked done or when more than Timeout milliseconds have passed since construction or the
    /// last Reset, so a lost reply holds up polling for only that long.
    /// </summary>
    class TransactionTimeoutLock {

        bool complete;
        readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        internal TransactionTimeoutLock(uint milliseconds = 2000)
        {
            Timeout = milliseconds;
            stopwatch.Start();
        }

        internal uint Timeout { get; set; }

        internal bool Complete {
            // Example: Timeout 2000 and elapsed 2100 ms gives true even when the flag is false;
            // elapsed 1500 ms with the flag false gives false.
            get { return (stopwatch.ElapsedMilliseconds > Timeout) || complete; }
            set { complete = value; }
        }

        /// <summary>
        /// Restarts timing from zero and clears the flag; the worker calls it just before sending
        /// the matching status request.
        /// </summary>
        internal void Reset() {
            stopwatch.Reset();
            stopwatch.Start();
            complete = false;
        }

    }

}
namespace FocusLynx.DataTypes {

    /// <summary>
    /// Base for hub transports. It owns the worker thread, the command queue, the reply interpreter
    /// and the watchdog, while subclasses supply the byte I/O and the connection state through the
    /// abstract members.
    /// </summary>
    public abstract class HubCommunicatorAsync : ICommunicatorAsync {

        /// <summary>
        /// A block with more body lines than this and no END is abandoned, and the interpreter goes
        /// back to looking for headers.
        /// </summary>
        const int MAX_RESPONSE_LINE_COUNT = 25;
        const int RECEIVE_THREAD_SLEEP_TIME = 25;
        /// <summary>
        /// Interval of refreshTimer. Each tick reopens the send gate, so at most one command or
        /// poll goes out per 200 ms.
        /// </summary>
        const int MIN_MS_BETWEEN_CMDS = 200;

        protected System.Threading.ManualResetEvent connectResetEvent;
        /// <summary>
        /// One FIFO per acknowledgement kind. Events must be queued in the order the device will
        /// send the matching replies, because each reply line releases the oldest waiter that has
        /// not timed out.
        /// </summary>
        readonly System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent> pendingMoveAcks = new System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent>();
        readonly System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent> pendingSetAcks = new System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent>();
        readonly System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent> pendingHomeAcks = new System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent>();
        readonly System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent> pendingHaltAcks = new System.Collections.Concurrent.ConcurrentQueue<FocuserManualResetEvent>();
        /// <summary>
        /// Command strings waiting for the worker thread. They take priority over auto-refresh
        /// polls.
        /// </summary>
        readonly System.Collections.Concurrent.ConcurrentQueue<string> pendingCommands = new System.Collections.Concurrent.ConcurrentQueue<string>();
        System.Threading.Thread receiveThread;
        volatile bool autoRefreshDeviceInfo;
        volatile bool exitReceiveThread;
        protected volatile bool receiveThreadRunning;
        InterpreterState interpreterState;
        InterpreterResponseType responseType;
        /// <summary>
        /// Send gate. The worker clears it after a send attempt and the timer sets it again on each
        /// tick.
        /// </summary>
        volatile bool timeToSendNextCommand = true;
        /// <summary>
        /// One lock per status request. The STATUS1 and STATUS2 steps only advance when both locks
        /// are complete, meaning both earlier status headers arrived or 2000 ms passed.
        /// </summary>
        readonly TransactionTimeoutLock statusLock1 = new TransactionTimeoutLock(2000);
        readonly TransactionTimeoutLock statusLock2 = new TransactionTimeoutLock(2000);
        volatile AutoRefreshState autoRefreshState;
        /// <summary>
        /// Counts F2 status requests and picks when a slower query is slipped in between status
        /// polls.
        /// </summary>
        volatile short statusUpdateCount;
        readonly System.Timers.Timer refreshTimer = new System.Timers.Timer();
        readonly System.Collections.Generic.List<string> responseData = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Counts timer ticks without incoming data while auto refresh is on. Any received byte and
        /// any completed block reset it to 0.
        /// </summary>
        volatile int disconnectWatchdog;

        /// <summary>
        /// Steps of the auto-refresh cycle run by the worker thread.
        /// </summary>
        enum AutoRefreshState {
            STATUS1,
            STATUS2,
            CONFIG1,
            CONFIG2,
            TEMPCOMP1,
            TEMPCOMP2,
            HUBINFO,
            WIREDIP,
            WIFIIP
        }

        enum InterpreterResponseType {
            NONE,
            STATUS1,
            STATUS2,
            CONFIG1,
            CONFIG2,
            TEMPCOMP1,
            TEMPCOMP2,
            HUBINFO,
            WIFIIP,
            WIREDIP,
            SCANINFO
        }

        /// <summary>
        /// Idle looks for header and acknowledgement lines, and WaitingForEnd collects body lines
        /// until END.
        /// </summary>
        enum InterpreterState {
            Idle,
            WaitingForEnd
        }

        protected CrossCOM.Utilities.ILoggingProvider Logger { get; private set; } = new CrossCOM.Utilities.ConsoleLoggingProvider();

        internal event System.EventHandler Status1Received;
        internal event System.EventHandler Config1Received;
        internal event System.EventHandler Status2Received;
        internal event System.EventHandler Config2Received;
        internal event System.EventHandler HubInfoReceived;
        internal event System.EventHandler WiFiIPSettingsReceived;
        internal event System.EventHandler WiredIPSettingsReceived;
        internal event System.EventHandler ScanResultReceived;
        internal event System.EventHandler TempComp1Received;
        internal event System.EventHandler TempComp2Received;
        internal event System.EventHandler FirmwareErrorOccurred;
        public event ConnectionTimeoutHandler ConnectionTimeout;

        public string ComPortName { get; set; } = "COM1";

        public System.Net.IPEndPoint EthernetEndPoint { get; set; } = new System.Net.IPEndPoint(System.Net.IPAddress.Parse("169.254.1.1"), 9760);

        public int TimeoutCounter { get; set; }

        /// <summary>
        /// Subclasses use the unsignalled event to wait for their asynchronous connect to finish.
        /// </summary>
        protected HubCommunicatorAsync() { connectResetEvent = new System.Threading.ManualResetEvent(false); }

        /// <summary>
        /// A null logger keeps the console logger.
        /// </summary>
        protected HubCommunicatorAsync(CrossCOM.Utilities.ILoggingProvider logger) : this() {
            if (logger != null) Logger = logger;
        }

        /// <summary>
        /// Subclasses call this once their transport is open. It resets the interpreter and the
        /// watchdog, then either just re-arms the timer when the worker thread is still alive, or
        /// starts a new worker and arms the timer.
        /// </summary>
        public virtual void CreateAndConnect() {
            interpreterState = InterpreterState.Idle;
            responseType = InterpreterResponseType.NONE;
            responseData.Clear();
            disconnectWatchdog = 0;

            if (receiveThread != null && receiveThread.IsAlive) {
                if (!refreshTimer.Enabled) {
                    refreshTimer.Interval = MIN_MS_BETWEEN_CMDS;
                    // Removing before adding keeps exactly one handler attached across repeated
                    // connects; without it, each tick would run CheckForDisconnect once per
                    // earlier connect.
                    refreshTimer.Elapsed -= refreshTimer_Elapsed; refreshTimer.Elapsed += refreshTimer_Elapsed;
                    refreshTimer.Enabled = true;
                }
                return;
            }

            receiveThread = new System.Threading.Thread(deviceCommunicationThreadWorker);
            // As a background thread, the worker does not keep the process alive on exit.
            receiveThread.IsBackground = true;
            receiveThread.Start();

            refreshTimer.Interval = MIN_MS_BETWEEN_CMDS;
            refreshTimer.Elapsed -= refreshTimer_Elapsed; refreshTimer.Elapsed += refreshTimer_Elapsed;
            refreshTimer.Enabled = true;
        }

        /// <summary>
        /// Runs on a timer thread. Any exception from CheckForDisconnect, including its
        /// connection-lost timeout, unhooks and stops the timer and raises ConnectionTimeout, so
        /// ticks stop until CreateAndConnect re-arms the timer.
        /// </summary>
        void refreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            try { CheckForDisconnect(); }
            catch {
                refreshTimer.Elapsed -= refreshTimer_Elapsed;
                refreshTimer.Enabled = false;
                ConnectionTimeout?.Invoke();
            }
        }

        /// <summary>
        /// Opens the send gate on every tick, but counts the watchdog only while auto refresh is
        /// on. The post-increment compare fires on the 21st tick with no data: ticks 1 to 20 raise
        /// the count from 0 to 20, and tick 21 sees 20, which is about 4.2 s at 200 ms per tick.
        /// </summary>
        void CheckForDisconnect() {
            timeToSendNextCommand = true;

            if (!autoRefreshDeviceInfo) return;

            if (disconnectWatchdog++ >= 20) {
                Logger.LogMessage("Receive thread detected communication timeout. Setting Hub as Disconnected...", CrossCOM.Utilities.LogEventLevel.Error);
                // The join lets the worker finish sending queued commands before
                // DisconnectAndNullify closes the transport; the exception that follows is what
                // the timer handler turns into ConnectionTimeout.
                exitReceiveThread = true;
                receiveThread.Join();
                DisconnectAndNullify();
                throw new System.TimeoutException("Connection Lost");
            }
        }

        /// <summary>
        /// Worker loop. Each pass sends at most one string when the gate is open, drains the bytes
        /// that have arrived into lines, then sleeps 25 ms, until exitReceiveThread is set.
        /// </summary>
        void deviceCommunicationThreadWorker() {
            receiveThreadRunning = true;
            exitReceiveThread = false;

            Logger.LogMessage("Entering async device communication thread", CrossCOM.Utilities.LogEventLevel.Debug);
            // A line can span several reads; incomingLine carries the unfinished part across
            // passes until its LF arrives.
            byte[] bytes = new byte[512];
            System.Text.StringBuilder incomingLine = new System.Text.StringBuilder();
            int bytesReceived = 0;

            try {
                while (!exitReceiveThread) {

                    if (timeToSendNextCommand) {

                        // If there are any pending command strings, send them one at a time.

                        if (pendingCommands.Count > 0) {
                            // Only one queued command goes out per gate opening, and the gate
                            // stays closed until the next timer tick.
                            pendingCommands.TryDequeue(out var c);
                            Logger.LogMessage("Now sending command: " + c, CrossCOM.Utilities.LogEventLevel.Debug);
                            SendCmdString(c);
                            timeToSendNextCommand = false;
                        }

                        // (AUTO REFRESH) Otherwise, check if auto refreshing and send next command.

                        else if (autoRefreshDeviceInfo) {
                            // STATUS1 and STATUS2 alternate, and after each sixth F2 status
                            // request one extra query follows. Counts 6, 12, 18, 24, 30 and 36
                            // lead to CONFIG1, CONFIG2, HUBINFO, TEMPCOMP1, TEMPCOMP2 and WIFIIP;
                            // 42 resets the count to 0 and leads to WIREDIP. Every extra query
                            // returns to STATUS1.
                            switch (autoRefreshState) {
                                case AutoRefreshState.STATUS1:
                                    // When either lock is still pending nothing is sent and the
                                    // state stays the same, but the gate is still closed below, so
                                    // the check repeats on the next tick.
                                    if (statusLock1.Complete && statusLock2.Complete) { statusLock1.Reset(); SendCmdString("<F1GETSTATUS>"); autoRefreshState = AutoRefreshState.STATUS2; }
                                    break;
                                case AutoRefreshState.STATUS2:
                                    if (statusLock1.Complete && statusLock2.Complete) {

                                        statusLock2.Reset(); SendCmdString("<F2GETSTATUS>"); statusUpdateCount++;

                                        if (statusUpdateCount == 6) { autoRefreshState = AutoRefreshState.CONFIG1; }
                                        else if (statusUpdateCount == 12) { autoRefreshState = AutoRefreshState.CONFIG2; }
                                        else if (statusUpdateCount == 18) { autoRefreshState = AutoRefreshState.HUBINFO; }
                                        else if (statusUpdateCount == 24) { autoRefreshState = AutoRefreshState.TEMPCOMP1; }
                                        else if (statusUpdateCount == 30) { autoRefreshState = AutoRefreshState.TEMPCOMP2; }
                                        else if (statusUpdateCount == 36) { autoRefreshState = AutoRefreshState.WIFIIP; }
                                        else if (statusUpdateCount == 42) { statusUpdateCount = 0; autoRefreshState = AutoRefreshState.WIREDIP; }
                                        else { autoRefreshState = AutoRefreshState.STATUS1; }
                                    }
                                    break;
                                case AutoRefreshState.CONFIG1:
                                    SendCmdString("<F1GETCONFIG>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.CONFIG2:
                                    SendCmdString("<F2GETCONFIG>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.HUBINFO:
                                    SendCmdString("<FHGETHUBINFO>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.WIFIIP:
                                    SendCmdString("<FHGETWIP>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.WIREDIP:
                                    SendCmdString("<FHGETHIP>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.TEMPCOMP1:
                                    SendCmdString("<F1GETTCI>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                                case AutoRefreshState.TEMPCOMP2:                                
                                    SendCmdString("<F2GETTCI>"); autoRefreshState = AutoRefreshState.STATUS1;
                                    break;
                            }

                            timeToSendNextCommand = false;
                        }
                    } // (AUTO REFRESH) END of auto refresh or queued command sending.

                    // Check for data waiting and proccess it to a buffer.
                    if (incomingDataAvailable != 0) {
                        bytesReceived = receiveIncomingData(ref bytes);
                        for (int count = 0; count < bytesReceived; count++) {
                            disconnectWatchdog = 0; // there was activity. Reset the disconnect watchdog
                            // 0x0A ends a line. Every other byte is appended as one character, so
                            // only single-byte text is carried through.
                            if (bytes[count] == 0x0A) {
                                processReceivedData(incomingLine.ToString());
                                incomingLine.Clear();
                            }
                            else incomingLine.Append((char)bytes[count]);
                        }
                    }

                    System.Threading.Thread.Sleep(RECEIVE_THREAD_SLEEP_TIME);
                }

                // Commands still queued when the link is closed, such as a save that waits for no
                // reply, go out first, one per MIN_MS_BETWEEN_CMDS.
                while (pendingCommands.Count > 0) {
                    System.Threading.Thread.Sleep(MIN_MS_BETWEEN_CMDS);
                    pendingCommands.TryDequeue(out var c);
                    SendCmdString(c);
                }
            }
            catch (System.Exception ex) {
                Logger.LogMessage($"An Exception was thrown in async receive thread worker. Ex: {ex.Message} Stack Trace: {ex.StackTrace}", CrossCOM.Utilities.LogEventLevel.Error);
            }
            finally {
                Logger.LogMessage("Exiting async device communication thread", CrossCOM.Utilities.LogEventLevel.Debug);
                receiveThreadRunning = false;
            }
        }

        /// <summary>
        /// Turns the polling cycle and the watchdog counting on or off together.
        /// </summary>
        public bool AutoRefreshDeviceInfo {
            get { return autoRefreshDeviceInfo; }
            set { autoRefreshDeviceInfo = value; Logger.LogMessage("AutoRefreshDeviceInfo set to" + value.ToString(), CrossCOM.Utilities.LogEventLevel.Debug); }
        }

        /// <summary>
        /// Returns at once when no thread was ever started. It joins only when the worker is still
        /// running, and the join waits for the queued commands to be flushed.
        /// </summary>
        protected void stopReceiveThread() {
            Logger.LogMessage("Stopping FocusLynx Receive thread", CrossCOM.Utilities.LogEventLevel.Debug);

            if (receiveThread == null) {
                return;
            }

            if (receiveThreadRunning) {
                exitReceiveThread = true;
                receiveThread.Join();
            }

            Logger.LogMessage("FocusLynx Receive thread stopped", CrossCOM.Utilities.LogEventLevel.Debug);
        }

        /// <summary>
        /// Feeds one line into the interpreter. In Idle a header line sets responseType, clears
        /// responseData and moves to WaitingForEnd; acknowledgement lines release waiters and error
        /// lines raise FirmwareErrorOccurred. Headers are tested with Contains in a fixed order, so
        /// a line holding "STATUS" never reaches the later tests.
        /// </summary>
        protected void processReceivedData(string incomingLine) {
            switch (interpreterState) {
                case InterpreterState.Idle:
                    // A bare "!" line is ignored.
                    if (incomingLine == "!") { break; }

                    if (incomingLine.Contains("STATUS")) {
                        // The header must be exactly seven characters with a digit last. For
                        // example, "STATUS1" gives focuser 1, while "STATUS12" or "STATUSX" are
                        // dropped.
                        if (incomingLine.Length != 7) { break; }
                        char s = incomingLine[6];
                        int focusNum = 0;
                        if (!int.TryParse(s.ToString(), out focusNum)) { break; }

                        if (focusNum == 1) {
                            // The lock is completed when the header arrives, not at END, so the
                            // next poll may be sent while this block's body is still coming in.
                            statusLock1.Complete = true;
                            responseType = InterpreterResponseType.STATUS1;
                        }
                        else if (focusNum == 2) {
                            statusLock2.Complete = true;
                            responseType = InterpreterResponseType.STATUS2;
                        }
                        else break;

                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine.Contains("CONFIG")) {
                        // Same seven-character rule as status, for example "CONFIG2" for focuser
                        // 2. No lock is involved.
                        if (incomingLine.Length != 7) { break; }
                        char c = incomingLine[6];
                        int focusNum = 0;
                        if (!int.TryParse(c.ToString(), out focusNum)) { break; }

                        if (focusNum == 1) {
                            responseType = InterpreterResponseType.CONFIG1;
                            interpreterState = InterpreterState.WaitingForEnd;
                        }
                        else if (focusNum == 2) {
                            responseType = InterpreterResponseType.CONFIG2;
                            interpreterState = InterpreterState.WaitingForEnd;
                        }
                        else break;

                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine.Contains("HUB INFO")) {
                        responseType = InterpreterResponseType.HUBINFO;
                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine.Contains("WIFI IP INFO")) {
                        responseType = InterpreterResponseType.WIFIIP;
                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine.Contains("HUB IP INFO")) {
                        responseType = InterpreterResponseType.WIREDIP;
                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine.Contains("SCAN INFO")) {
                        responseType = InterpreterResponseType.SCANINFO;
                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else if (incomingLine == "M") {
                        while (true) {
                            int count = pendingMoveAcks.Count;
                            if (count <= 0) { break; }

                            pendingMoveAcks.TryDequeue(out var dequeuedMREvent);
                            if (dequeuedMREvent != null) {
                                if (!dequeuedMREvent.TimeoutOccurred) {
                                    dequeuedMREvent.Set();
                                    dequeuedMREvent = null;
                                    break;
                                }
                                else dequeuedMREvent = null;
                            }
                            else break;
                        }
                        return;
                    }
                    else if (incomingLine == "SET") {
                        while (true) {
                            int count = pendingSetAcks.Count;
                            if (count <= 0) { break; }

                            pendingSetAcks.TryDequeue(out var dequeuedMREvent);
                            if (dequeuedMREvent != null) {
                                if (!dequeuedMREvent.TimeoutOccurred) {
                                    dequeuedMREvent.Set();
                                    dequeuedMREvent = null;
                                    break;
                                }
                                else dequeuedMREvent = null;
                            }
                            else break;
                        }
                        return;
                    }
                    else if (incomingLine == "HALTED") {
                        while (true) {
                            int count = pendingHaltAcks.Count;
                            if (count <= 0) { break; }

                            pendingHaltAcks.TryDequeue(out var dequeuedMREvent);
                            if (dequeuedMREvent != null) {
                                if (!dequeuedMREvent.TimeoutOccurred) {
                                    dequeuedMREvent.Set();
                                    dequeuedMREvent = null;
                                    break;
                                }
                                else dequeuedMREvent = null;
                            }
                            else break;
                        }
                        return;
                    }
                    else if (incomingLine == "H") {
                        while (true) {
                            int count = pendingHomeAcks.Count;
                            if (count <= 0) { break; }

                            pendingHomeAcks.TryDequeue(out var dequeuedMREvent);
                            if (dequeuedMREvent != null) {
                                if (!dequeuedMREvent.TimeoutOccurred) {
                                    dequeuedMREvent.Set();
                                    dequeuedMREvent = null;
                                    break;
                                }
                                else dequeuedMREvent = null;
                            }
                            else break;
                        }
                        return;
                    }

                    else if (incomingLine.Contains("ER=")) {
                        Logger.LogMessage("Firmware error code received: " + incomingLine, CrossCOM.Utilities.LogEventLevel.Error);
                        try { FirmwareErrorOccurred.Invoke(this, new FocuserDataReceivedEventArgs(new System.Collections.Generic.List<string>() { incomingLine })); } catch { }
                        break;
                    }
                    else if (incomingLine.Contains("ERROR ID =")) {
                        Logger.LogMessage("Gemini error code received: " + incomingLine, CrossCOM.Utilities.LogEventLevel.Error);
                        try { FirmwareErrorOccurred.Invoke(this, new FocuserDataReceivedEventArgs(new System.Collections.Generic.List<string>() { incomingLine })); } catch { }
                        break;
                    }
                    else if (incomingLine.Contains("TEMP COMP")) {
                        // Ten characters with a digit last, for example "TEMP COMP1" for focuser
                        // 1.
                        if (incomingLine.Length != 10) { break; }
                        char d = incomingLine[9];
                        int focusNum = 0;
                        if (!int.TryParse(d.ToString(), out focusNum)) { break; }

                        if (focusNum == 1) {
                            responseType = InterpreterResponseType.TEMPCOMP1;
                            interpreterState = InterpreterState.WaitingForEnd;
                        }
                        else if (focusNum == 2) {
                            responseType = InterpreterResponseType.TEMPCOMP2;
                            interpreterState = InterpreterState.WaitingForEnd;
                        }
                        else break;

                        interpreterState = InterpreterState.WaitingForEnd;
                        responseData.Clear();
                        break;
                    }
                    else break;
                case InterpreterState.WaitingForEnd:
                    // END raises the event for the current responseType with the collected lines,
                    // resets the watchdog and returns to Idle. The handler runs on the worker
                    // thread, so a slow handler delays both sending and reading.
                    if (incomingLine == "END") {
                        switch (responseType) {
                            case InterpreterResponseType.CONFIG1:
                                disconnectWatchdog = 0;
                                Config1Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.CONFIG2:
                                disconnectWatchdog = 0;
                                Config2Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.STATUS1:
                                disconnectWatchdog = 0;
                                Status1Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.STATUS2:
                                disconnectWatchdog = 0;
                                Status2Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.HUBINFO:
                                disconnectWatchdog = 0;
                                HubInfoReceived.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.WIFIIP:
                                disconnectWatchdog = 0;
                                WiFiIPSettingsReceived.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.WIREDIP:
                                disconnectWatchdog = 0;
                                WiredIPSettingsReceived.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.TEMPCOMP1:
                                disconnectWatchdog = 0;
                                TempComp1Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.TEMPCOMP2:
                                disconnectWatchdog = 0;
                                TempComp2Received.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.SCANINFO:
                                disconnectWatchdog = 0;
                                ScanResultReceived.Invoke(this, new FocuserDataReceivedEventArgs(responseData));
                                break;
                            case InterpreterResponseType.NONE:
                                break;
                        }
                        interpreterState = InterpreterState.Idle;
                        break;
                    }
                    else {
                        // Example: the 26th body line makes the count 26, which is over 25, so the
                        // state drops to Idle. Later lines of that block are then tested as
                        // headers, and the partial data is cleared at the next header.
                        responseData.Add(incomingLine);
                        if (responseData.Count > MAX_RESPONSE_LINE_COUNT) interpreterState = InterpreterState.Idle;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Queues the command for the worker and, when given, queues the event on the list for its
        /// acknowledgement kind. Events whose Command is none of M, SET, H or HALTED are not queued
        /// and are never signalled from here.
        /// </summary>
        public void SendString(string p, FocuserManualResetEvent responseEvent) {
            pendingCommands.Enqueue(p);

            if (responseEvent != null) {
                if (responseEvent.Command == CmdResponseOptions.M) {
                    pendingMoveAcks.Enqueue(responseEvent);
                }
                else if (responseEvent.Command == CmdResponseOptions.SET) {
                    pendingSetAcks.Enqueue(responseEvent);
                }
                else if (responseEvent.Command == CmdResponseOptions.H) {
                    pendingHomeAcks.Enqueue(responseEvent);
                }
                else if (responseEvent.Command == CmdResponseOptions.HALTED) {
                    pendingHaltAcks.Enqueue(responseEvent);
                }
            }
            return;
        }

        public abstract bool IsConnected { get; }

        /// <summary>
        /// Implementations stop auto refresh and the worker thread before releasing the transport.
        /// </summary>
        public abstract void DisconnectAndNullify();

        public string[] AvailibleConnectionStrings { get; }

        public abstract void SendCmdString(string s);

        /// <summary>
        /// Number of bytes that can be read without blocking; the worker reads only when this is
        /// non-zero.
        /// </summary>
        protected abstract int incomingDataAvailable { get; }

        /// <summary>
        /// Fills the buffer from the transport and returns the byte count used by the worker's
        /// loop.
        /// </summary>
        protected abstract int receiveIncomingData(ref byte[] bytes);

    }

}
namespace TorriTor {

    /// <summary>
    /// Builds a lookup from "key = value" lines; lines without the separator are skipped. Example:
    /// "A = 5" stores key "A" with value "5", and "a = b = c" keeps only "b". A repeated key makes
    /// Add throw, which is rethrown as KeyNotFoundException naming the line.
    /// </summary>
    class DataParser {
        readonly System.Collections.Generic.Dictionary<string, string> myDataDictionary = new System.Collections.Generic.Dictionary<string, string>();

        internal DataParser(System.Collections.Generic.List<string> data, string splitString = " = ") {
            // A null separator falls back to " = ".
            if (splitString == null) splitString = " = ";
            foreach (string i in data) {
                if (i.Contains(splitString)) {
                    try { myDataDictionary.Add(i.Split(new string[] { splitString }, System.StringSplitOptions.None)[0], i.Split(new string[] { splitString }, System.StringSplitOptions.None)[1]); }
                    catch { throw new System.Collections.Generic.KeyNotFoundException("Parsing error. Incorrect data format.\n" + i); }
                }
            }
        }

        /// <summary>
        /// Returns null for a missing key. A null key makes ContainsKey throw, which the catch also
        /// turns into null.
        /// </summary>
        internal string GetDataFromKey(string key) {
            try {
                if (myDataDictionary.ContainsKey(key)) {
                    myDataDictionary.TryGetValue(key, out string value);
                    return value;
                }
                else return null;
            }
            catch { return null; }

        }

    }

}
namespace TorriTor {

    /// <summary>
    /// TCP transport. The socket is created per connect and read by the worker thread through
    /// Available and Receive.
    /// </summary>
    public class EthernetCommunicatorAsync : FocusLynx.DataTypes.HubCommunicatorAsync, FocusLynx.DataTypes.ICommunicatorAsync {
        System.Net.Sockets.Socket mySocket;

        /// <summary>
        /// The address and port are parsed here, so malformed strings throw FormatException from
        /// the constructor.
        /// </summary>
        public EthernetCommunicatorAsync(string ipAddress, string portNum, CrossCOM.Utilities.ILoggingProvider logger = null) : base(logger) {
            Logger.LogMessage("Creating EthernetCommunicatorAsync instance using IP Address: " + ipAddress + " and port: " + portNum, CrossCOM.Utilities.LogEventLevel.Information);
            EthernetEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipAddress), int.Parse(portNum));
        }

        /// <summary>
        /// Opens the socket and waits up to 5 s for the connect. On failure it closes the socket
        /// and throws TimeoutException; on success the base call starts the worker and timer.
        /// Resetting the event first stops a signal left over from an earlier attempt from ending
        /// the wait early.
        /// </summary>
        public override void CreateAndConnect() {
            Logger.LogMessage("Attempting to CreateAndConnect Ethernet socket", CrossCOM.Utilities.LogEventLevel.Debug);
            connectResetEvent.Reset();

            mySocket = null;
            Logger.LogMessage("Creating New TCP socket object", CrossCOM.Utilities.LogEventLevel.Debug);
            mySocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            // A ReceiveTimeout of 0 means Receive waits without limit; the worker calls it only
            // when Available is non-zero.
            mySocket.ReceiveTimeout = 0;

            Logger.LogMessage("Attempting to endpoint: IP Address: " + EthernetEndPoint.Address + " and port: " + EthernetEndPoint.Port, CrossCOM.Utilities.LogEventLevel.Debug);
            mySocket.BeginConnect(EthernetEndPoint, new System.AsyncCallback(connectCallback), new object());

            // Mono binds the local end point only once the connect completes, so it may still be
            // null here.
            Logger.LogMessage("Attempting to connect from: " + mySocket.LocalEndPoint, CrossCOM.Utilities.LogEventLevel.Debug);

            // The wait's return value is not used; the socket's Connected state decides the
            // outcome either way.
            connectResetEvent.WaitOne(5000);

            if (!mySocket.Connected) {
                Logger.LogMessage("Ethernet connection attempt timed out", CrossCOM.Utilities.LogEventLevel.Error);
                mySocket.Close();
                mySocket = null;
                throw new System.TimeoutException("Connection attempt timed out.");
            }

            base.CreateAndConnect();
        }

        /// <summary>
        /// Runs on a thread-pool thread and signals the event whether or not the connect succeeded,
        /// so a refused connection wakes the waiter before the 5 s are up.
        /// </summary>
        void connectCallback(System.IAsyncResult res) {
            Logger.LogMessage("connectCallback method entered", CrossCOM.Utilities.LogEventLevel.Debug);
            if (mySocket != null && mySocket.Connected) mySocket.EndConnect(res);
            connectResetEvent.Set();
        }

        /// <summary>
        /// Order matters: auto refresh is turned off first so the watchdog stops counting, and the
        /// worker is joined so queued commands are flushed before the socket is closed. A null
        /// socket, meaning it is already disconnected, returns after the thread is stopped.
        /// </summary>
        public override void DisconnectAndNullify() {
            AutoRefreshDeviceInfo = false;
            stopReceiveThread();
            Logger.LogMessage("Disconnecting and Nulling tcp socket object", CrossCOM.Utilities.LogEventLevel.Debug);

            if (mySocket == null) {
                return;
            }
            mySocket.Close();
            mySocket = null;
        }

        public override bool IsConnected {
            // Both the socket and the worker thread must be up; after the worker exits on an
            // exception, this reports false even while the socket still shows connected.
            get { return mySocket == null ? false : mySocket.Connected && receiveThreadRunning; }
        }

        public override void SendCmdString(string s) {
            // Encoding.ASCII turns characters outside ASCII into '?'. Send blocks until the bytes
            // are handed to the socket.
            byte[] arr = System.Text.Encoding.ASCII.GetBytes(s);
            mySocket.Send(arr);
            Logger.LogMessage("Sent Ethernet command: " + s, CrossCOM.Utilities.LogEventLevel.Information);
        }

        public static string[] AvailibleConnectionStrings { get; }

        /// <summary>
        /// Bytes already buffered by the socket; reading it does not block.
        /// </summary>
        protected override int incomingDataAvailable { get { return mySocket.Available; } }

        protected override int receiveIncomingData(ref byte[] bytes) {
            // Reads at most the buffer's length, which is 512 bytes from the worker; the count
            // returned bounds the worker's line-splitting loop.
            return mySocket.Receive(bytes);
        }
    }

}
