/*
 * Inflates the popup_before_connect layout into this LinearLayout, applies the icon typeface to
 * its icon, and listens for clicks on the close button. A click shows a toast through the
 * IToastHelper resolved from App.Container, and nothing in this class hides or removes the popup.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    internal class PopupBeforeConnectSfControl : LinearLayout, View.IOnClickListener
    {
        public PopupBeforeConnectSfControl(Context context) : base(context)
        {
            Initialize(context);
        }

        public PopupBeforeConnectSfControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public PopupBeforeConnectSfControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating with this as root attaches the layout's views to this control, so the
            // FindViewById calls find them.
            var root = LayoutInflater.FromContext(context).Inflate(Resource.Layout.popup_before_connect, this);
            root.FindViewById<TextView>(Resource.Id.MenuItemIcon).SetupIconTypeFaceForApiLess26(context);
            root.FindViewById<TextView>(Resource.Id.CustomSelectionCloseButton).SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // IToastHelper is resolved on every click rather than stored.
            App.Container.Resolve<IToastHelper>().ShowToast(Resource.String.before_connect_msg_toast);
        }
    }
}
