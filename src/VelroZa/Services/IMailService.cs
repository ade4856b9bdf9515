/*
 * Opens the feedback mail.
 */
namespace VelroZa.Services
{
    internal interface IMailService
    {
        void OpenFeedbackMail();
    }
}
