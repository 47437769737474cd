/*
 * Lets the user type a server IPv4 address as four separate octet fields, prefilled from the last
 * connected address, and try to connect to it. Every edit re-validates all four fields and toggles
 * the error text and the connect button. The click handler re-checks the joined address with a
 * regular expression, appends the stored port and calls ConnectController. On a successful
 * connection it opens the free-connection dialog, passing the address and a manual-connection
 * flag. Dependencies are resolved from App.Container in OnCreate, before the view exists.
 */
using System;
using System.Text.RegularExpressions;
using Android.Text;
using Android.OS;
using Android.Views;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect;

namespace PridaVan.AndroidController.Fragments.MainDialogs.Connect
{
    using Android.Support.V4.App;
    using Android.Widget;

    internal class ConnectManuallyPageFragment : Fragment
    {
        private readonly string _ipv4RegexPattern = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)+$";

        EditText _editPart1;
        EditText _editPart2;
        EditText _editPart3;
        EditText _editPart4;

        TextView _textErrorServerAddress;

        Button _manualConnectButton;

        ConnectController _connectController;
        IToastHelper _toastHelper;
        IOptions _options;
        IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;
        SerwerListener _serwerListener;

        public ConnectManuallyPageFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _connectController = App.Container.Resolve<ConnectController>();
            _toastHelper = App.Container.Resolve<IToastHelper>();
            _options = App.Container.Resolve<IOptions>();
            _serwerListener = App.Container.Resolve<SerwerListener>();
            _mainDialogsFragmentSwitcher = App.Container.Resolve<IMainDialogsFragmentSwitcher>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_connection_server_manual_connection, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _manualConnectButton = view.FindViewById<Button>(Resource.Id.manualConnectButton);
            _manualConnectButton.Click += OnButtonConnectClickedAsync;

            // IpToParts reads four entries of the split, so the stored address must contain at
            // least three dots.
            var ip = IpToParts(_options.LastConnectedIpServerAddress);

            _editPart1 = view.FindViewById<EditText>(Resource.Id.editTextPart1);
            _editPart1.Text = ip.part1;

            _editPart2 = view.FindViewById<EditText>(Resource.Id.editTextPart2);
            _editPart2.Text = ip.part2;

            _editPart3 = view.FindViewById<EditText>(Resource.Id.editTextPart3);
            _editPart3.Text = ip.part3;

            _editPart4 = view.FindViewById<EditText>(Resource.Id.editTextPart4);
            _editPart4.Text = ip.part4;

            // The handlers are attached after the prefill, so setting the saved values above does
            // not run validation.
            _editPart1.TextChanged += EditPart_TextChanged;
            _editPart2.TextChanged += EditPart_TextChanged;
            _editPart3.TextChanged += EditPart_TextChanged;
            _editPart4.TextChanged += EditPart_TextChanged;

            _textErrorServerAddress = view.FindViewById<TextView>(Resource.Id.textErrorServerAddress);
            _textErrorServerAddress.Text = string.Empty;
        }

        private void EditPart_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateIpInput();
        }

        /// <summary>
        /// All four parts are checked on every change. The button is enabled only when each field
        /// holds a number from 0 to 255: the fields 10, 0, 0, 1 enable it, while an empty field or
        /// a 300 disables it and shows the error text.
        /// </summary>
        private void ValidateIpInput()
        {
            string part1 = _editPart1.Text;
            string part2 = _editPart2.Text;
            string part3 = _editPart3.Text;
            string part4 = _editPart4.Text;

            bool part1IsValid = ValidateIpPart(part1);
            bool part2IsValid = ValidateIpPart(part2);
            bool part3IsValid = ValidateIpPart(part3);
            bool part4IsValid = ValidateIpPart(part4);

            if (part1IsValid && part2IsValid && part3IsValid && part4IsValid)
            {
                _textErrorServerAddress.Text = string.Empty;
                _manualConnectButton.Enabled = true;
            }
            else
            {
                _textErrorServerAddress.Text = Activity.GetText(Resource.String.check_form_server_address_manual);
                _manualConnectButton.Enabled = false;
            }
        }

        private bool ValidateIpPart(string part)
        {
            if (string.IsNullOrWhiteSpace(part))
            {
                return false;
            }
            // Rejects non-numeric text; a value too large for int also fails here rather than at
            // the range check.
            if (!int.TryParse(part, out int partInt))
            {
                return false;
            }
            if (partInt < 0 || partInt > 255)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is async void because it is a Click handler. The fields and button are disabled for
        /// the whole await, so they cannot change while a connection attempt runs. They are
        /// re-enabled afterwards whether or not the attempt succeeded.
        /// </summary>
        private async void OnButtonConnectClickedAsync(object sender, EventArgs e)
        {
            SetUiEnable(false);

            var parsedIpValue = GetIpParsedValue();
            if (!parsedIpValue.successfullyParsed)
            {
                _toastHelper.ShowToast(Resource.String.check_form_server_address_manual);
                SetUiEnable(true);
                return;
            }

            string restServerAddress = $"{parsedIpValue.value}:{_options.LastConnectedServerPort}";

            bool connSuccess = await _connectController.TryConnectAsync(
                ChildFragmentManager,
                restServerAddress,
                false
                );

            if (connSuccess)
            {
                // Hands the same address on to the free-connection dialog, marked as manual so the
                // connect call there is made with the manual flag.
                _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.BeforeConnectionFreeDialog, true, new BeforeConnectFreeFragmentArgs
                {
                    ServerAddress = restServerAddress,
                    IsManualConnection = true
                });
            }

            SetUiEnable(true);
        }

        private void SetUiEnable(bool enabled)
        {
            _manualConnectButton.Enabled = enabled;
            _editPart1.Enabled = enabled;
            _editPart2.Enabled = enabled;
            _editPart3.Enabled = enabled;
            _editPart4.Enabled = enabled;
        }

        private (bool successfullyParsed, string value) GetIpParsedValue()
        {
            // Joins the raw field texts, so the whole address is checked again here even though
            // each part was validated on edit.
            var ip = _editPart1.Text + "." + _editPart2.Text + "." + _editPart3.Text + "." + _editPart4.Text;
            var match = Regex.Match(ip, _ipv4RegexPattern);
            var zeroMatch = Regex.Match(ip, @"0+\.0+\.0+\.0+");
            bool successfullyParsed = match.Success;

            if (zeroMatch.Success) successfullyParsed = false;

            return (successfullyParsed, ip);
        }

        private (string part1, string part2, string part3, string part4) IpToParts(string ip)
        {
            // Splits a dotted address; any segments after the fourth are ignored.
            var array = ip.Split('.');
            return (array[0], array[1], array[2], array[3]);
        }
    }
}
