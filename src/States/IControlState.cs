namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// Combines the simulator and project states into one value for StateChanged listeners.
    /// </summary>
    public interface IControlState : IState
    {
        #region IControlState interface
        /// <summary>
        /// Retrieves the ISimulatorState of this IControlState instance.
        /// </summary>
        ISimulatorState SimulatorState { get; }

        /// <summary>
        /// Retrieves the IProjectState of this IControlState instance.
        /// </summary>
        IProjectState ProjectState { get; }
        #endregion
    }
}
