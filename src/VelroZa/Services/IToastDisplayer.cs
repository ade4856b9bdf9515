/*
 * Shows a toast with a title and message, or a dialog optionally styled as a warning.
 */
namespace VelroZa.Services
{
    internal interface IToastDisplayer
    {
        void ShowToast(string title, string message);
        void ShowDialog(string message, bool isWarning);
    }
}
