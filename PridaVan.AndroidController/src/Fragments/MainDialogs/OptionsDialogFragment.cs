/*
 * Options dialog: the player name sent when registering with a server and the vibration switch.
 * Both start from IOptions and are written back as soon as they change; a blank name is not kept,
 * so the last name stays.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs
{
    internal class OptionsDialogFragment : BaseDialogFragment
    {
        private readonly IOptions _options;

        public OptionsDialogFragment(IOptions options) : base(DialogFragmentType.OptionsDialog)
        {
            _options = options;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_options, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            var playerName = view.FindViewById<EditText>(Resource.Id.editTextPlayerName);
            playerName.Text = _options.PlayerName;
            playerName.TextChanged += (sender, args) =>
            {
                if (!string.IsNullOrWhiteSpace(playerName.Text))
                {
                    _options.PlayerName = playerName.Text.Trim();
                }
            };

            var vibrations = view.FindViewById<Switch>(Resource.Id.switchVibrations);
            vibrations.Checked = _options.Vibrations;
            vibrations.CheckedChange += (sender, args) => _options.Vibrations = args.IsChecked;
        }
    }
}
