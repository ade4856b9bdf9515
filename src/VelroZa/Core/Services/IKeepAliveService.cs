/*
 * Turns keeping the screen awake on and off.
 */
namespace VelroZa.Core.Services
{
    public interface IKeepAliveService
    {
        void EnableKeepAliveScreen();
        void DisableKeepAliveScreen();
    }
}
