/*
 * Exposes the project's Osa configuration as editable settings: each getter reads the model, and
 * each setter writes it through Project.Change, so the project's PropertyChanged fires with this
 * entity as sender and the property's name.
 */
using System.Drawing;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// The configuration of a project, read from and written to its model.
    /// </summary>
    public class ProjectConfigurationEntity : IProjectConfigurationEntity
    {
        private readonly Project project;

        public ProjectConfigurationEntity(Project project)
        {
            this.project = project;
        }

        /// <summary>
        /// Read through the project on every access rather than cached, so a Configuration object
        /// replaced on the Osa is picked up.
        /// </summary>
        private Configuration Configuration => project.Osa.Configuration;

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => "Configuration";

        public double SimulationTime
        {
            get => Configuration.SimulationTime;
            set => project.Change(this, () => Configuration.SimulationTime = value);
        }

        public double BreakAtTime
        {
            get => Configuration.BreakAtTime;
            set => project.Change(this, () => Configuration.BreakAtTime = value);
        }

        public double AccelerationFactor
        {
            get => Configuration.AccelerationFactor;
            set => project.Change(this, () => Configuration.AccelerationFactor = value);
        }

        public bool EnableSimulationLog
        {
            get => Configuration.EnableSimulationLog;
            set => project.Change(this, () => Configuration.EnableSimulationLog = value);
        }

        public bool EnableBusSimulationLog
        {
            get => Configuration.EnableBusSimulationLog;
            set => project.Change(this, () => Configuration.EnableBusSimulationLog = value);
        }

        public double SingleStepTime
        {
            get => Configuration.SingleStepTime;
            set => project.Change(this, () => Configuration.SingleStepTime = value);
        }

        public string ProjectName
        {
            get => project.ProjectName;
            // Delegates to the project's own setter, so this change is reported with the Project,
            // not this entity, as sender.
            set => project.ProjectName = value;
        }
    }
}
