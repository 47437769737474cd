/*
 * Pages of the connect dialog's pager: position 0 is the automatic server search, position 1 the
 * manual address input, in the order of the dialog's tabs.
 */
using Android.Support.V4.App;

namespace PridaVan.AndroidController.Fragments.MainDialogs.Connect
{
    internal class ConnectPageAdapter : FragmentPagerAdapter
    {
        public ConnectPageAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
        }

        public override int Count => 2;

        public override Fragment GetItem(int position)
        {
            return position == 0 ? new ConnectAutoSearchPageFragment() : (Fragment)new ConnectManuallyPageFragment();
        }
    }
}
