/*
 * Combines a simulator state and a project state: State joins their texts, for example "Running,
 * ProjectLoaded", it is static only when both parts are, and Equals compares just that combined
 * text with another ControlState's.
 */
namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// The simulator's and the project's state together.
    /// </summary>
    public class ControlState : IControlState
    {
        public ControlState(ISimulatorState simulatorState, IProjectState projectState)
        {
            SimulatorState = simulatorState;
            ProjectState = projectState;
        }

        public string State => SimulatorState.State + ", " + ProjectState.State;

        public bool IsStatic => SimulatorState.IsStatic && ProjectState.IsStatic;

        public ISimulatorState SimulatorState { get; }

        public IProjectState ProjectState { get; }

        public bool Equals(IState other)
        {
            return other is ControlState && other.State == State;
        }
    }
}
