/*
 * Sends usage analytics and handled exceptions to App Center. The constructor starts the SDK with
 * its Analytics and Crashes modules, so an instance has to exist before tracking calls can report
 * anything. The Track methods turn enum values into fixed event names, group durations and counts
 * into coarse buckets, and send each as a string-keyed property dictionary. The error methods
 * differ only in the short ErrorType tag that marks where an exception came from.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Enums;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;

namespace PridaVan.AndroidController.BusinessLogic
{
    internal class AppCenterManager : IAppCenterManager
    {
        public AppCenterManager()
        {
            // App Center starts when this class is constructed, with only the Analytics and
            // Crashes modules enabled.
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                typeof(Analytics), typeof(Crashes));
        }
        public void TrackUserOpenedFragment(DialogFragmentType dialogFragmentType)
        {
            // Names are spelled out rather than taken from ToString, so renaming an enum member
            // does not change the reported name; any value without a case reports "NA".
            string type = dialogFragmentType switch
            {
                DialogFragmentType.AboutDialog => "AboutDialog",
                DialogFragmentType.BeforeConnectionFreeDialog => "BeforeConnectionFreeDialog",
                DialogFragmentType.ConnectServerDialog => "ConnectServerDialog",
                DialogFragmentType.OptionsDialog => "OptionsDialog",
                DialogFragmentType.ProDialog => "ProDialog",
                DialogFragmentType.SelectThemeDialog => "SelectThemeDialog",
                DialogFragmentType.StartGuideDialog => "StartGuideDialog",
                DialogFragmentType.ErrorDialog => "ErrorDialog",
                _ => "NA"
            };
            // Every dialog shares one DialogOpened event, and dialogs are told apart only by the
            // DialogType property.
            Analytics.TrackEvent("DialogOpened", new Dictionary<string, string> { { "DialogType", type } });
        }

        public void TrackUserActions(MenuButtonType menuButtonType)
        {
            // NA is not reported at all here, whereas the OtherButtons overload does send "NA" for
            // unmapped values.
            if (menuButtonType == MenuButtonType.NA)
            {
                return;
            }
            // Names mostly match the enum members, but PaintButton is reported as
            // SelectThemeButton and PowerOff as PowerOffButton.
            string action = menuButtonType switch
            {
                MenuButtonType.AboutButton => "AboutButton",
                MenuButtonType.ConnectButton => "ConnectButton",
                MenuButtonType.ContactMeButton => "ContactMeButton",
                MenuButtonType.DisconnectButton => "DisconnectButton",
                MenuButtonType.HelpButton => "HelpButton",
                MenuButtonType.OptionsButton => "OptionsButton",
                MenuButtonType.PaintButton => "SelectThemeButton",
                MenuButtonType.PowerOff => "PowerOffButton",
                MenuButtonType.ProButton => "ProButton",
                MenuButtonType.VideosButton => "VideosButton",
                _ => "NA"
            };

            // Both overloads share the UserAction event name and Action key, so menu buttons and
            // dialog buttons land in one report.
            Analytics.TrackEvent("UserAction", new Dictionary<string, string> { { "Action", action } });
        }

        public void TrackUserActions(OtherButtons otherUserAction)
        {
            string buttonName = otherUserAction switch
            {
                OtherButtons.EmailSendButton => "EmailSendButton",
                OtherButtons.ProDialogBuyProButton => "ProDialogBuyProButton",
                OtherButtons.ThemeDialogBuyProButton => "ThemeDialogBuyProButton",
                OtherButtons.BeforeConnectBuyProButton => "BeforeConnectBuyProButton",
                OtherButtons.FreeConnectButton => "FreeConnectButton",
                OtherButtons.WatchAddButton => "WatchAddButton",
                _ => "NA"
            };
            Analytics.TrackEvent("UserAction", new Dictionary<string, string> { { "Action", buttonName } });
        }

        public void TrackBeforeFreeConnection(bool accept, int numberOfWwatchedAds)
        {
            // Booleans go out through ToString, so Accept is "True" or "False". The ad count is
            // sent exactly, unlike in TrackNumberOfWatchedAds, which buckets it.
            Analytics.TrackEvent("BeforeFreeConnect", new Dictionary<string, string>
            {
                { "Accept", accept.ToString() },
                { "NumberOfAds", numberOfWwatchedAds.ToString() }
            });
        }

        public void TrackUserManualConnection(bool success)
        {
            Analytics.TrackEvent("ManualConnection", new Dictionary<string, string>
            {
                { "Success", success.ToString() }
            });
        }

        /// <summary>
        /// Manual and automatic attempts go to separate events that share the Success property, so
        /// their rates can be compared apart.
        /// </summary>
        public void TrackUserAutoConnection(bool success)
        {
            Analytics.TrackEvent("AutoConnection", new Dictionary<string, string>
            {
                { "Success", success.ToString() }
            });
        }
        public void TrackConnectionProblem(ConnectionErrorEnum problem, bool isManualConnection)
        {
            // ProblemType is the enum member name from ToString, so renaming a ConnectionErrorEnum
            // member changes the reported value.
            Analytics.TrackEvent("ConnectionProblem", new Dictionary<string, string>
            {
                { "ConnectionType", isManualConnection ? "manual" : "auto" },
                { "ProblemType", problem.ToString() },
            });
        }
        public void TrackConnectionTime(DateTime connectionStart, bool isThereWasReconnection)
        {
            // Elapsed time uses local DateTime.Now, so connectionStart must be in local time too;
            // a start in the future gives a negative span that lands in "<1".
            var connectionTime = DateTime.Now - connectionStart;
            string connectionTimeGroup = "";
            // Each lower bound is inclusive: exactly 5 minutes gives "5-10", 45 minutes gives
            // "30-60", and 3 hours gives ">120".
            if (connectionTime < TimeSpan.FromMinutes(1))
            {
                connectionTimeGroup = "<1";
            }
            else if (connectionTime < TimeSpan.FromMinutes(5))
            {
                connectionTimeGroup = "1-5";
            }
            else if (connectionTime < TimeSpan.FromMinutes(10))
            {
                connectionTimeGroup = "5-10";
            }
            else if (connectionTime < TimeSpan.FromMinutes(20))
            {
                connectionTimeGroup = "10-20";
            }
            else if (connectionTime < TimeSpan.FromMinutes(30))
            {
                connectionTimeGroup = "20-30";
            }
            else if (connectionTime < TimeSpan.FromMinutes(60))
            {
                connectionTimeGroup = "30-60";
            }
            else if (connectionTime < TimeSpan.FromMinutes(120))
            {
                connectionTimeGroup = "60-120";
            }
            else
            {
                connectionTimeGroup = ">120";
            }
            Analytics.TrackEvent("ConnectionTime", new Dictionary<string, string> {
                { "Time", connectionTimeGroup },
                { "Reconnect", isThereWasReconnection.ToString() }
            });
        }

        public void TrackNumberOfWatchedAds(int numberOfWatchedAds)
        {
            string numberOfWatchedAdsGroup = string.Empty;
            // Counts up to 5 are sent exactly, negatives included. For example, 7 becomes "5-10",
            // 15 becomes "10-20", and 20 or more becomes ">20".
            if (numberOfWatchedAds <= 5)
            {
                numberOfWatchedAdsGroup = numberOfWatchedAds.ToString();
            }
            else if (numberOfWatchedAds < 10)
            {
                numberOfWatchedAdsGroup = "5-10";

            }
            else if (numberOfWatchedAds < 20)
            {
                numberOfWatchedAdsGroup = "10-20";
            }
            else
            {
                numberOfWatchedAdsGroup = ">20";
            }
            Analytics.TrackEvent("NumberOfWatchedAds", new Dictionary<string, string> {
                { "Number", numberOfWatchedAdsGroup }
            });
        }

        public void TrackAppStateError(Exception ex)
        {
            // The ErrorType tag is the only thing that sets these reports apart from those of the
            // other error methods.
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "AS" }
            });
        }

        public void TrackHeartBeatError(Exception ex)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "HB" }
            });
        }

        public void TrackVibrationError(Exception ex)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "V" }
            });
        }

        public void TrackWiFiError(Exception ex)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "WiFi-Connection" }
            });
        }

        public void TrackApError(Exception ex)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "AP-Connection" }
            });
        }

        public void TrackUsbError(Exception ex)
        {
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "USB-Connection" }
            });
        }

        public void TrackEventError(Exception ex, string eventName)
        {
            // Besides the tag, the event name is attached so that reports can be grouped by which
            // event failed.
            Crashes.TrackError(ex, new Dictionary<string, string> {
                { "ErrorType", "E" },
                { "EventName", eventName }
            });
        }
    }
}
