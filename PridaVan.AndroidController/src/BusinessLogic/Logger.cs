/*
 * Writes application messages to the Android system log at info, warning and error levels, all
 * under one shared tag.
 */
using Android.Util;
using PridaVan.Common;

namespace PridaVan.AndroidController.BusinessLogic
{
    internal class Logger : ILogger
    {
        private static string Tag = "PridaVan";

        public Logger()
        {
        }

        public void Info(string msg)
        {
            Log.Info(Tag, msg);
        }

        /// <summary>
        /// The exception overloads wrap the .NET exception in a Java Throwable so the Android log
        /// call can print it alongside the message.
        /// </summary>
        public void Info(string msg, System.Exception ex)
        {
            Log.Info(Tag, msg, Java.Lang.Throwable.FromException(ex));
        }

        public void Error(string msg)
        {
            Log.Error(Tag, msg);
        }

        public void Error(string msg, System.Exception ex)
        {
            Log.Error(Tag, msg, Java.Lang.Throwable.FromException(ex));
        }

        public void Warning(string msg)
        {
            Log.Warn(Tag, msg);
        }

        public void Warning(string msg, System.Exception ex)
        {
            Log.Warn(Tag, msg, Java.Lang.Throwable.FromException(ex));
        }
    }
}
