namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// Flags for the project commands; all of them depend on whether a project is loaded.
    /// </summary>
    public interface IProjectState : IState
    {
        #region IProjectState interface
        /// <summary>
        /// Retrieves whether there is a Project loaded.
        /// </summary>
        bool IsProjectAvailable { get; }

        /// <summary>
        /// Retrieves whether there is a Project loaded saving that Project is possible.
        /// </summary>
        bool IsSaveAvailable { get; }

        /// <summary>
        /// Retrieves whether there is a Project loaded so its possible to save as different Project.
        /// </summary>
        bool IsSaveAsAvailable { get; }

        /// <summary>
        /// Retrieves whether there is a Project loaded more precisely whether or not its possible to close the Project.
        /// </summary>
        bool IsCloseAvailable { get; }

        /// <summary>
        /// Tells whether VPUs may be imported into the current project.
        /// </summary>
        bool IsImportAvailable { get; }

        /// <summary>
        /// Tells whether ConnectUnconnectedPortsByName may be called now.
        /// </summary>
        bool IsConnectAllPortsAvailable { get; }
        #endregion
    }
}
