/*
 * Collects command tokens as internal string constants on one static class, so other code in this
 * assembly names a member instead of retyping a literal. The class holds no state and has no
 * methods. Because each member is const, its value is copied into every place that uses it when
 * that code is built. Members marked Obsolete still compile, since no error flag is set on the
 * attribute, but each use of them raises a warning.
 */
#pragma warning disable CA1805
#pragma warning disable CA1819
using System;
using FocusLynx.DataTypes;


namespace TorriTor
{
    /// <summary>
    /// Static, so it cannot be instantiated. Every value below is upper-case letters and digits,
    /// and no two members share a value, so each token maps back to exactly one name.
    /// </summary>
    internal static class CommandStrings
    {
        internal const string GetHello = "HELLO";
        internal const string GetConfiguration = "GETCONFIG";
        internal const string GetStatus = "GETSTATUS";
        internal const string GetHubInfo = "GETHUBINFO";
        internal const string GetDiagnostic = "DIAG";
        /// <summary>
        /// All three Obsolete messages here name GetHubIPReport as the member to reference instead.
        /// </summary>
        [Obsolete("This has been replaced by the GetHubIPReport command")] internal const string GetIPBlock = "GIPH";
        [Obsolete("This has been replaced by the GetHubIPReport command")] internal const string GetMaskBlock = "GMVH";
        [Obsolete("This has been replaced by the GetHubIPReport command")] internal const string GetDHCPState = "GAIP";
        internal const string GetTemperatureCompensationReport = "GETTCI";
        internal const string GetFoundWiFiNetwork = "GETNET";
        internal const string GetHubIPReport = "GETHIP";
        internal const string GetWiFiIPReport = "GETWIP";
        internal const string GetPendingIPReport = "GETPIP";
        internal const string GetHandControlSettings = "GETHCS";
        internal const string SetDeviceType = "SCDT";
        internal const string SetTemperatureCoefficient = "SCTC";
        internal const string SetTemperatureCompensationMode = "SCTM";
        internal const string SetTemperatureCompensationEnabled = "SCTE";
        internal const string SetTemperatureCompensationAtStart = "SCTS";
        internal const string SetDeviceNickname = "SCNN";
        internal const string SetBacklashCompensationSteps = "SCBS";
        internal const string SetBacklashCompensationEnabled = "SCBE";
        internal const string SetLEDBrightness = "SCLB";
        internal const string SetCurrentPosition = "SCCP";
        internal const string SetWiFiSSID = "SWSS";
        internal const string SetWiFiSecurityMode = "SWSM";
        internal const string SetWiFiSecurityKey = "SWSK";
        internal const string SetWiFiSecurityKeyIndex = "SWWI";
        [Obsolete("This has been replaced by the Set Hub IP command")] internal const string SetHubIPBlock = "SIPH";
        /// <summary>
        /// Unlike SetHubDHCP below, which is a single token, off and on are two separate tokens
        /// with the state built into the text. The two values differ only after "SAIPSO".
        /// </summary>
        [Obsolete("This has been replaced by the Set Hub DHCP command")] internal const string SetHubDHCPOff = "SAIPSOFF";
        [Obsolete("This has been replaced by the Set Hub DHCP command")] internal const string SetHubDHCPOn = "SAIPSON";
        [Obsolete("This has been replaced by the Set Hub Mask command")] internal const string SetHubMaskBlock = "SMVH";
        internal const string SetReverse = "REVERSE";
        internal const string SetMaximumPosition = "SETMAX";
        internal const string SetTempCompIntercept = "SETINT";
        /// <summary>
        /// The parentheses change nothing: the expression is still a compile-time constant equal to
        /// "SETFSS".
        /// </summary>
        internal const string SetFocuserStepSize = ("SETFSS");
        internal const string SetWiFiIPAddress = "SETWIP";
        internal const string SetWiFiMask = "SETWSM";
        internal const string SetWiFiGateway = "SETWSG";
        internal const string SetWiFiDHCP = "SETWSD";
        internal const string SetHubIPAddress = "SETHIP";
        internal const string SetHubMask = "SETHSM";
        internal const string SetHubGateway = "SETHSG";
        internal const string SetHubDHCP = "SETHSD";
        internal const string SetHandControlScreen = "SETHSS";
        internal const string Halt = "HALT";
        internal const string Home = "HOME";
        internal const string Center = "CENTER";
        /// <summary>
        /// The values in each In/Out pair, here and in MIR/MOR below, differ only in their final
        /// letter, so a one-letter slip turns one member into the other's token.
        /// </summary>
        internal const string MoveIn1 = "M1I";
        internal const string MoveOut1 = "M1O";
        internal const string MoveOut = "MOR";
        internal const string MoveIn = "MIR";
        internal const string MoveAbsolute = "MA";
        internal const string EndRelativeMove = "ERM";

        /// <summary>
        /// Sleep and Wake carry Obsolete on a separate line, unlike the others, but the attribute
        /// applies the same way to the constant beneath it.
        /// </summary>
        [Obsolete("This currently does nothing")]
        internal const string Sleep = "SLEEP";

        [Obsolete("This currently does nothing")]
        internal const string Wake = "WAKE";

        internal const string ResetSettings = "RESET";
        internal const string PushPendingWiFiSettings = "SWPS";
        internal const string RebootWiFiBoard = "WIFIRESET";
        internal const string ResetWiFiBoardSettings = "WIFIDEFAULTS";
        /// <summary>
        /// The Old suffix is part of the member name only. Its value, SIPS, is distinct from the
        /// similar SIPH and SIPRST.
        /// </summary>
        [Obsolete("This has been replaced by the Save Hub IP command")] internal const string SavePendingHubIPSettingsOld = "SIPS";
        internal const string PerformWiFiScan = "WIFISCAN";
        internal const string LoadTheNextNetworkIntoBuffer = "LOADNET";
        internal const string RebootHub = "REBOOT";
        internal const string SaveWiFiIPSettings = "SAVEWF";
        internal const string SaveHubIPSettings = "SAVEIP";
        internal const string ResetHubIPSettings = "SIPRST";
    }


}
