/*
 * Runs an action behind an Android runtime permission. If the permission is already granted the
 * action runs at once; otherwise an optional snackbar rationale may come first, then a request
 * goes out with a fresh request code and the two callbacks are stored under that code. The
 * activity must forward its permission result to OnActivityRequestPermissionsResult, which looks
 * up the stored entry by code and runs the granted or rejected callback.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class PermissionsHelper : IPermissionsHelper
	{
		/// <summary>
		/// Grows by one entry per request and is never pruned; codes stay unique because the
		/// counter only increases.
		/// </summary>
		private List<PermissionHandlers> _permissionHandlers = new List<PermissionHandlers>();
		/// <summary>
		/// Pre-incremented before use, so the first request code is 2, then 3, and so on.
		/// </summary>
		private int _permissionRequestNumber = 1;

		private readonly ISnackBarHelper _snackBarHelper;
		private readonly ILogger _logger;

		public PermissionsHelper(ISnackBarHelper snackBarHelper, ILogger logger)
		{
			_snackBarHelper = snackBarHelper;
			_logger = logger;
		}

		public void OnActivityRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			// A code this helper never issued, for example from another component's request, only
			// logs a warning.
			var permissionHandler = _permissionHandlers.FirstOrDefault(x => x.RequestCode == requestCode);

			if (permissionHandler == null)
			{
				_logger.Warning($"Missing permission handler for requestCode: {requestCode}");
				return;
			}

			// One permission is requested at a time, so exactly one result means granted; an empty
			// result, which Android returns when the request is cancelled, counts as rejected.
			if (grantResults.Length == 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
			{
				_logger.Info($"Permission for {permissionHandler.PermissionName} has been granted");
				permissionHandler.AfterPermissionGranted?.Invoke();
			}
			else
			{
				_logger.Info($"Permission for {permissionHandler.PermissionName} has not been granted");
				permissionHandler.AfterPermissionRejected?.Invoke();
			}
		}

		public void CallActionWithPermission(Activity activity, string permissionName, int permissionQuestionTextResourceId, int permissionButtonTextResourceId, Action afterPermissionGranted, Action afterPermissionRejected)
		{
			// check if permission is already granted
			if (ContextCompat.CheckSelfPermission(activity, permissionName) == Android.Content.PM.Permission.Granted)
			{
				// Here afterPermissionGranted is invoked without a null check, so it must be
				// non-null.
				afterPermissionGranted();
				return;
			}

			// display the question window if it needed (no question window after: first run or you checked 'Don't ask again')
			if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, permissionName))
			{
				// The request only goes out when the snackbar button is pressed; if the user never
				// presses it, neither callback runs.
				_snackBarHelper.ShowSnackBar(activity.GetText(permissionQuestionTextResourceId), activity.GetText(permissionButtonTextResourceId), () =>
				{
					RequestPermission(activity, permissionName, afterPermissionGranted, afterPermissionRejected);
				});
			}
			else // call without asking user
			{
				RequestPermission(activity, permissionName, afterPermissionGranted, afterPermissionRejected);
			}
		}

		private int NewPermissionRequestNumber()
		{
			return ++_permissionRequestNumber;
		}

		private void RequestPermission(Activity activity, string permissionName, Action afterPermissionGranted, Action afterPermissionRejected)
		{
			int requestCode = NewPermissionRequestNumber();

			_permissionHandlers.Add(new PermissionHandlers()
			{
				PermissionName = permissionName,
				RequestCode = requestCode,
				AfterPermissionGranted = afterPermissionGranted,
				AfterPermissionRejected = afterPermissionRejected
			});

			// Android answers asynchronously through the activity's result callback with this same
			// request code.
			ActivityCompat.RequestPermissions(activity, new string[] { permissionName }, requestCode);
		}

		private class PermissionHandlers
		{
			public string PermissionName { get; set; }
			public int RequestCode { get; set; }
			public Action AfterPermissionGranted { get; set; }
			public Action AfterPermissionRejected { get; set; }
		}
	}
}
