/*
 * Shows long toasts built from string resources of the current activity, and posts the work to the
 * main thread when called from another thread. Every toast replaces the default view with a
 * centered TextView: white text on dark gray, padded by 10 pixels.
 */
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.BusinessLogic
{
    internal class ToastHelper : IToastHelper
    {
        public void ShowToast(
            int resId,
            string additionalMessage)
        {
            // Toasts must be created on the UI thread. When called from another thread, this only
            // queues the work and returns before the toast appears.
            if (MainThread.IsMainThread)
            {
                this.ShowToastGui(resId, additionalMessage);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => this.ShowToastGui(resId, additionalMessage));
            }
        }

        public void ShowToast(int resId)
        {
            if (MainThread.IsMainThread)
            {
                this.ShowToastGui(resId);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => this.ShowToastGui(resId));
            }
        }

        /// <summary>
        /// The extra text goes on a second line. A null additionalMessage concatenates as empty,
        /// which leaves a trailing newline.
        /// </summary>
        private void ShowToastGui(int resId, string additionalMessage)
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            string message = activity.GetString(resId);
            this.ShowToastGui(activity, message + "\n" + additionalMessage);
        }

        private void ShowToastGui(int resId)
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            string message = activity.GetString(resId);
            this.ShowToastGui(activity, message);
        }

        private void ShowToastGui(Context context, string toastMessage)
        {
            Toast toast = Toast.MakeText(context, toastMessage, ToastLength.Long);
            var textView = new TextView(context)
            {
                Gravity = GravityFlags.Center,
                Text = toastMessage,
            };
            textView.SetBackgroundColor(Color.DarkGray);
            textView.SetTextColor(Color.White);
            textView.SetPadding(10, 10, 10, 10);
            toast.View = textView;
            toast.Show();
        }
    }
}
