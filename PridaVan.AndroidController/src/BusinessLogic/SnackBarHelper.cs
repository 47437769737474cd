/*
 * Shows a snackbar with one action button on a parent view that Init must set first; the bar stays
 * until it is dismissed or its button is pressed.
 */
using Android.Support.Design.Widget;
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using System;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class SnackBarHelper : ISnackBarHelper
	{
		private View _parentView;

		public SnackBarHelper()
		{
		}

		public void Init(View parentView)
		{
			_parentView = parentView;
		}

		public void ShowSnackBar(string infoText, string buttonText, Action actionAfterClick)
		{
			// The view stored by Init anchors the snackbar, so Init must run before this call.
			Snackbar.Make(_parentView, infoText, Snackbar.LengthIndefinite)
				.SetAction(buttonText, new Action<View>((arg) =>
				{
					actionAfterClick();
				})).Show();
		}
	}
}
