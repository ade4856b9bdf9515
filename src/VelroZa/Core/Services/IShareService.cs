/*
 * Starts sharing, either generally or through Twitter, Facebook or Instagram.
 */
namespace VelroZa.Core.Services
{
    public interface IShareService
    {
        void ShareOthers();
        void ShareWithTwitter();
        void ShareWithFacebook();
        void ShareWithInstagram();
    }
}
