/*
 * Builds a snapshot of focuser state from a list of "key = value" text lines: current and target
 * position, motion and homing flags, attached accessories, the reverse setting and the
 * temperature. Numbers are read with a fixed number format. The temperature is read with a
 * sentinel fallback, but the positions are parsed with no fallback, so a missing or malformed
 * position makes the constructor throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Globalization;


namespace TorriTor
{
    class FocuserStatus : IFocuserData
    {
        public DateTime DataRevievedTime { get; set; } = DateTime.Now;

        internal FocuserStatus()
        {
        }

        internal FocuserStatus(List<string> data)
        {
            DataParser dp = new DataParser(data, " = ");

            string temperatureText = "";

            // Fixed separators make parsing independent of the thread's current culture, so "-3.5"
            // parses as -3.5 even where the local decimal separator is a comma.
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NegativeSign = "-";
            numberFormatInfo.PositiveSign = "+";
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = ",";

            temperatureText = dp.GetDataFromKey("Temp(C) ");   // there is a space in the key, make sure it is there, keys are not case sensitive

            // The value -274.0 is below absolute zero, so it cannot be a real reading; it marks
            // both the NP case and an unparsable value, and only the NP case still reads the probe
            // flag.
            if (temperatureText.Contains("NP"))
            {
                CurrentTempC = -274.0;
                TempProbeAttached = (dp.GetDataFromKey("TmpProbe") == "1") ? true : false;
            }
            else
            {
                try
                {
                    CurrentTempC = double.Parse(temperatureText, numberFormatInfo);
                    TempProbeAttached = (dp.GetDataFromKey("TmpProbe") == "1") ? true : false;
                }
                catch
                {
                    CurrentTempC = -274.0;
                    TempProbeAttached = false;
                }

            }

            // If int.Parse throws FormatException or OverflowException here, the object is not
            // built; unlike the temperature, the positions have no fallback.
            CurrentPosSteps = int.Parse(dp.GetDataFromKey("Curr Pos"), numberFormatInfo); //there is a space in the key
            TargetPosSteps = int.Parse(dp.GetDataFromKey("Targ Pos"), numberFormatInfo); // there is a space in the key

            // A flag counts as set when its value contains the character 1 anywhere, whereas
            // TmpProbe above must equal "1" exactly.
            IsMoving = (dp.GetDataFromKey("IsMoving").Contains("1")) ? true : false;
            IsHoming = (dp.GetDataFromKey("IsHoming").Contains("1")) ? true : false;
            IsHomed = (dp.GetDataFromKey("IsHomed ").Contains("1")) ? true : false;    // there is a space in the key
            FfDetected = (dp.GetDataFromKey("FFDetect").Contains("1")) ? true : false;
            RemoteInOutAttached = (dp.GetDataFromKey("RemoteIO").Contains("1")) ? true : false;
            HandControlAttached = (dp.GetDataFromKey("Hnd Ctlr").Contains("1")) ? true : false; // there is a space in the key
            ReverseOn = (dp.GetDataFromKey("Reverse ").Contains("1")) ? true : false;  // there is a space in the key

            // This replaces the initializer value, so the stamp marks the end of parsing; objects
            // made with the parameterless constructor keep the initializer time.
            DataRevievedTime = DateTime.Now;
        }

        internal double CurrentTempC { get; set; }
        internal int CurrentPosSteps { get; set; }
        internal int TargetPosSteps { get; set; }
        internal bool IsMoving { get; set; }
        internal bool IsHoming { get; set; }
        internal bool IsHomed { get; set; }
        internal bool FfDetected { get; set; }
        internal bool TempProbeAttached { get; set; }
        internal bool RemoteInOutAttached { get; set; }
        internal bool HandControlAttached { get; set; }
        internal bool ReverseOn { get; set; }

    }
}
