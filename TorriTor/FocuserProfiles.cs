/*
 * Holds a fixed table of focuser motor profiles, each pairing a two-character designator with a
 * display name, a step size, a longer description and a maker, and looks up step sizes by
 * designator. The static constructor fills the table once, before the first use of the list or of
 * the lookup method. GetStepSizeForType scans that same shared list in insertion order, so entries
 * added or removed at run time change what later lookups return.
 */
using System;
using System.Collections.Generic;
using System.Text;



using FocusLynxTypes.Shared;

namespace TorriTor
{
    // FocuserProfiles - Each parameter has a 2-character designator, where the first character identifies the company that makes the motor and the second character identifies the motor itself.
    public static class FocuserProfiles
    {
        /// <summary>
        /// Designator of the placeholder entry, whose step size is 0.0, so looking it up returns
        /// the same value as looking up a designator that is not in the table.
        /// </summary>
        internal const string NoDeviceType = "ZZ";

        static FocuserProfiles()
        {
            FocuserTypes = new List<FocuserType>();
            FocuserTypes.Clear();
            FocuserTypes.Add(new FocuserType(NoDeviceType, "No Device", 0.0, "No Device", MadeBy.NoCompany));

            FocuserTypes.Add(new FocuserType("OA", "TCF-Lynx 2\"", 2.159, "Jalrobex TCF-Lynx 2\"", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("OB", "TCF-Lynx 3\"", 2.454656, "Jalrobex TCF-Lynx 3\"", MadeBy.Jalrobex)); 
            FocuserTypes.Add(new FocuserType("OC", "TCF-Lynx LT", 2.454656, "Jalrobex TCF-Lynx Long Travel", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("OD", "Fast Focus", 0.1984375, "Jalrobex Fast Focus (SMFS)", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("OG", "TCF-LSI Encoder", 1.0, "Jalrobex TCF-LSI with Encoding", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("OI", "TCF-LEO Hi-Speed", 0.079375, "Jalrobex low profile LEO focuser in Hi-Speed mode", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("OJ", "TCF-LEO Hi-Torque", 0.079375, "Jalrobex low profile LEO focuser in Hi-Torque mode", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("FA", "QuickSync Hi-Torque", 1.06985, "Jalrobex QuickSync FT motor in High Torque mode", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("FB", "QuickSync Hi-Speed", 1.06985, "Jalrobex QuickSync FT motor in High Speed mode", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("FC", "StellarVue SVF25 Focuser", 1.138, "Jalrobex DirectSync motor for StellarVue SVF25 Focuser", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("FD", "DirectSync TEC", 1.246, "Jalrobex DirectSync motor for TEC Large Focuser", MadeBy.Jalrobex));
            FocuserTypes.Add(new FocuserType("FF", "DirectSync ACF / APO", 0.10079, "Jalrobex DirectSync motor for ACF and APO Focusers", MadeBy.Jalrobex));

            FocuserTypes.Add(new FocuserType("SO", "Microtouch MSM Hi-Speed", 3.5052, "Starlight Instruments MicroTouch MSM unipolar motor in High Speed mode", MadeBy.StarLight));
            FocuserTypes.Add(new FocuserType("SP", "Microtouch MSM Hi-Torque", 3.5052, "Starlight Instruments MicroTouch MSM unipolar motor in High Torque mode", MadeBy.StarLight));
            FocuserTypes.Add(new FocuserType("SQ", "FeatherTouch Micro for SCT", 0.24, "Starlight Instruments FeatherTouch Micro for SCT with MicroTouch unipolar motor", MadeBy.StarLight));
            // FA and FB appear a second time here under another maker, and lookups stop at the
            // first match in list order, so these two entries are never returned; both pairs carry
            // the same step size of 1.06985, so the result is unchanged either way.
            FocuserTypes.Add(new FocuserType("FA", "FocusBoss II HSM Hi-Torque", 1.06985, "Starlight Instruments Handy Stepper Motor in High Torque mode", MadeBy.StarLight));
            FocuserTypes.Add(new FocuserType("FB", "FocusBoss II HSM Hi-Speed", 1.06985, "Starlight Instruments Handy Stepper Motor in High Speed mode", MadeBy.StarLight));
            FocuserTypes.Add(new FocuserType("FE", "FocusBoss II PDMS", 1.06985, "Starlight Instruments Posi-Drive Motor System", MadeBy.StarLight));

            FocuserTypes.Add(new FocuserType("RA", "Moonlite/Robo-Focus Motor", 10.0, "Moonlite unipolar motor requires Robo-Focus/Moonlite Converter.", MadeBy.RoboFocus));

            FocuserTypes.Add(new FocuserType("TA", "Televue Focuser", 1.2000156, "Televue Focuser with TVR retrofit and Micro-Touch unipolar motor", MadeBy.RoboFocus));
        }
        /// <summary>
        /// The property is getter-only, but the list it returns stays mutable, so callers can still
        /// add or remove entries.
        /// </summary>
        public static List<FocuserType> FocuserTypes { get; }

        /// <summary>
        /// A linear scan in list order that returns the step size of the first entry whose
        /// Designator equals type; when nothing matches, including a null type, it falls through to
        /// 0.0. For example, "OB" returns 2.454656 and "XY" returns 0.0.
        /// </summary>
        public static double GetStepSizeForType(string type)
        {
            foreach (FocuserType ft in FocuserTypes)
            {
                if (ft.Designator == type) return ft.StepSize;
            }

            return 0.0;
        }
    }
}
