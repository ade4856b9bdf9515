/*
 * Starts the walkthrough of the user interface.
 */
namespace VelroZa.Core.Services
{
    public interface IUiTourService
    {
        void StartTour();
    }
}
