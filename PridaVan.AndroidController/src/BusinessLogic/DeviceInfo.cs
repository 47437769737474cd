/*
 * Identifies the device to the server. It builds a user id through the native library from the
 * platform device id and the watched-ads count. It also maps the platform to a client type and
 * exposes the manufacturer.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using PridaVan.Ipc.Messages.Enums;
using Plugin.DeviceInfo;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class DeviceInfo : IDeviceInfo
    {
        private readonly NativeLib _nativeLib;
        private readonly IErrorFormatter _errorFormatter;
        private readonly ILogger _logger;
        private readonly IConnectionTimeManager _connectionTimeManager;

        public DeviceInfo(NativeLib nativeLib, IConnectionTimeManager connectionTimeManager, IErrorFormatter errorFormatter, ILogger logger)
        {
            _nativeLib = nativeLib;
            _errorFormatter = errorFormatter;
            _logger = logger;
            _connectionTimeManager = connectionTimeManager;
        }

        public char[] GetUserId()
        {
            var deviceId = CrossDeviceInfo.Current.Id;
            var userId = deviceId == null ? null : _nativeLib.GetUserId(deviceId, _connectionTimeManager.NumberOfWatchedAds);

            if (deviceId == null)
            {
                _logger.Error(_errorFormatter.FormatError(400));
            }

            // When the native result is null, code 401 is logged and the device id's own
            // characters are returned instead (null without a device id, which the native library
            // is not given).
            if (userId == null)
            {
                _logger.Error(_errorFormatter.FormatError(401));
                return deviceId?.ToCharArray();
            }

            return userId;
        }

        public ClientType GetClientType()
        {
            // Only Android and iOS have their own client types. Every other platform reports
            // OtherDev.
            switch (CrossDeviceInfo.Current.Platform)
            {
                case Plugin.DeviceInfo.Abstractions.Platform.Android:
                    return ClientType.Android;
                case Plugin.DeviceInfo.Abstractions.Platform.iOS:
                    return ClientType.IOS;
                default:
                    return ClientType.Other;
            }
        }

        public string GetManufacturer() => CrossDeviceInfo.Current.Manufacturer;
    }
}
