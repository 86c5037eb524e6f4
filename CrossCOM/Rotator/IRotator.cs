using System;

namespace CrossCOM.Rotator
{
    /// <summary>
    /// Represents a Rotator device
    /// </summary>
    public interface IRotator : CrossCOM.Device.IDevice, IDisposable
    {

        /// <summary>
        /// When true, the rotator can reverse its direction of travel
        /// </summary>
        bool CanReverse { get; }

        /// <summary>
        /// True if the rotator is moving
        /// </summary>
        bool IsMoving { get; }

        /// <summary>
        /// True if the rotator has been homed
        /// </summary>
        bool IsHomed { get; }

        /// <summary>
        /// True if the rotator is currently homing
        /// </summary>
        bool IsHoming { get; }

        /// <summary>
        /// Returns the rotator's instantaneous position.
        /// </summary>
        /// <returns></returns>
        float Position { get; }

        /// <summary>
        /// Gets or sets the normal or reverse connection of the stepper Motor
        /// </summary>
        bool Reverse { get; set; }

        /// <summary>
        /// Returns the analog value required in order to move forward one step.
        /// </summary>
        /// <returns></returns>
        float StepSize { get; }

        /// <summary>
        /// Gets or sets the park position of the rotator.
        /// </summary>
        float ParkPosition { get; set; }

        /// <summary>
        /// Gets or sets the sky position angle, in degrees, that corresponds to mechanical position angle zero. (default is 0).
        /// </summary>
        float SkyPAOffset { get; set; }

        /// <summary>
        /// Returns the last requested rotator position. If a rotator is currently moving, you can use
        /// this function to determine its destination. If TargetPosition will be the same as sensor
        /// position in instances where precise positioning is not available or a rotator is between
        /// the mechanical stop and mechanical starting locations. Once the motion has settled, this
        /// will be equal to the sky position angle in degrees.
        /// </summary>
        float TargetPosition { get; }

        /// <summary>
        /// Move takes a position argument, unlike MoveAbsolute, which takes a target position;
        /// callers must choose the matching call for the value they hold.
        /// </summary>
        void Move(float Position);

        /// <summary>
        /// After this call TargetPosition reports the requested destination while IsMoving stays
        /// true until motion settles.
        /// </summary>
        void MoveAbsolute(float Position);

        /// <summary>
        /// Halt only stops motion; it makes no guarantee that Position equals TargetPosition
        /// afterwards.
        /// </summary>
        void Halt();

        /// <summary>
        /// While homing runs IsHoming is true, and IsHomed reports the result once it completes.
        /// </summary>
        void Home();

        /// <summary>
        /// Parking drives toward ParkPosition, so set that value before calling Park.
        /// </summary>
        void Park();
    }
}
