/*
 * Holds process-wide, in-memory flags that are reset to false on creation, so unlike persisted
 * settings they start fresh with each process. Instance is the only instance, because the
 * constructor is private.
 */
namespace VelroZa.Core.Services
{
    public class CurrentAppInstanceSettings
    {
        private CurrentAppInstanceSettings()
        {
            SetDefaultValues();
        }

        public static CurrentAppInstanceSettings Instance { get; } = new CurrentAppInstanceSettings();

        #region Settings

        public bool HasRequestedRating { get; set; }

        public bool HasRequestedSharing { get; set; }

        public bool HasShownTrialMessageOnDetailView { get; set; }

        #endregion Settings

        #region Methods

        public void SetDefaultValues()
        {
            HasRequestedRating = false;
            HasRequestedSharing = false;
            HasShownTrialMessageOnDetailView = false;
        }

        #endregion Methods
    }
}
