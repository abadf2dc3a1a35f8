namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// Each Is...Available flag tells whether the matching command may be used, which lets the UI
    /// enable or disable it.
    /// </summary>
    public interface ISimulatorState : IState
    {
        #region ISimulatorState interface
        /// <summary>
        /// Retrieves whether the Simulator is in a state where downloading is allowed.
        /// </summary>
        bool IsDownloadAvailable { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where starting a simulation is allowed.
        /// </summary>
        bool IsStartAvailable { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where a single simulation step executing is allowed.
        /// </summary>
        bool IsStepAvailable { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where pausing the simulation is allowed.
        /// </summary>
        bool IsPauseAvailable { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where stopping the simulation is allowed.
        /// </summary>
        bool IsStopAvailable { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where the simulation is in progres.
        /// </summary>
        bool IsSimulationActive { get; }

        /// <summary>
        /// Retrieves whether the Simulator is in a state where the Project was succesfully downloaded.
        /// </summary>
        bool IsSimulationLoaded { get; }
        #endregion
    }
}
