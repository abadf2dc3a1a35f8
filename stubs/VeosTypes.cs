// Stand-in for the library torneTec.Veos.Common.Libraries.VeosTypes.
namespace torneTec.Veos.Common.Libraries.VeosTypes
{
    /// <summary>Passes a message meant for the user.</summary>
    public delegate void SubmitMessageEventHandler(object sender, string message);
}
