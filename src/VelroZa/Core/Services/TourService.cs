/*
 * Keeps the tour's step counter and completion flag in UserSettings. Once the tour is marked
 * completed, increments are ignored until it is marked uncompleted. Completion sets the step to
 * 255; resetting sets it back to 0.
 */
using VelroZa.Core.Settings;

namespace VelroZa.Core.Services
{
    public class TourService : ITourService
    {
        /// <summary>
        /// Each TourService instance creates its own UserSettings object.
        /// </summary>
        private readonly UserSettings userSettings = new UserSettings();

        public int GetTourStep()
        {
            return this.userSettings.TourStep;
        }

        public void SetTourStep(int step)
        {
            this.userSettings.TourStep = step;
        }

        public void IncrementTourStep()
        {
            if (IsTourCompleted())
            {
                return;
            }

            // Steps are only counted while the completion flag is false.
            this.userSettings.TourStep++;
        }

        public bool IsTourCompleted()
        {
            return this.userSettings.IsTourCompleted;
        }

        public void MarkTourAsCompleted()
        {
            this.userSettings.TourStep = 255;
            this.userSettings.IsTourCompleted = true;
        }

        public void MarkTourAsUnCompleted()
        {
            this.userSettings.TourStep = 0;
            this.userSettings.IsTourCompleted = false;
        }
    }
}
