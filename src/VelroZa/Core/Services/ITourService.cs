/*
 * Keeps the tour's current step, which can be set or incremented, and a completion flag that can
 * be set or cleared.
 */
namespace VelroZa.Core.Services
{
    public interface ITourService
    {
        int GetTourStep();
        void SetTourStep(int step);
        void IncrementTourStep();
        bool IsTourCompleted();
        void MarkTourAsCompleted();
        void MarkTourAsUnCompleted();
    }
}
