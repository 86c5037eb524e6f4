/*
 * Defines the telescope enumerations for pier side, guide direction, coordinate type, drive rate,
 * axis and mount alignment, plus an interface for a rate range with minimum and maximum bounds.
 */
namespace CrossCOM.Telescope
{
    public enum PierSide
    {
        /// <summary>
        /// The only negative member, so east and west keep the values zero and one.
        /// </summary>
        pierUnknown = -1,
        pierEast = 0,
        pierWest = 1
    }

    public enum GuideDirections
    {
        guideNorth = 0,
        guideSouth = 1,
        guideEast = 2,
        guideWest = 3
    }

    public enum EquatorialCoordinateType
    {
        equOther = 0,
        equLocalTopocentric = 1,
        equJ2000 = 2,
        equJ2050 = 3,
        equB1950 = 4
    }

    public enum DriveRates
    {
        driveSidereal = 0,
        driveLunar = 1,
        driveSolar = 2,
        driveKing = 3
    }

    public enum TelescopeAxes
    {
        axisPrimary = 0,
        axisSecondary = 1,
        axisTertiary = 2
    }

    public enum AlignmentModes
    {
        algAltAz = 0,
        algPolar = 1,
        algGermanPolar = 2
    }

    public interface IRate
    {
        double Maximum { get; set; }
        double Minimum { get; set; }
        /// <summary>
        /// Declared directly rather than inherited from IDisposable, so an IRate variable cannot be
        /// used in a using statement.
        /// </summary>
        void Dispose();
    }
}
