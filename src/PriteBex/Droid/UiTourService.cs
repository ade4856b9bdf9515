/*
 * Starting a tour does nothing here; the call returns immediately.
 */
using VelroZa.Core.Services;

internal class UiTourService : IUiTourService
{
    public void StartTour() { }
}
