/*
 * Wraps two cdecl functions from a bundled native shared library. One receives three string fields
 * of a server info response and returns a bool. The other fills a byte buffer that becomes the
 * user id.
 */
using System.Runtime.InteropServices;
using System.Text;
using PridaVan.Ipc.Messages;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class NativeLib
    {
        private const string DllFilePath = "libPridaVan_AndroidController_Lib.so";

        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ParseRs(string str1, string str2, string str3);

        [DllImport(DllFilePath, CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetUserId(byte[] buf, string deviceId, int deviceIdLength, int numberOfWatchedAds);

        public bool Parse(ServerInfoResponse response)
        {
            return ParseRs(response.GameName, response.StartTime, response.SinkPort);
        }

        /// <summary>
        /// deviceId must be non-null. The native side writes into a 128-byte buffer, which is
        /// ASCII-decoded and cut to deviceId.Length + 14 characters. For example, a 16-character id
        /// yields 30 characters, and an id longer than 114 characters makes Array.Copy throw.
        /// </summary>
        public char[] GetUserId(string deviceId, int numberOfWatchedAds)
        {
            var byteBuf = new byte[128];
            GetUserId(byteBuf, deviceId, deviceId.Length, numberOfWatchedAds);
            var charBuf = Encoding.ASCII.GetString(byteBuf).ToCharArray();

            var userId = new char[deviceId.Length + 14];
            System.Array.Copy(charBuf, 0, userId, 0, userId.Length);


            return userId;
        }
    }
}
