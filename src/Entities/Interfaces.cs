/*
 * Small contracts for logging messages, stepping forward or back, and carrying a selected flag.
 */
namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    public interface ILogger
    {
        void Log(string message);
    }

    interface INavigator
    {
        void GoNext();

        void GoBack();
    }

    public interface ISelectable
    {
        bool Selected { get; set; }
    }
}
