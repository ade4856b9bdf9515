/*
 * Decides whether to ask for a rating or a share, in general and at startup, and starts those
 * requests.
 */
namespace VelroZa.Core.Services
{
    public interface IUserRequestService
    {
        bool ShouldAppAskRatingRequest();
        bool ShouldAppAskRatingRequestAtStartup();
        bool ShouldAppAskShareRequest();
        bool ShouldAppAskShareRequestAtStartup();
        void StartShareRequest();
        void StartRatingRequest();
    }
}
