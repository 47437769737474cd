/*
 * Contract for analytics: records dialogs opened, button presses, manual and automatic connection
 * outcomes, the free-connection choice with ads watched, connection duration, and errors by area.
 */
using System;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IAppCenterManager
    {
        void TrackUserOpenedFragment(DialogFragmentType dialogFragmentType);

        void TrackUserActions(MenuButtonType menuButtonType);

        void TrackUserActions(OtherButtons otherUserAction);

        void TrackUserManualConnection(bool success);

        void TrackUserAutoConnection(bool success);

        void TrackBeforeFreeConnection(bool accept, int numberOfWwatchedAds);

        void TrackConnectionProblem(ConnectionErrorEnum problem, bool isManualConnection);

        void TrackConnectionTime(DateTime connectionStart, bool isThereWasReconnection);

        void TrackAppStateError(Exception ex);

        void TrackHeartBeatError(Exception ex);

        void TrackVibrationError(Exception ex);

        void TrackWiFiError(Exception ex);

        void TrackApError(Exception ex);

        void TrackUsbError(Exception ex);

        /// <summary>
        /// EventRaiser calls this with the name of the event whose handler threw.
        /// </summary>
        void TrackEventError(Exception ex, string eventName);
    }
}
