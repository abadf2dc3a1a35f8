/*
 * Describes whether a project is loaded; every project command flag repeats IsProjectAvailable,
 * State is "ProjectLoaded" or "NoProject", and the state counts as static only when no project is
 * loaded.
 */
namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// The project commands' flags: each tells whether a project is loaded.
    /// </summary>
    public class ProjectState : IProjectState
    {
        public ProjectState(bool projectLoaded)
        {
            IsProjectAvailable = projectLoaded;
        }

        public string State => IsProjectAvailable ? "ProjectLoaded" : "NoProject";

        public bool IsStatic => !IsProjectAvailable;

        public bool IsProjectAvailable { get; }

        public bool IsSaveAvailable => IsProjectAvailable;

        public bool IsSaveAsAvailable => IsProjectAvailable;

        public bool IsCloseAvailable => IsProjectAvailable;

        public bool IsImportAvailable => IsProjectAvailable;

        public bool IsConnectAllPortsAvailable => IsProjectAvailable;

        /// <summary>
        /// Equal to any ProjectState with the same State text, that is, the same loaded flag.
        /// </summary>
        public bool Equals(IState other)
        {
            return other is ProjectState && other.State == State;
        }
    }
}
