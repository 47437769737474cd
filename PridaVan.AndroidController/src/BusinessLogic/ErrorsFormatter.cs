/*
 * Translates error codes into user-facing text through two fixed lookup tables built in the
 * constructor. One table is keyed by server error strings and the other by integer client codes.
 * Both lookups fall back to a default entry and log the missing key, so callers get a string back
 * instead of a KeyNotFoundException.
 */
using System.Collections.Generic;
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;

namespace PridaVan.AndroidController.BusinessLogic
{
    internal class ErrorsFormatter : IErrorFormatter
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Server error strings mapped to messages. ERR001 also serves as the fallback for empty or
        /// unmatched input.
        /// </summary>
        private Dictionary<string, string> _serverMessage;
        private Dictionary<int, string> _messages;

        public ErrorsFormatter(ILogger logger)
        {
            _serverMessage = new Dictionary<string, string>
            {
                {"ERR001", "Can't connect to server, internal server error"},
                {"ERR101", "Can't connect to server, max number of free-players has been reached. Please buy PRO-version of an app"},
                {"ERR102", "Can't connect to server, max number of players has been reached"},
            };

            // Client error codes. Code 999 is the fallback for unknown codes, and 0 maps to an
            // empty string. Entry 100 keeps a {0} placeholder, which neither method here fills in.
            _messages = new Dictionary<int, string>
            {
                {0, string.Empty},
                {999, "ERR999 Something went wrong" },
                {100, "Can't find server under: '{0}'"},
                {101, "Server is not responding"},
                {102, "Internal error while connecting to server"},
                {103, "Please connect to Your local WiFi, PridaVan is using WiFi connection to connect to Your game" },
                {104, "Please update Windows app. New serwer app is required" },
                {105, "Internal error while checking connection to server" },
                {201, "HeartBeatController is already running"},
                {301, "Broadcast dto has been received but get server info failed"},
                {302, "Error while adding game serwer"},
                {400, "DeviceId is null"},
                {401, "UserId is null"},
            };

            _logger = logger;
        }

        /// <summary>
        /// Null or empty input is logged and answered with the ERR001 text. Input whose length is
        /// not exactly six characters (the length of a code such as ERR102) comes back unchanged.
        /// Only six-character strings are looked up, and a miss there is logged and also answered
        /// with the ERR001 text.
        /// </summary>
        public string FormatServerError(string serverError)
        {
            if (string.IsNullOrEmpty(serverError))
            {
                _logger.Error("Missing server error content");
                return _serverMessage["ERR001"];
            }

            if (serverError.Length != 6)
            {
                return serverError;
            }

            if (!_serverMessage.ContainsKey(serverError))
            {
                _logger.Error($"Missing server error content for '{serverError}'");
                return _serverMessage["ERR001"];
            }

            return _serverMessage[serverError];
        }

        /// <summary>
        /// Example: FormatError(7) is not in the table, so it logs the missing code and returns the
        /// 999 text.
        /// </summary>
        public string FormatError(int errCode)
        {
            if (!_messages.ContainsKey(errCode))
            {
                _logger.Error($"Missing error content for code: '{errCode}'");
                return _messages[999];
            }

            return _messages[errCode];
        }
    }
}
