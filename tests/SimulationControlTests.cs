/*
 * Drives SimulationControl over a SimulatorTool the way a front end would. For every test, xUnit
 * builds a fresh instance whose constructor opens vpus.osa and logs each raised event into one
 * shared list, so tests can check both return values and the exact order of events. Helpers reach
 * VPUs, ports and data elements by index in the loaded project. Several tests save to a new .osa
 * file and reopen it, to check that edits, imports and connections survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.Veos.Simulator;
using Xunit;

namespace torneTec.Veos.Components.SimulationControl.Tests
{
    using Entities;
    using Exceptions;
    using States;

    /// <summary>
    /// The jobs of SimulationControl, called as a front end calls them.
    /// </summary>
    public class SimulationControlTests
    {
        /// <summary>
        /// Kept in a field so tests can act on the simulator directly, disconnecting it or reading
        /// Visible and IsConnected after ShutDown.
        /// </summary>
        private readonly SimulatorTool simulator = new SimulatorTool();

        private readonly SimulationControl control;

        /// <summary>
        /// One entry per raised event: a fixed word for most events, the state name for
        /// StateChanged, and the passed object where a test adds its own handler. The expected
        /// strings in the tests are these entries joined by spaces.
        /// </summary>
        private readonly List<object> events = new List<object>();

        /// <summary>
        /// Handlers are attached only after Open, so loading vpus.osa here logs nothing and every
        /// test starts with an empty list.
        /// </summary>
        public SimulationControlTests()
        {
            control = new SimulationControl(simulator);
            control.Open("vpus.osa");
            control.SubmitMessage += (sender, message) => events.Add("message");
            control.ProjectOpened += project => events.Add("opened");
            control.ProjectClosed += project => events.Add("closed");
            control.SimulationEntering += project => events.Add("entering");
            control.SimulationStarted += () => events.Add("started");
            control.SimulationPaused += () => events.Add("paused");
            control.SimulationResumedFromPause += () => events.Add("resumed");
            control.SimulationCompleted += () => events.Add("completed");
            control.ConnectionLost += () => events.Add("lost");
            control.ConnectionStateChanged += () => events.Add("connection");
            control.StateChanged += state => events.Add(state.SimulatorState.State);
        }

        private IProject Project => control.CurrentProject;

        private IVpuPortEntity Port(int vpu, int port) => Project.Vpus[vpu].VpuPorts[port];

        /// <summary>
        /// Returns the port's last data element, not its first.
        /// </summary>
        private IVpuPortDataElementEntity Element(int vpu, int port) => Port(vpu, port).DataElements.Last();

        /// <summary>
        /// Collects writable properties whose type is sealed, which includes string and every value
        /// type. They come from the project, its configuration, VPU 0, port 0 of VPU 0 and the last
        /// element of port 1 of VPU 1, in that order.
        /// </summary>
        private IEnumerable<Tuple<object, System.Reflection.PropertyInfo>> Settable() => new object[] { Project, Project.ProjectConfiguration, Project.Vpus[0], Port(0, 0), Element(1, 1) }
            .SelectMany(entity => entity.GetType().GetProperties().Where(property => property.GetSetMethod() != null && property.PropertyType.IsSealed)
            .Select(property => Tuple.Create(entity, property)));

        [Fact]
        public void CloseNewOpenAndFirstLaunchFlagRaiseTheirEventsAndJobsNeedAProject()
        {
            Project.ProjectAuthor = "Ann";
            // The project was just edited, so Close(false) is expected to refuse and New to refuse
            // as well. Each refusal logs a message, which gives the two leading "message" entries.
            Assert.False(control.Close(false) || control.New());
            Assert.True(control.Close(true));

            // With no project open, each of these jobs is expected to throw NoProjectException.
            Assert.All(new Action[] { () => control.Save("none.osa"), () => control.Close(true), () => control.Download(), () => control.ConnectUnconnectedPortsByName() },
                job => Assert.Throws<NoProjectException>(job));
            // Opening a missing file must wrap the underlying error as InnerException.
            Assert.NotNull(Assert.Throws<OsimControlException>(() => control.Open("none.osa")).InnerException);
            Assert.True(control.New() && !Project.Vpus.Any());
            // events.Add is the handler, so the argument itself is logged. The expected string
            // ends with the control's ToString, which means the control passes itself.
            control.FirstRunDetected += events.Add;
            control.FirstLaunchFlag = true;
            Assert.Equal("message message closed Unloaded opened Unloaded " + control, string.Join(" ", events));
        }

        [Fact]
        public void EditsMakeTheProjectDirtyAndSaveKeepsThem()
        {
            control.ExportVariableDescriptionFilesAfterSaving = true;
            control.ProjectChanged += (sender, eventArguments) => events.Add(sender);
            control.ProjectSaved += events.Add;
            // Every collected property gets the number 3, converted to that property's type.
            Settable().ToList().ForEach(edit => edit.Item2.SetValue(edit.Item1, Convert.ChangeType(3, edit.Item2.PropertyType)));
            // Expects 16 ProjectChanged entries, one per edit. The last sender is Element(1, 1)
            // because it is the last entity in Settable's order.
            Assert.True(control.IsDirty && events.Count == 16 && events.Last() == Element(1, 1));
            Assert.True(control.Save("edited.osa") && !control.IsDirty && events.Last() == Project);

            // With export enabled, saving edited.osa also writes edited.Controller.vdf. Its first
            // line is the tab-separated entry for Torque[0], ending in the edited value 3.
            Assert.Equal("Torque[0]\tOutgoing\tNm\t3", File.ReadAllLines("edited.Controller.vdf")[0]);
            control.Open("edited.osa");
            Assert.All(Settable(), edit => Assert.Equal(Convert.ChangeType(3, edit.Item2.PropertyType), edit.Item2.GetValue(edit.Item1)));
        }

        [Fact]
        public void ImportVpuConnectUnconnectedPortsByNameAndRemoveVpuChangeTheVpusAndTheirConnections()
        {
            control.New();
            // Reads the VPUs out of a file without opening it as the project.
            var vpus = control.GetVpusFromOsa("vpus.osa");
            // Importing with the flag false must add no bus. The later imports pass true, and
            // after the round trip the project holds one bus named CAN1.
            Project.ImportVpu(vpus[0], false);
            Assert.Empty(Project.Buses);
            Project.RemoveVpu(Project.Vpus[0]);
            Project.ImportVpu(vpus[0], true);
            Project.ImportVpu(vpus[1], true);
            Assert.Same(Project, Element(1, 0).Project);
            // Importing the same VPU a second time is refused.
            Assert.Throws<OsimControlException>(() => Project.ImportVpu(vpus[0], true));
            control.Save("imported.osa");
            control.Open("imported.osa");
            Assert.Equal("CAN1", Project.Buses.Single().Name);

            // Logs AutoconnectActive at each change. Finding true in the log shows the flag was
            // set while connecting, and it must read false once the call returns.
            control.ProjectChanged += (sender, eventArguments) => events.Add(Project.AutoconnectActive);
            Assert.Equal(3, control.ConnectUnconnectedPortsByName());
            // The control's call made 3 connections, so the project finds none left and returns 0.
            Assert.True(Project.ConnectUnconnectedPortsByName() == 0 && events.Contains(true) && !Project.AutoconnectActive);
            Project.RemoveVpu("Plant");
            // Removing Plant must also drop the connections it took part in.
            Assert.False(Element(0, 0).IsConnected || Project.VpuPortElementConnections.Any());
            Assert.Throws<OsimControlException>(() => Project.RemoveVpu("Plant"));
        }

        [Fact]
        public void ConnectVpuPortsAndPortConnectionsConnectElementsForGoodOrRefuseAndShowInAPropertyGrid()
        {
            // Connects Controller.Torque to Plant.Torque, using element index 0 on each side.
            Action connect = () => Project.ConnectVpuPorts("Controller", "Torque", "Plant", "Torque", 0, 0);
            connect();
            var connection = Project.VpuPortElementConnections.Single();
            Assert.True(connection.Value.ReceivedFrom.ConnectedTo.Single() == connection.Value && Element(0, 0).IsConnected);
            Assert.Equal("Torque[0] 1.5 Plant.Torque", $"{connection.Key.Item1.Name} {connection.Key.Item2.InitialValue} {Port(0, 0).SendsTo.Single()}");
            control.Save("connected.osa");
            control.Open("connected.osa");

            Assert.Equal("Controller.Torque", Port(1, 0).ReceivesFrom);
            // The reversed direction, a repeat of the same link and element index 2 on Setpoints
            // must each throw.
            Assert.Throws<OsimControlException>(() => Project.ConnectVpuPorts("Plant", "Torque", "Controller", "Torque", 0, 0));
            Assert.Throws<OsimControlException>(connect);
            Assert.Throws<OsimControlException>(() => Project.ConnectVpuPorts("Controller", "Setpoints", "Plant", "Setpoints", 2, 0));

            var destination = Port(1, 1).DataElements.First();
            Port(0, 1).AddVpuPortConnection(destination);
            // Removing with indices 1, 1 must leave this link in place, because it is still the
            // last connection.
            Port(0, 1).RemoveVpuPortConnection(destination, 1, 1);
            Assert.Same(destination, Project.VpuPortElementConnections.Last().Value);
            Port(0, 1).RemoveVpuPortConnection(destination);
            // A second removal of a link that is already gone is expected not to throw.
            Port(0, 1).RemoveVpuPortConnection(destination);
            Port(0, 1).AddVpuPortConnection(1, destination);

            // Only the first Torque link and the link added at index 1 remain.
            Assert.Equal("Torque[0] Setpoints[1]", string.Join(" ", Project.VpuPortElementConnections.Keys.Select(key => key.Item1.Name)));

            // The flag picks which connection property shows in a property grid: false on the port
            // hides ReceivesFrom and keeps SendsTo. True on the element shows ReceivedFrom and
            // hides ConnectedTo.
            Port(0, 0).SetBrowsableAttribute(false);
            Element(0, 0).SetBrowsableAttribute(true);

            var port = TypeDescriptor.GetProperties(Port(0, 0));
            var element = TypeDescriptor.GetProperties(Element(0, 0));
            Assert.True(!port["ReceivesFrom"].IsBrowsable && port["SendsTo"].IsBrowsable && element["ReceivedFrom"].IsBrowsable && !element["ConnectedTo"].IsBrowsable);
        }

        [Fact]
        public void CommandsDriveTheSimulatorToItsBreakAndEndAndItsConnectionIsWatched()
        {
            // Nothing has been downloaded yet, so Start and Pause both return false.
            Assert.False(control.Start() || control.Pause());
            control.ConnectEventConnectionStateChanged();
            // One Step advances simulation time by 0.001.
            Assert.True(control.Download() && control.Step() && control.SimulationTime == 0.001);
            control.DisconnectEventConnectionStateChanged();
            // Download is refused while running, and Stop resets the time to 0.
            Assert.True(control.Start() && !control.Download() && control.Pause() && control.Stop() && control.SimulationTime == 0);

            Project.ProjectConfiguration.BreakAtTime = 0.1;
            Project.ProjectConfiguration.SimulationTime = 0.2;
            control.Start();
            // The run pauses at BreakAtTime 0.1. By then the log holds 16 entries, the first 16 of
            // the expected string. The wait gives up after 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => events.Count == 16, 10000) && control.SimulationTime == 0.1);
            control.Start();
            // The second Start resumes and completes at 0.2, bringing the log to 20 entries.
            Assert.True(SpinWait.SpinUntil(() => events.Count == 20, 10000) && control.SimulationTime == 0.2);
            // Disconnecting is expected to log "lost" and move the state to Unloaded.
            simulator.Disconnect();
            control.Visible = true;
            control.Download();
            control.Start();
            control.ShutDown();

            Assert.True(simulator.Visible && !simulator.IsConnected);
            Assert.Equal("message message connection Stopped Paused resumed Running message paused Paused Stopped entering started Running paused Paused"
                + " resumed Running completed Stopped lost Unloaded Stopped entering started Running Unloaded", string.Join(" ", events));
        }

        [Theory]
        [InlineData("Unloaded", "1000000")]
        [InlineData("Stopped", "1110001")]
        [InlineData("Running", "0001111")]
        [InlineData("Paused", "0110111")]
        public void SimulatorStateFlagsFollowTheState(string name, string flags)
        {
            var state = new SimulatorState(name);

            // One digit per ISimulatorState property, in the order reflection returns them, with 1
            // for true.
            Assert.Equal(flags, string.Concat(typeof(ISimulatorState).GetProperties().Select(flag => (bool)flag.GetValue(state) ? 1 : 0)));
            // Two states built from the same name must be equal.
            Assert.True(!state.IsStatic && state.Equals(new SimulatorState(name)));
        }
    }
}
