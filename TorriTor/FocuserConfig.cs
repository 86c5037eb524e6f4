/*
 * Holds one configuration snapshot for a focuser. The parameterless constructor supplies
 * placeholder values for use before any reply arrives. The list constructor reads every field from
 * reply lines that DataParser splits on " = ". A malformed numeric field makes that constructor
 * throw, and the focuser's config handler logs and counts the failure.
 */
using System;
using System.Collections.Generic;
namespace TorriTor
{
    using FocusLynx.DataTypes;

    public class FocuserConfig : IFocuserData
    {
        #region Accessors

        internal string Nickname { get; set; }
        internal int MaxPosition { get; set; }
        internal string DeviceType { get; set; }
        internal bool TempCompEnabled { get; set; }
        internal int TempCompA { get; set; }
        internal int TempCompB { get; set; }
        internal int TempCompC { get; set; }
        internal int TempCompD { get; set; }
        internal int TempCompE { get; set; }
        internal string TempCompMode { get; set; }
        internal bool BacklashCompEnabled { get; set; }
        internal uint BacklashCompSteps { get; set; }
        internal int LedBrightness { get; set; }
        internal bool TempCompAtStart { get; set; }

        #endregion

        /// <summary>
        /// Set to local time when the snapshot is built, for both placeholder and parsed snapshots.
        /// </summary>
        public DateTime DataRevievedTime { get; set; }

        internal FocuserConfig() 
        {
            this.Nickname = "Unknown";
            // The placeholder type "OA" starts with 'O', so the focuser reports itself absolute
            // before its first config reply. Numeric fields stay 0.
            this.DeviceType = "OA";
            this.TempCompMode = "";
            
            this.DataRevievedTime = DateTime.Now;
        }
        internal FocuserConfig(List<string> data)
        {
            DataParser parser = new DataParser(data, " = ");
            // An explicit NumberFormatInfo makes parsing independent of the machine culture, with
            // '-' and '+' as signs and '.' as the decimal separator.
            System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
            numberFormatInfo.NegativeSign = "-";
            numberFormatInfo.PositiveSign = "+";
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = ",";

            this.Nickname = parser.GetDataFromKey("Nickname");
            // Keys are given padded with trailing spaces to eight characters, as in "Max Pos " and
            // "BLC En  "; the lookups use these exact strings.
            this.MaxPosition = int.Parse(parser.GetDataFromKey("Max Pos "), numberFormatInfo);
            this.DeviceType = parser.GetDataFromKey("Dev Typ ");
            // Flags are true only for exactly "1"; any other text, such as "0", gives false.
            this.TempCompEnabled = (parser.GetDataFromKey("TComp ON") == "1" ? true : false);
            this.TempCompA = Int32.Parse(parser.GetDataFromKey("TempCo A"), numberFormatInfo);
            this.TempCompB = Int32.Parse(parser.GetDataFromKey("TempCo B"), numberFormatInfo);
            this.TempCompC = Int32.Parse(parser.GetDataFromKey("TempCo C"), numberFormatInfo);
            this.TempCompD = Int32.Parse(parser.GetDataFromKey("TempCo D"), numberFormatInfo);
            this.TempCompE = Int32.Parse(parser.GetDataFromKey("TempCo E"), numberFormatInfo);
            this.TempCompMode = parser.GetDataFromKey("TC Mode ");
            this.BacklashCompEnabled = (parser.GetDataFromKey("BLC En  ") == "1" ? true : false);
            this.BacklashCompSteps = UInt32.Parse(parser.GetDataFromKey("BLC Stps"), numberFormatInfo);
            this.LedBrightness = Int32.Parse(parser.GetDataFromKey("LED Brt "), numberFormatInfo);
            this.TempCompAtStart = (parser.GetDataFromKey("TC@Start") == "1" ? true : false);
            this.DataRevievedTime = DateTime.Now;
        }
    }
}
