/*
 * Runs one action once a runtime permission is granted and another if it is refused. It takes
 * resource ids for the prompt text and button, and receives the activity's permission results.
 */
using System;
using Android.App;
using Android.Content.PM;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IPermissionsHelper
    {
        void OnActivityRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);

        void CallActionWithPermission(Activity activity, string permissionName, int permissionQuestionTextResourceId, int permissionButtonTextResourceId, Action afterPermissionGranted, Action afterPermissionRejected);
    }
}
