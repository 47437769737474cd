// Stand-in for Syncfusion.SfRadialMenu.Android and Syncfusion.Licensing (not served): a radial menu whose center
// button opens its items as tappable views (an item with items opens them in turn); the licence registration
// only keeps the key it is given.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Syncfusion.Licensing
{
    public static partial class SyncfusionLicenseProvider
    {
        public static string RegisteredKey { get; private set; }
        /// <summary>
        /// The key is only stored here; Syncfusion's provider also validates it when its controls
        /// are used.
        /// </summary>
        public static void RegisterLicense(string key) => RegisteredKey = key;
    }
}

namespace Syncfusion.SfRadialMenu.Android
{
    public enum LayoutType { Default, Custom }

    public partial class SfRadialMenu : FrameLayout
    {
        View _centerButtonView;
        ObservableCollection<SfRadialMenuItem> _shown;

        public SfRadialMenu(Context context) : base(context)
        {
            Items = new ObservableCollection<SfRadialMenuItem>();
        }

        public ObservableCollection<SfRadialMenuItem> Items { get; }
        /// <summary>
        /// The rim, radius, rotation, drag, animation and layout settings are stored but never used
        /// in this stub. Item views are added straight to the frame with no circular layout, unlike
        /// Syncfusion's menu, which places items around its rim.
        /// </summary>
        public Color RimColor { get; set; }
        public double RimRadius { get; set; }
        public double CenterButtonRadius { get; set; }
        public bool EnableCenterButtonAnimation { get; set; }
        public bool EnableRotation { get; set; }
        public bool IsDragEnabled { get; set; }
        public LayoutType LayoutType { get; set; }
        public Color SelectionColor { get; set; }
        public View CenterButtonBackIcon { get; set; }
        public bool IsOpen => _shown != null;
        public event EventHandler Opened;
        public event EventHandler Closed;

        /// <summary>Tapping the center button opens the menu, or closes it when it is open.</summary>
        public View CenterButtonView
        {
            get => _centerButtonView;
            set
            {
                if (_centerButtonView != null)
                {
                    RemoveView(_centerButtonView);
                }
                _centerButtonView = value;
                _centerButtonView.Click += (s, e) => { if (IsOpen) Close(); else Show(Items); };
                AddView(_centerButtonView);
            }
        }

        internal void Show(ObservableCollection<SfRadialMenuItem> items)
        {
            var opening = !IsOpen;
            Hide();
            _shown = items;
            foreach (var item in items)
            {
                AddView(item);
            }
            if (opening)
            {
                Opened?.Invoke(this, EventArgs.Empty);
            }
        }

        void Hide()
        {
            foreach (var item in _shown ?? Enumerable.Empty<SfRadialMenuItem>())
            {
                RemoveView(item);
            }
        }

        public void Close()
        {
            if (!IsOpen)
            {
                return;
            }
            Hide();
            _shown = null;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A menu item: its view is what the host sees; a tap raises ItemTapped, or opens its own items.</summary>
    public partial class SfRadialMenuItem : FrameLayout
    {
        View _view;

        public SfRadialMenuItem(Context context) : base(context)
        {
            Items = new ObservableCollection<SfRadialMenuItem>();
            Click += (s, e) =>
            {
                var menu = Parent as SfRadialMenu;
                if (Items.Count > 0)
                {
                    menu?.Show(Items);
                    return;
                }
                ItemTapped?.Invoke(this, EventArgs.Empty);
                menu?.Close();
            };
        }

        public ObservableCollection<SfRadialMenuItem> Items { get; }
        public double ItemWidth { get; set; }
        public double ItemHeight { get; set; }
        public Color BackgroundColor { get; set; }
        public int SegmentIndex { get; set; }
        public event EventHandler ItemTapped;

        public View View
        {
            get => _view;
            set
            {
                RemoveAllViews();
                _view = value;
                AddView(value);
            }
        }
    }
}
