/*
 * Opens outside apps from the current foreground activity through intents: the store page, an
 * e-mail composer and a video. Each method catches any exception, logs it and shows a toast chosen
 * by resource id, so a failure never reaches the caller.
 */
using Android.App;
using Android.Content;
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using System;
using PluginCurrentActivity = Plugin.CurrentActivity.CrossCurrentActivity;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class ExternalServicesHelper : IExternalServicesHelper
	{
		private readonly IToastHelper _toastHelper;
		private readonly ILogger _logger;

		public ExternalServicesHelper(IToastHelper toastHelper, ILogger logger)
		{
			_toastHelper = toastHelper;
			_logger = logger;
		}

		public void OpenProInGooglePlay()
		{
			try
			{
				// If the plugin has no current activity, StartActivity throws and the catch shows
				// the toast.
				Activity activity = PluginCurrentActivity.Current.Activity;
				var marketIntent = new Intent(Intent.ActionView);
				marketIntent.SetData(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.pridavan.pro"));
				// The intent is limited to the store app's package; if that app is missing,
				// StartActivity throws ActivityNotFoundException, which the catch handles.
				marketIntent.SetPackage("com.android.vending");
				activity.StartActivity(marketIntent);
			}
			catch (Exception ex)
			{
				_logger.Error("Something went wrong in OpenProInGooglePlay", ex);
				_toastHelper.ShowToast(Resource.String.msg_play_store_error);
			}
		}

		public void OpenEmailSender()
		{
			try
			{
				Activity activity = PluginCurrentActivity.Current.Activity;
				// ActionSendto with a bare "mailto:" URI lets only e-mail apps handle the intent;
				// the chooser is shown with an empty title.
				var email = new Intent(Intent.ActionSendto);
				email.SetData(Android.Net.Uri.Parse("mailto:"));

				email.PutExtra(Intent.ExtraSubject, "Hello!");
				email.PutExtra(Intent.ExtraEmail, new string[] { "contact@controller-app.example" });
				email.PutExtra(Intent.ExtraText, "Hello Quateno!\n\nI have an idea/ I have a problem....");

				activity.StartActivity(Intent.CreateChooser(email, ""));
			}
			catch (Exception ex)
			{
				_logger.Error("Something went wrong in OpenEmailSender", ex);
				_toastHelper.ShowToast(Resource.String.msg_send_email_error);
			}
		}

		public void OpenYoutubeVideo(int resId)
		{
			try
			{
				Activity activity = PluginCurrentActivity.Current.Activity;
				// resId names a string resource that holds the video id; the id goes both into the
				// vnd.youtube URI and into the VIDEO_ID extra.
				string id = activity.GetString(resId);
				Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("vnd.youtube:" + id));
				intent.PutExtra("VIDEO_ID", id);
				activity.StartActivity(intent);
			}
			catch (Exception ex)
			{
				_logger.Error("Something went wrong in OpenYoutube", ex);
				_toastHelper.ShowToast(Resource.String.msg_youtube_error);
			}
		}
	}
}
