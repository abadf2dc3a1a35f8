// Stand-in for the simulator tool, a program of its own in real use: it runs only the simulation clock.
using System;
using System.Threading;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Simulator
{
    /// <summary>The simulator tool: State is "Unloaded", "Stopped", "Running" or "Paused"; Time is in seconds.</summary>
    public class SimulatorTool
    {
        private readonly Timer timer;

        private Configuration configuration;

        public SimulatorTool()
        {
            timer = new Timer(state => Tick(), null, 10, 10);
        }

        public event Action ConnectionChanged, BreakReached, SimulationEnded;

        public string State { get; private set; } = "Unloaded";

        public double Time { get; private set; }

        public bool Visible { get; set; }

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            IsConnected = true;
            ConnectionChanged?.Invoke();
        }

        public void Disconnect()
        {
            State = "Unloaded";
            IsConnected = false;
            ConnectionChanged?.Invoke();
        }

        public void Download(Osa osa)
        {
            configuration = osa.Configuration;
            Stop();
        }

        public void Start()
        {
            State = "Running";
        }

        public void Step()
        {
            Time += configuration.SingleStepTime;
            State = "Paused";
        }

        public void Pause()
        {
            State = "Paused";
        }

        public void Stop()
        {
            lock (timer)
            {
                State = "Stopped";
                Time = 0;
            }
        }

        private void Tick()
        {
            Action reached = null;
            lock (timer)
            {
                if (State != "Running")
                {
                    return;
                }
                var last = Time;
                Time += 0.01 * configuration.AccelerationFactor;
                if (configuration.BreakAtTime > 0 && last < configuration.BreakAtTime && Time >= configuration.BreakAtTime)
                {
                    Time = configuration.BreakAtTime;
                    State = "Paused";
                    reached = BreakReached;
                }
                if (configuration.SimulationTime > 0 && Time >= configuration.SimulationTime)
                {
                    Time = configuration.SimulationTime;
                    State = "Stopped";
                    reached = SimulationEnded;
                }
            }
            reached?.Invoke();
        }
    }
}
