using System;

namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// States are compared by value through IEquatable, so listeners can skip updates when the
    /// state is unchanged.
    /// </summary>
    public interface IState : IEquatable<IState>
    {
        #region IState interface
        /// <summary>
        /// Retrieves a string representation of the current State of this instance.
        /// </summary>
        string State { get; }

        /// <summary>
        /// Retrieves whether there is no Availability for any element in this instance.
        /// </summary>
        bool IsStatic { get; }
        #endregion
    }
}
