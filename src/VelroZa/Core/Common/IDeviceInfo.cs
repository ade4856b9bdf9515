namespace VelroZa.Core.Common
{
    internal interface IDeviceInfo
    {
        /// <summary>
        /// Separate from the public IDeviceInfo in VelroZa.Core.Services.
        /// </summary>
        string GetDeviceModelName();
    }
}
