/*
 * Represents one of a hub's two focusers. It caches the latest configuration, status and
 * temperature-compensation snapshots parsed from hub replies, and turns property sets and method
 * calls into angle-bracketed command strings sent through the shared HubRev3. Getters read only
 * these cached snapshots, so they change only when a Parse handler replaces a snapshot and signals
 * its AutoResetEvent. Most setters validate their argument and send a command without touching the
 * cache. Move, home, halt and center block the caller until the hub answers or the hub's response
 * timeout passes.
 */
namespace TorriTor
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Globalization;
    using CrossCOM.Utilities;
    using FocusLynx.DataTypes;

    // For the FocusLynx F2 Focuser
    public class Focuser
    {
        /// <summary>
        /// Text form of the focuser number; the settings keys in GetTempCoeffName,
        /// SetTempCoeffName, GetTempOffset and SetTempOffset are built from the same ToString
        /// result.
        /// </summary>
        public string         FocuserNumber { get { return this.focuserNumber.ToString(); } }

        /// <summary>
        /// Every command below uses the F1 prefix when this equals FocuserNumber.ONE and the F2
        /// prefix for any other value.
        /// </summary>
        private readonly FocuserNumber focuserNumber;

        /// <summary>
        /// Each event is set only after a reply of its kind parses successfully. Being auto-reset,
        /// each signal releases one waiting thread.
        /// </summary>
        internal AutoResetEvent   ConfigReceivedEvent  = new AutoResetEvent(false);
        internal AutoResetEvent   StatusReceivedEvent  = new AutoResetEvent(false);
        internal AutoResetEvent   TempCompReceivedEvent= new AutoResetEvent(false);

        /// <summary>
        /// The constructor seeds these with default snapshots, and the Parse handlers replace them
        /// whole. Getters therefore work before the first reply, returning placeholder values.
        /// </summary>
        internal FocuserConfig    LastFocuserConfig    { get; private set; }
        internal FocuserStatus    LastFocuserStatus    { get; private set; }
        internal FocuserTempComp LastFocuserTempComp { get; private set; }
        private HubRev3 InternalHub { get; set; }

        /// <summary>
        /// Counts consecutive parse failures and is shared by all three Parse handlers, so failures
        /// of different reply types add up. Any successful parse resets it to zero.
        /// </summary>
        int FailCounter;

        /// <summary>
        /// Snapshots are seeded before anything reads them. Then TempOffset is loaded from
        /// settings; text that does not parse is only logged, and TempOffset keeps its current
        /// value.
        /// </summary>
        internal Focuser(FocuserNumber n, HubRev3 hub)
        {
            this.focuserNumber = n;
            this.InternalHub = hub;
            this.LastFocuserConfig = new FocuserConfig();
            this.LastFocuserStatus = new FocuserStatus();
            this.LastFocuserTempComp = new FocuserTempComp();
            this.InternalHub.LoggingStorage.LogMessage("Constructing NON-STATIC HubFocuser class instance " + n.ToString(), LogEventLevel.Verbose);
            try
            {
                // Parsed with the invariant culture, matching the format in which SetTempOffset
                // stores the value.
                this.TempOffset = Double.Parse(this.GetTempOffset(), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception exp)
            {
                this.InternalHub.LoggingStorage.LogMessage(exp.Message, LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Handles a complete config reply. Format-type failures are logged and swallowed, keeping
        /// the previous snapshot and leaving ConfigReceivedEvent unset. The failures matched are
        /// the parser's message, FormatException, ArgumentNullException and NullReferenceException.
        /// Other exceptions are rethrown at once.
        /// </summary>
        internal void ParseConfigData(object sender, EventArgs e)
        {
            // We know all of the data is there
            List<string> data = ((FocuserDataReceivedEventArgs)e).ReceivedLines;
            try
            {
                LastFocuserConfig = new FocuserConfig(data);
            }
            catch (Exception exp)
            {
                InternalHub.LoggingStorage.LogMessage(exp);
                if (exp.Message.Contains("Parsing error. Incorrect data format.") || exp is FormatException|| exp is ArgumentNullException || exp is NullReferenceException)
                {
                    // Pre-increment: failures one to four return quietly, but the fifth rethrows
                    // (4 becomes 5, and 5 > 4). Every later failure also rethrows until a parse
                    // succeeds.
                    if (++FailCounter > 4) { throw; }
                    return;
                }
                throw;
            }

            // The counter is reset only after the snapshot is replaced, and waiters are woken last
            // so they see the new data.
            FailCounter = 0;
            ConfigReceivedEvent.Set();
        }

        /// <summary>
        /// Follows the same failure policy as ParseConfigData and shares FailCounter with it. A
        /// success replaces LastFocuserStatus and signals StatusReceivedEvent.
        /// </summary>
        internal void ParseStatusData(object sender, EventArgs e)
        {
            // We know all of the data is there
            List<string> data = ((FocuserDataReceivedEventArgs)e).ReceivedLines;
            try
            {
                LastFocuserStatus = new FocuserStatus(data);
            }
            catch(Exception exp)
            {
                InternalHub.LoggingStorage.LogMessage(exp);
                if (exp.Message.Contains("Parsing error. Incorrect data format.") || exp is FormatException || exp is ArgumentNullException || exp is NullReferenceException)
                {
                    if(++FailCounter > 4) { throw; }
                    return;
                }
                throw;
            }
            
            FailCounter = 0;
            StatusReceivedEvent.Set();
        }

        /// <summary>
        /// Uses the same counting as the other handlers. Its swallow list is the parser's message,
        /// ArgumentNullException and NullReferenceException; any other exception is rethrown
        /// immediately.
        /// </summary>
        internal void ParseTempCompData(object sender, EventArgs e)
        {
            // We know all of the data is there
            List<string> data = ((FocuserDataReceivedEventArgs)e).ReceivedLines;
            try
            {
                LastFocuserTempComp = new FocuserTempComp(data);
            }
            catch (Exception exp)
            {
                InternalHub.LoggingStorage.LogMessage(exp);
                if (exp.Message.Contains("Parsing error. Incorrect data format.") || exp is ArgumentNullException || exp is NullReferenceException)
                {
                    if(++FailCounter > 4) { throw; }
                    return;
                }
                throw;
            }

            FailCounter = 0;
            TempCompReceivedEvent.Set();
        }

        /// <summary>
        /// Set's the device nickname
        /// </summary>
        /// <param name="newName">Echos 16 characters or less Cannot contain characters &lt; or &gt;</param>
        private void SetDeviceNickname(string newName)
        {
            // Accepts 1 to 16 characters without '<' or '>', the characters that frame every
            // command string. For example, "Main" becomes "<F1SCNNMain>" for focuser one.
            if (newName.Length > 16)
                throw new ArgumentException("The device nickname must be less than or equal to 16 characters in length.");
            if(newName.Length < 1)
                throw new ArgumentException("The device nickname must be at least one character in length.");
            if (newName.Contains("<") || newName.Contains(">"))
                throw new ArgumentException("The device nickname cannot contain the characters '<' or '>'.");

            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCNN" : "<F2SCNN";
            cmdString += newName + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting device nickname");
        }

        /// <summary>
        /// Sets the device type
        /// </summary>
        /// <param name="newType">Single character from the list OFRSTZ. Use Z for unknown.</param>
        private void SetDeviceType(string newType)
        {
            // Only the first character is tested against O, F, R, S, T and Z, and the whole string
            // is then appended, so "F" sends "<F1SCDTF>". An empty string throws
            // IndexOutOfRangeException at this index.
            if ((newType[0] != 'O') && 
                (newType[0] != 'F') && 
                (newType[0] != 'R') && 
                (newType[0] != 'S') && 
                (newType[0] != 'T') && 
                (newType[0] != 'Z'))
                    throw new ArgumentException("Invalid Device Type"); 
        
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCDT" : "<F2SCDT";
            cmdString += newType + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting device type");
        }

        ///<summary>
        /// Public interface for setting the LED brightness
        ///</summary>
        private void SetLEDBrightness(int newVal)
        {
            //echo LED Brightness 001-100.  001 is off.
            if (newVal < 0)
                throw new ArgumentOutOfRangeException(newVal + " is out of range. LED Brightness must be greater than zero");
            if (newVal > 100)
                throw new ArgumentOutOfRangeException(newVal + " is out of range. LED Brightness must be less than or equal to 100");
            // Compares only against the cached config, so the command is skipped whenever the last
            // parsed snapshot already holds this value.
            if (newVal == this.LastFocuserConfig.LedBrightness)
                return;

            // Uses the hub-level FH prefix instead of F1 or F2, so the result does not depend on
            // focuserNumber. Three-digit padding turns 5 into "<FHSCLB005>".
            string cmdString = "<FHSCLB" + newVal.ToString("000") + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting LED Brightness");
        }

        /// <summary>
        /// Enabled true or false
        /// </summary>
        private void SetBacklashCompEnabled(bool enable)
        {
            // No command is sent when the cached flag already matches. Otherwise 1 enables and 0
            // disables, as in "<F1SCBE1>".
            if (enable == this.BacklashCompEnabled)
                return;
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCBE" : "<F2SCBE";
            if (enable)
                cmdString += "1>";
            else
                cmdString += "0>";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting backlash compensation enabled flag");
        }

        private void SetBacklashCompSteps(uint newValue)
        {
            if (newValue == this.LastFocuserConfig.BacklashCompSteps)
                return;

            if (newValue > 255)
                throw new ArgumentOutOfRangeException(newValue + " is out of range. Backlash comp steps must be between 0 and 255");
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCBS" : "<F2SCBS";
            // Padded to at least two digits: 7 sends "<F1SCBS07>" and 200 sends "<F1SCBS200>". The
            // equality check above runs before the range check, so a value equal to the cache
            // returns without validation.
            cmdString += newValue.ToString("00") + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting backlash compensation steps");
        }

        /// <summary>
        /// Enabled true or false
        /// </summary>
        private void SetTempCompEnabled(bool enabled)
        {
            // Enabling is refused while the cached device type equals HubRev3.NoDeviceType.
            // Disabling is sent whatever the type.
            if (this.DeviceType == HubRev3.NoDeviceType & enabled)
                throw new InvalidOperationException("Cannot turn temperature compensation on with an unknown device type. Set your device type in the Setup Dialog");
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCTE" : "<F2SCTE";
            if (enabled)
                cmdString += "1>";
            else
                cmdString += "0>";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting temp comp enabled flag");
        }

        /// <summary>
        /// char from Set{}
        /// </summary>
        private void SetTempCompMode(string mode)
        {
            // Expects exactly one letter from A to E, sent unchanged; "C" sends "<F1SCTMC>".
            if (mode.Length != 1)
                throw new ArgumentException("SetTempCompMode expects exactly one parameter. " + mode.Length + " parameters were received.");
            char c = mode[0];
            if (c < 'A' || c > 'E')
                throw new ArgumentOutOfRangeException("SetTempCompMode expects a mode between 'A' and 'E'. Received parameter = " + c);
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCTM" + c + ">" : "<F2SCTM" + c + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting temp comp mode");
        }

        /// <summary>
        /// Always sends, without comparing against the cached TempCompAtStart.
        /// </summary>
        private void SetTempCompAtStart(bool enabled)
        {
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCTS" : "<F2SCTS";
            if (enabled)
                cmdString += "1>";
            else
                cmdString += "0>";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "settings temp comp at start flag");
        }

        /// <summary>
        /// Public interface for manipulating NumberOfSteps
        /// </summary>
        public void SetCurrentPosition(int newPos)
        {
            // Syncs the reported position without a range beyond 0 to the cached MaxPosition.
            // Six-digit padding turns 123 into "<F1SCCP000123>".
            if ((newPos < 0) || (newPos > this.LastFocuserConfig.MaxPosition))
                throw new ArgumentOutOfRangeException("The requested position (" + 
                    newPos + ") is outside of the acceptable range( 0 - " + this.LastFocuserConfig.MaxPosition + ")");
            this.InternalHub.LoggingStorage.LogMessage("Syncing focuser position to " + newPos, LogEventLevel.Verbose);
        
            //echo   echo <F1CCP000123> Echos back the current position and can be sent while homing. Also accepte <FxSCCP123>
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCCP" : "<F2SCCP";
            cmdString += newPos.ToString("000000");
            cmdString += ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting current position");
        }

        ///<summary>
        /// Resets the device to the hardware defaults
        ///</summary>
        public void FocuserResetDefaults()
        {
            //Send To All Focusers: <RESET> no parameters OR <FxRESET>
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1RESET>" : "<F2RESET>";
            // Sent with the SET option like the setters. The cached snapshots are not refreshed
            // here.
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "Resetting to factory defaults");
        }

        /// <summary>
        /// Passing null instead of a response option means nothing is awaited and the method
        /// returns at once. LastFocuserConfig changes only when ParseConfigData later handles a
        /// reply, and ConfigReceivedEvent can be waited on for that.
        /// </summary>
        public void RefreshConfigNow()
        {                   
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1GETCONFIG>" : "<F2GETCONFIG>";
            this.InternalHub.SendCommand(cmdString, null);
        }

        /// <summary>
        /// Same non-blocking pattern; results reach LastFocuserStatus through ParseStatusData.
        /// </summary>
        public void RefreshStatusNow()
        {
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1GETSTATUS>" : "<F2GETSTATUS>";
            this.InternalHub.SendCommand(cmdString, null);
        }

        /// <summary>
        /// Same non-blocking pattern for the temperature-compensation snapshot, which supplies
        /// StepSize and the intercepts.
        /// </summary>
        public void RefreshTCINow()
        {
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1GETTCI>" : "<F2GETTCI>";
            this.InternalHub.SendCommand(cmdString, null);
        }

        /// <summary>
        /// Public interface for moving a focuser
        /// </summary>
        public void MoveAbsolute(int newPos)
        {
            // The position must lie between 0 and the cached MaxPosition. For example, 1500
            // becomes "<F1MA001500>".
            if (newPos < 0)
                throw new ArgumentOutOfRangeException("Invalid Position Request. This focuser cannot move below 0 steps");
            // The upper bound is the cached MaxPosition, and the device-type check runs only after
            // both range checks pass.
            if ((newPos) > this.MaxPosition)
                throw new ArgumentOutOfRangeException("Invalid Position Request. This focuser cannot move beyond " + this.LastFocuserConfig.MaxPosition + " steps");
            if (this.DeviceType == HubRev3.NoDeviceType)
                throw new InvalidOperationException("Cannot move with an unknown device type. Set your device type in the Setup Dialog");

            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1MA" : "<F2MA";
            cmdString += newPos.ToString().PadLeft(6, '0') + ">";
            try
            {
                this.InternalHub.LoggingStorage.LogMessage("Sending Move Absolute Command " + cmdString, LogEventLevel.Verbose);
                // The event carries the expected response kind M. The caller blocks for up to
                // HubRev3.CMD_RESPONSE_TIMEOUT.
                FocuserManualResetEvent manualEvent = new FocuserManualResetEvent(CmdResponseOptions.M);
                this.InternalHub.SendCommand(cmdString, manualEvent);
                // A signal within the timeout clears the hub's timeout count, so only consecutive
                // timeouts accumulate there.
                if (manualEvent.WaitOne(HubRev3.CMD_RESPONSE_TIMEOUT))
                { this.InternalHub.ClearTimeoutCount(); }
                else
                {
                    // On timeout the event is flagged and the hub's timeout handling runs; this
                    // method itself raises nothing for a timeout.
                    manualEvent.SetTimeoutOccurred();
                    this.InternalHub.HandleTimeoutEvent();
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Turns on motors, brings offensive edge of IS to prox sensor, then backs off 100 steps. 
        /// Echos if a vaild position move of &lt;F1M123456&gt; or &lt;F2M123456&gt; Syncs if starts with &lt;F1S123456&gt; &lt;F2S123456&gt; 
        /// while the focuser is not busy
        /// </summary>
        public void Home()
        {
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1HOME>" : "<F2HOME>";
            try
            {
                // Same wait pattern as MoveAbsolute, but it expects an H response and has no range
                // or device-type checks.
                FocuserManualResetEvent manualEvent = new FocuserManualResetEvent(CmdResponseOptions.H);
                this.InternalHub.SendCommand(cmdString, manualEvent);
                if(manualEvent.WaitOne(HubRev3.CMD_RESPONSE_TIMEOUT)) 
                { this.InternalHub.ClearTimeoutCount();}
                else
                { 
                    manualEvent.SetTimeoutOccurred(); 
                    this.InternalHub.HandleTimeoutEvent();
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// send HALT to stop this focuser
        /// </summary>
        public void Halt()
        {
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1HALT>" : "<F2HALT>";
            try
            {
                // Expects a HALTED response and skips the device-type check, so it is sent
                // whatever the cached device type is.
                FocuserManualResetEvent manualEvent = new FocuserManualResetEvent(CmdResponseOptions.HALTED);
                this.InternalHub.SendCommand(cmdString, manualEvent);
                if(manualEvent.WaitOne(HubRev3.CMD_RESPONSE_TIMEOUT)) 
                { this.InternalHub.ClearTimeoutCount();}
                else
                { 
                    manualEvent.SetTimeoutOccurred(); 
                    this.InternalHub.HandleTimeoutEvent();
                }
            }
            catch { throw; }
        }

        ///<summary>
        /// Moves a focuser to the middle of it's curve
        ///</summary>
        public void Center()
        {
            // Refuses an unknown device type like MoveAbsolute and waits for the same M response
            // kind.
            if (this.DeviceType == HubRev3.NoDeviceType)
                throw new InvalidOperationException("Cannot move with an unknown device type. Set your device type in the Setup Dialog");
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1CENTER>" : "<F2CENTER>";
            try
            {
                FocuserManualResetEvent manualEvent = new FocuserManualResetEvent(CmdResponseOptions.M);
                this.InternalHub.SendCommand(cmdString, manualEvent);
                if(manualEvent.WaitOne(HubRev3.CMD_RESPONSE_TIMEOUT)) 
                { this.InternalHub.ClearTimeoutCount();}
                else
                { 
                    manualEvent.SetTimeoutOccurred(); 
                    this.InternalHub.HandleTimeoutEvent();
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Reads the coefficient for mode A to E from the cached config snapshot. The range check
        /// leaves the default branch unreachable, and the initial placeholder snapshot yields 0 for
        /// every mode.
        /// </summary>
        public int GetTempCoeffValue(char index)
        {
            if (index < 'A' || index > 'E')
                throw new ArgumentOutOfRangeException("The temperature compensation mode must be between 'A' and 'E'. Mode given = " + index);
            int ret = 0;
            switch (index)
            {
                case 'A':
                    ret = this.LastFocuserConfig.TempCompA; break;

                case 'B':
                    ret = this.LastFocuserConfig.TempCompB; break;

                case 'C':
                    ret = this.LastFocuserConfig.TempCompC; break;

                case 'D':
                    ret = this.LastFocuserConfig.TempCompD; break;

                case 'E':
                    ret = this.LastFocuserConfig.TempCompE; break;
                default:
                    break;
            }
            return ret;
        }

        #region LastFocuserTempComp Accessors

        /// <summary>
        /// Sends a sign, then the magnitude padded to four digits: ('B', -37) becomes
        /// "&lt;F1SCTCB-0037&gt;" and ('A', 250) becomes "&lt;F1SCTCA+0250&gt;". The ±9999 range
        /// keeps the magnitude within four digits.
        /// </summary>
        public void SetTempCoeffValue(char mode, int value)
        {
            if (mode < 'A' || mode > 'E')
                throw new ArgumentOutOfRangeException("SetTempCoeffValue requires a mode parameter between 'A' and 'E'. " + mode + " was received.");
            if (value < -9999 || value > 9999)
                throw new ArgumentOutOfRangeException("SetTempCoeffValue requires a new value between -9999 and 9999. " + value + " was received.");

            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SCTC" + mode.ToString() : "<F2SCTC" + mode.ToString();
            cmdString += (value < 0) ? '-' : '+';
            // The sign is appended first and the value made positive afterwards, so ToString emits
            // no second minus.
            if (value < 0)
                value *= -1;
            cmdString += value.ToString().PadLeft(4, '0') + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting Temp Coefficient Value");
        }

        ///<summary>
        /// Tells what an arbitrary coefficient value is called so that we can use more descriptive
        /// names in the user interface.
        ///</summary>
        public string GetTempCoeffName(char index)
        {
            if (index < 'A' || index > 'E')
                throw new ArgumentOutOfRangeException("GetTempCoeffName requires a mode parameter between 'A' and 'E'. Received a value of " + index);

            // Names exist only in local settings, keyed by focuser and mode, and are never sent to
            // the device. An unset name falls back to text such as "Mode A".
            string ret = this.InternalHub.SettingsStorage.GetSetting("Focuser-" + this.focuserNumber.ToString() + " Temp Coefficient Name " + index);
            if (ret == null)
                ret = "Mode " + index;
            return ret;
        }

        /// <summary>
        /// Uses the same sign-and-magnitude format as SetTempCoeffValue, but with the SETINT
        /// command and six-digit padding: ('A', 1234) sends "&lt;F1SETINTA+001234&gt;".
        /// </summary>
        public void SetTempCompInterceptValue(char mode, int value)
        {
            if (mode < 'A' || mode > 'E')
                throw new ArgumentOutOfRangeException("SetTempCoeffValue requires a mode parameter between 'A' and 'E'. " + mode + " was received.");
            if (value < -32766 || value > 32766)
                throw new ArgumentOutOfRangeException("In order for Temperature Compensation at Start auto focus feature to function the intercept (the focuser position at 0C) must fall between -32766 and 32766. " +
                    "Regular temperature compensation is unaffected. The intercept value of " + value + " was received.");

            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SETINT" + mode.ToString() : "<F2SETINT" + mode.ToString();
            cmdString += (value < 0) ? '-' : '+';
            if (value < 0)
                value *= -1;
            cmdString += value.ToString().PadLeft(6, '0') + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting Temp Comp Intercept Value");
        }

        /// <summary>
        /// Reads the intercepts from the temperature-compensation snapshot (the GETTCI reply), not
        /// from the config snapshot.
        /// </summary>
        public int GetTempCompInterceptValue(char index)
        {
            if (index < 'A' || index > 'E')
                throw new ArgumentOutOfRangeException("The temperature compensation mode must be between 'A' and 'E'. Mode given = " + index);
            int ret = 0;
            switch (index)
            {
                case 'A':
                    ret = this.LastFocuserTempComp.TempIntA; break;

                case 'B':
                    ret = this.LastFocuserTempComp.TempIntB; break;

                case 'C':
                    ret = this.LastFocuserTempComp.TempIntC; break;

                case 'D':
                    ret = this.LastFocuserTempComp.TempIntD; break;

                case 'E':
                    ret = this.LastFocuserTempComp.TempIntE; break;
                default:
                    break;
            }
            return ret;
        }

        public double StepSize
        {
            // The getter reads the temperature-compensation snapshot. The setter sends the new
            // size and then requests that snapshot again.
            get { return this.LastFocuserTempComp.Stepsize; }
            set { SetStepSize(value); }
        }

        /// <summary>
        /// Encodes microns in units of 0.0001 as five digits: 2.5 gives 25000, sending
        /// "&lt;F1SETFSS25000&gt;", and 0.0042 gives "00042". Convert.ToUInt16 rounds to the
        /// nearest integer and throws OverflowException for a negative product.
        /// </summary>
        private void SetStepSize(double newStepSize)
        { 
            // Max step size: 6.5535
            // Step size resolution: 0.0001
            if ((newStepSize * 10000) > 65535)
                throw new ArgumentOutOfRangeException("The maximum allowed step size is 6.5535 microns. Received value of " + newStepSize);
            UInt16 adjustedNum = Convert.ToUInt16(newStepSize * 10000);
            string cmdString = (focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SETFSS" : "<F2SETFSS";
            cmdString +=  adjustedNum.ToString().PadLeft( 5, '0') + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting StepSize Value");
            // Requested because the cached StepSize comes only from the TCI reply; until that
            // reply is parsed, the getter still returns the old size.
            this.RefreshTCINow();
        }

        public void SetTempCoeffName(char mode, string newName)
        {
            if (mode < 'A' || mode > 'E')
                throw new ArgumentOutOfRangeException("SetTempCoeffName requires a mode parameter between 'A' and 'E'. " + mode + " was received.");

            // Stored only in local settings; no command goes to the device.
            this.InternalHub.SettingsStorage.SetSetting("Focuser-" + this.focuserNumber.ToString() + " Temp Coefficient Name " + mode, newName);
        }

        #endregion

        /// <summary>
        /// Validates the stored offset by parsing it in the invariant culture. A missing or
        /// unparseable value makes decimal.Parse throw, and the catch resets both the stored offset
        /// and TempOffset to 0. A value above 9999 only produces a console message.
        /// </summary>
        public string GetTempOffset()
        {
            try
            {
                if (decimal.Parse(this.InternalHub.SettingsStorage.GetSetting("Focuser-" + this.focuserNumber.ToString() + " Temp Offset"), CultureInfo.InvariantCulture) > 9999)
                {
                    Console.WriteLine("Very large offset loaded");
                }
            }
            catch
            {
                this.SetTempOffset(0);
            }
            // Read again after any reset, and returned as text, with "0" when the setting is still
            // null.
            string val = this.InternalHub.SettingsStorage.GetSetting("Focuser-" + this.focuserNumber.ToString() + " Temp Offset");
            if (val == null)
                val = "0";
            return val;
        }

        /// <summary>
        /// Sets an offset to be applied to the ComputerTempC property.
        /// </summary>
        /// <param name="offset">A decimal within 10 of 0 containing the offset in C to be applied to the value in LastReceivedTemp</param>
        public void SetTempOffset(double offset)
        {
            // Limited to ±10 °C. The offset is saved as invariant-culture text so the constructor
            // and GetTempOffset parse it back the same way, and it is applied to TempOffset at
            // once.
            if ((offset < -10) || (offset > 10))
                throw new ArgumentOutOfRangeException("SetTempOffset requires a number between -10 and 10." + offset + " was received.");
            this.InternalHub.SettingsStorage.SetSetting("Focuser-" + this.focuserNumber.ToString() + " Temp Offset", offset.ToString(CultureInfo.InvariantCulture));
            this.TempOffset = offset;
        }

        public bool Reverse
        {
            // The getter reads the status snapshot, so a new value shows only after the next
            // status reply is parsed. The setter sends, for example, "<F1REVERSE1>".
            get { return this.LastFocuserStatus.ReverseOn; }
            set
            {
                string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1REVERSE" : "<F2REVERSE";
                cmdString += value ? '1' : '0';
                cmdString += ">";
                this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting Reverse");
            }
        }

        public void SetMaxStep(int newMax)
        { 
            string cmdString = (this.focuserNumber == TorriTor.FocuserNumber.ONE) ? "<F1SETMAX" : "<F2SETMAX";
            // Padded to six digits, so 50000 sends "<F1SETMAX050000>". MaxPosition, which bounds
            // moves, changes only after a later config reply.
            cmdString += newMax.ToString().PadLeft( 6, '0') + ">";
            this.InternalHub.SendCommand(cmdString, CmdResponseOptions.SET, "setting MaxStep");
        }


        /// <summary>
        /// User settable tempOffset
        /// </summary>
        public double TempOffset { get; set; }

        // These have been moved to the "LastFocuserStatus" object

        public bool IsMoving { get { return this.LastFocuserStatus.IsMoving; } set { this.LastFocuserStatus.IsMoving = value; } }
        public bool IsHoming { get { return this.LastFocuserStatus.IsHoming; } }
        public bool FFDetected { get { return LastFocuserStatus.FfDetected; } }

        // These have been moved to the "LastFocuserConfig" object
        public string Nickname { get { return this.LastFocuserConfig.Nickname; } set { this.SetDeviceNickname(value); } }
        /// <summary>
        /// MoveAbsolute, Center and SetTempCompEnabled compare this cached code against
        /// HubRev3.NoDeviceType.
        /// </summary>
        public string DeviceType { get { return this.LastFocuserConfig.DeviceType; } set { this.SetDeviceType(value); } }
        public int LEDBrightness { get { return this.LastFocuserConfig.LedBrightness; } set { this.SetLEDBrightness(value); } }
        public bool BacklashCompEnabled { get { return this.LastFocuserConfig.BacklashCompEnabled; } set { this.SetBacklashCompEnabled(value); } }
        public uint BacklashCompSteps { get { return this.LastFocuserConfig.BacklashCompSteps; } set { this.SetBacklashCompSteps(value); } }
        public bool TempCompEnabled { get { return this.LastFocuserConfig.TempCompEnabled; } set { this.SetTempCompEnabled(value); } }
        public bool TempProbeAttached { get { return this.LastFocuserStatus.TempProbeAttached; } }
           
        public string TempCompMode { get { return this.LastFocuserConfig.TempCompMode; } set { this.SetTempCompMode(value); } }
        public bool TempCompAtStart { get { return this.LastFocuserConfig.TempCompAtStart; } set { this.SetTempCompAtStart(value); } }
        /// <summary>
        /// Upper bound for MoveAbsolute and SetCurrentPosition, read from the cached config.
        /// </summary>
        public int MaxPosition { get { return this.LastFocuserConfig.MaxPosition; } }
       
        public bool IsHomed { get { return LastFocuserStatus.IsHomed; } }
        public int CurrentPositionSteps { get { return LastFocuserStatus.CurrentPosSteps; } }
        /// <summary>
        /// Steps times StepSize, rounded to the nearest integer by Convert.ToInt32 with ties to
        /// even: 1000 steps at 2.5 gives 2500.
        /// </summary>
        public int CurrentPositionMicrons { get { return Convert.ToInt32(LastFocuserStatus.CurrentPosSteps * this.StepSize);} }
        public int TargetPositionSteps { get { return LastFocuserStatus.TargetPosSteps; } }
        public int TargetPositionMicrons { get { return Convert.ToInt32(this.TargetPositionSteps * this.StepSize); } }
        public double CurrentTempC { get { return LastFocuserStatus.CurrentTempC; } }
        public bool RemoteInOutAttached { get { return LastFocuserStatus.RemoteInOutAttached; }}
        /// <summary>
        /// Converted from the cached Celsius reading: 20 °C gives 68 °F. The Kelvin property below
        /// adds 273.15.
        /// </summary>
        public double CurrentTempF { get { return this.LastFocuserStatus.CurrentTempC * 9.0 / 5.0 + 32; } }
        public double CurrentTempK { get { return this.LastFocuserStatus.CurrentTempC + 273.15; } }
        /// <summary>
        /// True when the cached type code starts with 'O'. The placeholder "OA" counts as absolute,
        /// and an empty type throws IndexOutOfRangeException.
        /// </summary>
        public bool IsAbsolute { get { return this.LastFocuserConfig.DeviceType[0] == 'O'; } }
    }
}
