/*
 * Opens a project through SimulationControl, imports each VPU that GetVpusFromOsa returns for the
 * path in the first argument, along with the buses its controllers use, and joins unconnected
 * ports by name. It then sets 0.5 s of simulation time, saves to a temporary file, downloads and
 * starts the run, and blocks until the completion event fires.
 */
using System;
using System.IO;
using System.Threading;
using torneTec.Veos.Components.SimulationControl;
using torneTec.Veos.Components.SimulationControl.Exceptions;

namespace Example
{
    /// <summary>
    /// Builds a project of the VPUs in an .osa file, saves it and runs its simulation to the end.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] arguments)
        {
            var control = new SimulationControl();
            // Set by the SimulationCompleted handler and waited on after Start, so Main does not
            // return while the run is still going.
            var completed = new ManualResetEventSlim();
            control.SimulationCompleted += completed.Set;
            control.StateChanged += state => Console.WriteLine($"State: {state.State}");
            try
            {
                control.New();
                foreach (var vpu in control.GetVpusFromOsa(arguments[0]))
                {
                    control.CurrentProject.ImportVpu(vpu, true);
                    Console.WriteLine($"Imported VPU {vpu.Name}");
                }
                Console.WriteLine($"Connections made: {control.ConnectUnconnectedPortsByName()}");
                control.CurrentProject.ProjectConfiguration.SimulationTime = 0.5;
                var file = Path.GetTempFileName();
                Console.WriteLine($"Saved {file}: {control.Save(file)}");
                control.Download();
                control.Start();
                completed.Wait();
                Console.WriteLine($"Completed at {control.SimulationTime} s");
            }
            catch (OsimControlException exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
    }
}
