/*
 * Resets the user interface through a single call.
 */
namespace VelroZa.Core.Services
{
    public interface IUserInterfaceController
    {
        void ResetUserInterface();
    }
}
