/*
 * Derives which simulation commands are available from the simulator's state text: "Stopped"
 * allows download, start and step, "Running" allows pause and stop, and "Paused" allows start,
 * step and stop.
 */
namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// The simulation commands' flags for a state of the simulator tool.
    /// </summary>
    public class SimulatorState : ISimulatorState
    {
        public SimulatorState(string state)
        {
            State = state;
        }

        public string State { get; }

        /// <summary>
        /// Static when none of these four commands applies; an unknown state text gives false for
        /// all four and so counts as static.
        /// </summary>
        public bool IsStatic => !(IsDownloadAvailable || IsStartAvailable || IsPauseAvailable || IsStopAvailable);

        public bool IsDownloadAvailable => State == "Unloaded" || State == "Stopped";

        public bool IsStartAvailable => State == "Stopped" || State == "Paused";

        public bool IsStepAvailable => IsStartAvailable;

        public bool IsPauseAvailable => State == "Running";

        public bool IsStopAvailable => IsSimulationActive;

        public bool IsSimulationActive => State == "Running" || State == "Paused";

        public bool IsSimulationLoaded => State != "Unloaded";

        public bool Equals(IState other)
        {
            return other is SimulatorState && other.State == State;
        }
    }
}
