/*
 * Runs a connection attempt against the app state model with user feedback around it. Both methods
 * show a loading popup, await the model, dismiss the popup, then report the outcome and return
 * whether the attempt succeeded. A server-not-compatible error opens the error dialog with a face
 * image and a compatibility message. Any other error shows the connection-error toast with the
 * model's message.
 */
using System;
using System.Threading.Tasks;
using Android.Support.V4.App;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.Enums;
using PridaVan.AndroidController.Fragments.MainDialogs.Errors;
using PridaVan.AndroidController.Fragments.Other;

namespace PridaVan.AndroidController.Controllers
{
    internal class ConnectController
    {
        private AppStateModel _appStateModel;
        private IPopupsFactory _popupsFactory;
        private IToastHelper _toastHelper;
        private IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;

        public ConnectController(AppStateModel appStateModel, IPopupsFactory popupsFactory, IToastHelper toastHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher)
        {
            _appStateModel = appStateModel;
            _popupsFactory = popupsFactory;
            _toastHelper = toastHelper;
            _mainDialogsFragmentSwitcher = mainDialogsFragmentSwitcher;
        }

        /// <summary>
        /// Uses the model's ConnectAsync and, unlike TryConnectAsync, shows a connected toast on
        /// success.
        /// </summary>
        public async Task<bool> ConnectAsync(FragmentManager fragmentManager, string restServerAddress, bool isManualConnection)
        {
            PopupLoadingFragment progressDialogFragment = _popupsFactory.ShowLoadingPopup(fragmentManager);

            var result = await _appStateModel.ConnectAsync(restServerAddress, isManualConnection);

            // The popup is dismissed whatever the result, before any toast or dialog is shown.
            progressDialogFragment.Dismiss();

            if (result.Success)
            {
                _toastHelper.ShowToast(Resource.String.connected_message);
            }
            else
            {
                // On failure Error is read for its type, so a failed result from the model is
                // expected to carry an error.
                if (result.Error.ErrorType == ConnectionErrorEnum.ServerNotCompatible)
                {
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ErrorDialog, false, new ErrorDialogFragmentArgs
                    {
                        ImageResourceId = Resource.Drawable.disappointedFaceIc2,
                        TextResourceId = Resource.String.connection_error_server_not_compatibility
                    });
                }
                else
                {
                    _toastHelper.ShowToast(Resource.String.connection_error, result.Error.ErrorMessage);
                }
            }

            return result.Success;
        }

        /// <summary>
        /// Same flow as ConnectAsync but calls the model's TryConnectAsync and shows nothing on
        /// success; failures are reported the same way.
        /// </summary>
        public async Task<bool> TryConnectAsync(FragmentManager fragmentManager, string restServerAddress, bool isManualConnection)
        {
            PopupLoadingFragment progressDialogFragment = _popupsFactory.ShowLoadingPopup(fragmentManager);

            var result = await _appStateModel.TryConnectAsync(restServerAddress, isManualConnection);

            progressDialogFragment.Dismiss();

            if (result.Success)
            {
                return true;
            }

            // Failure reporting mirrors ConnectAsync: a dialog for an incompatible server, a toast
            // with the error text otherwise.
            if (result.Error.ErrorType == ConnectionErrorEnum.ServerNotCompatible)
            {
                _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ErrorDialog, false, new ErrorDialogFragmentArgs
                {
                    ImageResourceId = Resource.Drawable.disappointedFaceIc2,
                    TextResourceId = Resource.String.connection_error_server_not_compatibility
                });
            }
            else
            {
                _toastHelper.ShowToast(Resource.String.connection_error, result.Error.ErrorMessage);
            }

            // Reached only on failure.
            return false;
        }
    }
}
