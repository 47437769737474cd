/*
 * Carries the server address and the manual-connection flag into the free-connection dialog.
 */
namespace PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect
{
    class BeforeConnectFreeFragmentArgs
    {
        public string ServerAddress { get; set; }
        public bool IsManualConnection { get; set; }
    }
}
