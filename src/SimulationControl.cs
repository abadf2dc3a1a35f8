using System;
using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.VeosTypes;
using torneTec.Veos.Components.SimulationControl.Entities;
using torneTec.Veos.Components.SimulationControl.Exceptions;
using torneTec.Veos.Components.SimulationControl.States;

namespace torneTec.Veos.Components.SimulationControl
{
    /// <summary>
    /// Carries no arguments, so handlers must query the control itself for the current state or
    /// time.
    /// </summary>
    public delegate void SimulationNotificationHandler ();

    /// <summary>
    /// Main entry point for project handling and simulation control; callers should check State
    /// before calling an operation.
    /// </summary>
    public interface ISimulationControl
    {
        /// <summary>
        /// Raised after the combined project and simulator state has changed, with the new state
        /// passed along.
        /// </summary>
        event StateChangedHandler StateChanged;

        /// <summary>
        /// Forwards property changes of the current project, for example to mark it dirty or
        /// refresh views.
        /// </summary>
        event EntityPropertyChangedEventHandler ProjectChanged;

        /// <summary>
        /// Carries messages the control wants shown to the user.
        /// </summary>
        event SubmitMessageEventHandler SubmitMessage;

        /// <summary>
        /// Raised when the simulation has run to its end, as opposed to being paused or stopped.
        /// </summary>
        event SimulationNotificationHandler SimulationCompleted;

        event SimulationNotificationHandler SimulationPaused;

        /// <summary>
        /// Raised when the link to the simulator is lost while it is in use.
        /// </summary>
        event SimulationNotificationHandler ConnectionLost;

        event SimulationNotificationHandler SimulationStarted;

        /// <summary>
        /// Kept apart from SimulationStarted so listeners can tell a resume from a fresh start.
        /// </summary>
        event SimulationNotificationHandler SimulationResumedFromPause;

        /// <summary>
        /// The object argument is passed through untyped; handlers must not assume its type.
        /// </summary>
        event Action<object> FirstRunDetected;

        event Action<object> ProjectOpened;

        event Action<object> ProjectClosed;

        event Action<object> ProjectSaved;

        /// <summary>
        /// Raised as the simulation is being entered, before it is reported as started.
        /// </summary>
        event Action<object> SimulationEntering;

        /// <summary>
        /// Subscribing to this is switched on and off through the two connect and disconnect
        /// methods at the end of this interface.
        /// </summary>
        event SimulationNotificationHandler ConnectionStateChanged;

        #region IControlState interface to external components

        /// <summary>
        /// The current control state.
        /// </summary>
        IControlState State { get; }

        #endregion

        #region functional IControl interface

        /// <summary>
        /// Status which indicates whether the project differs from the last saved status.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Indicates whether batch mode is set.
        /// </summary>
        bool IsBatchModeActive { get; set; }

        /// <summary>
        ///     Returns the state of the simulator tool.
        /// </summary>
        string SimulatorState { get; }

        /// <summary>
        ///     Returns the current simulation time in seconds.
        /// </summary>
        double SimulationTime { get; }

        /// <summary>
        /// Return the current <see cref="IProject"/> entity.
        /// </summary>
        IProject CurrentProject { get; }

        /// <summary>
        /// Indicates whether read-only properties should be visible in property browser.
        /// </summary>
        bool HideReadonlyProperties { get; set; }

        /// <summary>
        /// When true, variable description files are written as well each time the project is
        /// saved.
        /// </summary>
        bool ExportVariableDescriptionFilesAfterSaving { get; set; }

        /// <summary>
        /// Indicates whether the application was started the first time
        /// </summary>
        bool FirstLaunchFlag { get; set; }

        /// <summary>
        /// Controls whether the tool is shown to the user.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Retrieves the vpu entities.
        /// </summary>
        List<IVpuEntity> VpuEntities { get; }

        /// <summary>
        /// Creates a new project which contains just the default configuration entity.
        /// </summary>
        bool New ();

        /// <summary>
        /// Shuts down the simulation control.
        /// </summary>
        void ShutDown ();

        /// <summary>
        /// Opens the specified osa file.
        /// </summary>
        /// <exception cref="OsimControlException">Thrown if the file could not be opened.</exception>
        /// <param name="osaFile">Path to file which contains the project configuration.</param>
        bool Open (string osaFile);

        /// <summary>
        /// Saves the current project configuration to the specified osa file.
        /// </summary>
        bool Save (string filename);

        /// <summary>
        /// Closes the current project.
        /// </summary>
        /// <param name="discardChanges">Set to true to discard unsaved changes.</param>
        bool Close (bool discardChanges);

        /// <summary>
        /// Retrieves the vpu entities of the specified osa file.
        /// </summary>
        /// <param name="osaFile">The name of the osa file.</param>
        IList<IVpuEntity> GetVpusFromOsa (string osaFile);

        /// <summary>
        /// Downloads the whole project.
        /// </summary>
        bool Download ();

        /// <summary>
        /// Start a continuous simulation.
        /// </summary>
        bool Start ();

        /// <summary>
        /// Start a single simulation step.
        /// </summary>
        bool Step ();

        /// <summary>
        /// Pause a simulation.
        /// </summary>
        bool Pause ();

        /// <summary>
        /// Stop a simulation.
        /// </summary>
        bool Stop ();

        /// <summary>
        /// Connects ports whose names match and returns how many connections were made; zero means
        /// nothing was connected.
        /// </summary>
        int ConnectUnconnectedPortsByName ();

        /// <summary>
        /// Starts forwarding connection state changes to ConnectionStateChanged; pair it with the
        /// disconnect call below.
        /// </summary>
        void ConnectEventConnectionStateChanged ();
        /// <summary>
        /// Stops forwarding, so ConnectionStateChanged is no longer raised until connected again.
        /// </summary>
        void DisconnectEventConnectionStateChanged ();
        #endregion
    }
}
