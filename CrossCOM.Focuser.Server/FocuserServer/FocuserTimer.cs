/*
 * Wraps one focuser with a Status object: each read of the Focuser property resets CommandTimer
 * before returning the stored focuser, and the constructor only stores it.
 */
using CrossCOM.Device;
using CrossCOM.Focuser;

namespace CrossCOM.FocuserServer
{
    internal class FocuserTimer
    {
        private readonly IFocuser myFocuser;

        internal Status CommandTimer { get; }= new Status();
        internal FocuserTimer(IFocuser focuser)
        {
            myFocuser = focuser;
        }

        internal IFocuser Focuser
        {
            get
            {
                CommandTimer.Reset();
                return myFocuser;
            }
        }
    }
}
