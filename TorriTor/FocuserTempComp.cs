/*
 * Parses temperature-compensation settings from "key = value" lines into five integer coefficients
 * and a scaled step size, using the same fixed number format as the status parser; any missing or
 * malformed value makes the constructor throw.
 */
using System;
using System.Collections.Generic;

using System.Globalization;

namespace TorriTor
{
    class FocuserTempComp : IFocuserData
    {
        public DateTime DataRevievedTime { get; set; } = DateTime.Now;

        internal FocuserTempComp()
        {
        }

        internal FocuserTempComp(List<string> data)
        {
            DataParser dp = new DataParser(data, " = ");
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NegativeSign = "-";
            numberFormatInfo.PositiveSign = "+";
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = ",";

            TempIntA = int.Parse(dp.GetDataFromKey("TempIn A"), numberFormatInfo);            
            TempIntB = int.Parse(dp.GetDataFromKey("TempIn B"), numberFormatInfo);
            TempIntC = int.Parse(dp.GetDataFromKey("TempIn C"), numberFormatInfo);
            TempIntD = int.Parse(dp.GetDataFromKey("TempIn D"), numberFormatInfo);
            TempIntE = int.Parse(dp.GetDataFromKey("TempIn E"), numberFormatInfo);

            // The raw value is divided by 10000, so "12500" becomes 1.25; the default of 1.0
            // remains only on objects made with the parameterless constructor.
            Stepsize = double.Parse(dp.GetDataFromKey("StepSize"), numberFormatInfo)/10000.0;

            DataRevievedTime = DateTime.Now;
        }

        internal double Stepsize { get; private set; } = 1.0;

        internal int TempIntA { get; private set; }
        internal int TempIntB { get; private set; }
        internal int TempIntC { get; private set; }
        internal int TempIntD { get; private set; }
        internal int TempIntE { get; private set; }        
    }
}
