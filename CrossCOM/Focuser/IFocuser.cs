using System;

namespace CrossCOM.Focuser
{
    /// <summary>
    /// Represents a Focuser device
    /// </summary>
    public interface IFocuser : CrossCOM.Device.IDevice, IDisposable
    {
        /// <summary>
        /// True if Move takes absolute step positions
        /// </summary>
        bool Absolute { get; }
        bool IsMoving { get; }
        int MaxIncrement { get; }
        int MaxStep { get; }
        int Position { get; }
        double StepSize { get; }
        bool TempComp { get; set; }
        bool TempCompAvailable { get; }
        double Temperature { get; }
        bool IsHomed { get; }
        bool IsHoming { get; }
        bool Reverse { get; set; }
        bool CanReverse { get; }
        int TargetPosition { get; }

        void Halt();
        void Home();

        /// <summary>
        /// Moves to the given position when Absolute is true
        /// </summary>
        void Move(int Position);
    }
}
