/*
 * Keeps at most one project loaded and drives a simulator tool through download, start, step,
 * pause and stop. Loading goes through Load, which first closes any current project and refuses
 * when that project has unsaved changes; property changes on the loaded project set IsDirty until
 * Save or Close clears it. Simulator commands go through Command, which checks the matching
 * availability flag from a freshly built State, runs the action and raises StateChanged, or sends
 * a message through SubmitMessage and returns false. Simulator callbacks for breaks, simulation
 * end and connection changes become this class's events, each followed by StateChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using torneTec.Veos.Common.Libraries.VeosObjectModel;
using torneTec.Veos.Common.Libraries.VeosTypes;
using torneTec.Veos.Components.SimulationControl.Entities;
using torneTec.Veos.Components.SimulationControl.Exceptions;
using torneTec.Veos.Components.SimulationControl.States;
using torneTec.Veos.Simulator;

namespace torneTec.Veos.Components.SimulationControl
{
    /// <summary>
    /// Signature of the parameterless notifications such as SimulationStarted and ConnectionLost.
    /// </summary>
    public delegate void SimulationNotificationHandler ();

    /// <summary>
    /// Contract for external components to load projects and drive the simulation; commands report
    /// success as a bool and details through events.
    /// </summary>
    public interface ISimulationControl
    {
        event StateChangedHandler StateChanged;

        event EntityPropertyChangedEventHandler ProjectChanged;

        event SubmitMessageEventHandler SubmitMessage;

        event SimulationNotificationHandler SimulationCompleted;

        event SimulationNotificationHandler SimulationPaused;

        event SimulationNotificationHandler ConnectionLost;

        event SimulationNotificationHandler SimulationStarted;

        event SimulationNotificationHandler SimulationResumedFromPause;

        /// <summary>
        /// Raised by the implementation when FirstLaunchFlag is set to true, with the control as
        /// argument.
        /// </summary>
        event Action<object> FirstRunDetected;

        event Action<object> ProjectOpened;

        event Action<object> ProjectClosed;

        event Action<object> ProjectSaved;

        event Action<object> SimulationEntering;

        /// <summary>
        /// Raised on simulator connection changes only between calls to
        /// ConnectEventConnectionStateChanged and DisconnectEventConnectionStateChanged.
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
        /// When true, Save also writes one variable description file per VPU next to the saved
        /// file.
        /// </summary>
        bool ExportVariableDescriptionFilesAfterSaving { get; set; }

        /// <summary>
        /// Indicates whether the application was started the first time
        /// </summary>
        bool FirstLaunchFlag { get; set; }

        /// <summary>
        /// Forwarded to the simulator tool's own Visible property.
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

        int ConnectUnconnectedPortsByName ();

        void ConnectEventConnectionStateChanged ();
        void DisconnectEventConnectionStateChanged ();
        #endregion
    }

    /// <summary>
    /// Handles one project at a time and runs its simulation on the simulator tool.
    /// </summary>
    public class SimulationControl : ISimulationControl
    {
        /// <summary>
        /// Source of State, SimulatorState, SimulationTime and Visible; every simulation command
        /// acts on it.
        /// </summary>
        private readonly SimulatorTool simulator;

        /// <summary>
        /// Null when no project is loaded; CheckProject throws NoProjectException for operations
        /// that need it.
        /// </summary>
        private Project project;

        private bool firstLaunch;

        /// <summary>
        /// Only while true does OnConnectionChanged raise ConnectionStateChanged.
        /// </summary>
        private bool forwardConnectionState;

        /// <summary>
        /// True after a Download that did not throw, until the connection drops, so ConnectionLost
        /// is raised at most once per download.
        /// </summary>
        private bool simulationLoaded;

        /// <summary>
        /// Creates its own SimulatorTool and chains to the constructor that wires up its events.
        /// </summary>
        public SimulationControl() : this(new SimulatorTool())
        {
            // do nothing
        }

        public SimulationControl(SimulatorTool simulator)
        {
            this.simulator = simulator;
            simulator.ConnectionChanged += OnConnectionChanged;
            // Breaks and simulation ends pass through Notify, so listeners get the specific event
            // followed by StateChanged; these lambda handlers stay attached, as ShutDown removes
            // only OnConnectionChanged.
            simulator.BreakReached += () => Notify(SimulationPaused);
            simulator.SimulationEnded += () => Notify(SimulationCompleted);
        }

        public event StateChangedHandler StateChanged;

        public event EntityPropertyChangedEventHandler ProjectChanged;

        public event SubmitMessageEventHandler SubmitMessage;

        public event SimulationNotificationHandler SimulationCompleted, SimulationPaused, ConnectionLost, SimulationStarted,
            SimulationResumedFromPause, ConnectionStateChanged;

        public event Action<object> FirstRunDetected, ProjectOpened, ProjectClosed, ProjectSaved, SimulationEntering;

        /// <summary>
        /// Built anew on every access from the simulator's state string and whether a project is
        /// loaded, so each StateChanged carries a snapshot of that moment.
        /// </summary>
        public IControlState State => new ControlState(new SimulatorState(simulator.State), new ProjectState(project != null));

        /// <summary>
        /// Set by OnProjectChanged and cleared by Save and Close; Close(false), and therefore Load,
        /// refuses to proceed while it is true.
        /// </summary>
        public bool IsDirty { get; private set; }

        public bool IsBatchModeActive { get; set; }

        public string SimulatorState => simulator.State;

        public double SimulationTime => simulator.Time;

        public IProject CurrentProject => project;

        public bool HideReadonlyProperties { get; set; }

        public bool ExportVariableDescriptionFilesAfterSaving { get; set; }

        public bool FirstLaunchFlag
        {
            get => firstLaunch;
            set
            {
                // Assigns and tests in one step: setting true stores it and raises
                // FirstRunDetected, setting false only stores it; setting true twice raises the
                // event twice.
                if (firstLaunch = value)
                {
                    FirstRunDetected?.Invoke(this);
                }
            }
        }

        public bool Visible
        {
            get => simulator.Visible;
            set => simulator.Visible = value;
        }

        /// <summary>
        /// Returns a new list on each call, so changing it does not change the project; with no
        /// project it is empty.
        /// </summary>
        public List<IVpuEntity> VpuEntities => project?.Vpus.ToList() ?? new List<IVpuEntity>();

        public bool New()
        {
            // The fresh Osa has only its creation time set; Load returns false and keeps the
            // current project if that one has unsaved changes.
            return Load(new Project(new Osa { Created = DateTime.Now }));
        }

        public void ShutDown()
        {
            // Removed first so connection changes caused by the stop and disconnect below no
            // longer reach OnConnectionChanged, and no ConnectionLost is raised during shutdown.
            simulator.ConnectionChanged -= OnConnectionChanged;
            // Stop is called only when the current state allows it; Disconnect runs in any case.
            if (State.SimulatorState.IsStopAvailable)
            {
                simulator.Stop();
            }
            simulator.Disconnect();
            StateChanged?.Invoke(State);
        }

        public bool Open(string osaFile)
        {
            // Read wraps any load failure in OsimControlException, so a bad file throws rather
            // than returning false.
            return Load(Read(osaFile));
        }

        public bool Save(string filename)
        {
            CheckProject();
            project.Osa.Save(filename);
            if (ExportVariableDescriptionFilesAfterSaving)
            {
                foreach (var vpu in project.Vpus)
                {
                    // Writes one tab-separated line per data element of each VPU (name, direction,
                    // unit, initial value) into a file whose extension is replaced by the VPU name
                    // plus .vdf: saving proj.osa with a VPU named Ecu writes proj.Ecu.vdf. The
                    // invariant culture keeps 0.5 written as 0.5 in every locale.
                    File.WriteAllLines(Path.ChangeExtension(filename, vpu.Name + ".vdf"), vpu.VpuPorts.SelectMany(port => port.DataElements).Select(element => string.Join("\t",
                        element.Name, element.HostVpuPort.Direction, element.HostVpuPort.Unit, element.InitialValueChangeable.ToString(CultureInfo.InvariantCulture))));
                }
            }
            // Cleared only after the file and any export succeed; an exception above leaves the
            // project marked dirty.
            IsDirty = false;
            ProjectSaved?.Invoke(project);
            return true;
        }

        public bool Close(bool discardChanges)
        {
            CheckProject();
            // With unsaved changes and no permission to discard, the project stays loaded and the
            // caller gets false; Load relies on this to refuse replacing it.
            if (IsDirty && !discardChanges)
            {
                SubmitMessage?.Invoke(this, "The project has unsaved changes.");
                return false;
            }
            // Detached before the reference is dropped, so later changes to the closed project no
            // longer set IsDirty or raise ProjectChanged.
            project.PropertyChanged -= OnProjectChanged;
            // ProjectClosed receives the project before the field is cleared.
            ProjectClosed?.Invoke(project);
            project = null;
            IsDirty = false;
            StateChanged?.Invoke(State);
            return true;
        }

        public IList<IVpuEntity> GetVpusFromOsa(string osaFile)
        {
            // Reads a separate project without loading it; the current project, IsDirty and events
            // are untouched.
            return Read(osaFile).Vpus.ToList();
        }

        public bool Download()
        {
            // Throws before availability is checked, so a missing project is an exception rather
            // than a false result.
            CheckProject();
            return Command(State.SimulatorState.IsDownloadAvailable, () =>
            {
                // Connects only on demand, before handing the project's Osa to the simulator.
                if (!simulator.IsConnected)
                {
                    simulator.Connect();
                }
                simulator.Download(project.Osa);
                // Set only when the download returned without throwing; OnConnectionChanged uses
                // it to report a lost connection.
                simulationLoaded = true;
            });
        }

        public bool Start()
        {
            return Command(State.SimulatorState.IsStartAvailable, () =>
            {
                // A paused simulator means resume: SimulationEntering is skipped and
                // SimulationResumedFromPause is raised after Start instead of SimulationStarted.
                var resume = simulator.State == "Paused";
                if (!resume)
                {
                    SimulationEntering?.Invoke(project);
                }
                simulator.Start();
                (resume ? SimulationResumedFromPause : SimulationStarted)?.Invoke();
            });
        }

        public bool Step()
        {
            // No event besides StateChanged is raised for a step.
            return Command(State.SimulatorState.IsStepAvailable, simulator.Step);
        }

        public bool Pause()
        {
            return Command(State.SimulatorState.IsPauseAvailable, () =>
            {
                simulator.Pause();
                // Raised here for a pause requested through this method; a break reached by the
                // simulator raises the same event through Notify.
                SimulationPaused?.Invoke();
            });
        }

        public bool Stop()
        {
            return Command(State.SimulatorState.IsStopAvailable, simulator.Stop);
        }

        public int ConnectUnconnectedPortsByName()
        {
            CheckProject();
            // Returns the project's result unchanged; throws NoProjectException when nothing is
            // loaded.
            return project.ConnectUnconnectedPortsByName();
        }

        public void ConnectEventConnectionStateChanged()
        {
            forwardConnectionState = true;
        }

        public void DisconnectEventConnectionStateChanged()
        {
            forwardConnectionState = false;
        }

        /// <summary>
        /// Wraps any exception from loading or constructing the project, putting the file path and
        /// original message in the text and keeping the cause as inner exception.
        /// </summary>
        private static Project Read(string osaFile)
        {
            try
            {
                return new Project(Osa.Load(osaFile));
            }
            catch (Exception exception)
            {
                throw new OsimControlException($"{osaFile} cannot be opened: {exception.Message}", exception);
            }
        }

        private bool Load(Project loaded)
        {
            // Close(false) fails when the current project is dirty, leaving it loaded and making
            // Open and New return false.
            if (project != null && !Close(false))
            {
                return false;
            }
            project = loaded;
            // Subscribed before ProjectOpened is raised, so changes made by its handlers already
            // count as unsaved.
            project.PropertyChanged += OnProjectChanged;
            ProjectOpened?.Invoke(project);
            StateChanged?.Invoke(State);
            return true;
        }

        private void CheckProject()
        {
            if (project == null)
            {
                throw new NoProjectException();
            }
        }

        /// <summary>
        /// CallerMemberName fills command with the calling method's name, so calling Pause in an
        /// unavailable state sends "Pause is not possible in state " followed by the simulator's
        /// state string. StateChanged follows only a completed action; if the action throws, the
        /// exception propagates and no StateChanged is raised.
        /// </summary>
        private bool Command(bool available, Action action, [CallerMemberName] string command = null)
        {
            if (!available)
            {
                SubmitMessage?.Invoke(this, $"{command} is not possible in state {simulator.State}.");
                return false;
            }
            action();
            StateChanged?.Invoke(State);
            return true;
        }

        private void Notify(SimulationNotificationHandler handler)
        {
            // Specific event first, then StateChanged with the state at that moment.
            handler?.Invoke();
            StateChanged?.Invoke(State);
        }

        private void OnProjectChanged(object sender, PropertyChangedEventArgs eventArguments)
        {
            // Any property change marks the project dirty, even one that restores an earlier
            // value.
            IsDirty = true;
            ProjectChanged?.Invoke(sender, eventArguments);
        }

        private void OnConnectionChanged()
        {
            // Forwarded only while enabled by ConnectEventConnectionStateChanged.
            if (forwardConnectionState)
            {
                ConnectionStateChanged?.Invoke();
            }
            // A drop after a download raises ConnectionLost once; clearing the flag first keeps
            // further change notifications from repeating it until the next Download.
            if (!simulator.IsConnected && simulationLoaded)
            {
                simulationLoaded = false;
                Notify(ConnectionLost);
            }
        }
    }
}
