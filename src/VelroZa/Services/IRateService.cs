/*
 * Opens the rating page, or a rating popup with a bool result.
 */
using System.Threading.Tasks;

namespace VelroZa.Services
{
    internal interface IRateService
    {
        void OpenRatePage();
        Task<bool> OpenRatePopup();
    }
}
