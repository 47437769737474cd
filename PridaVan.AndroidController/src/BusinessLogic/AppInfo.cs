/*
 * Reads the installed package's version name and version code once, in the constructor; the
 * private setters keep them fixed afterwards.
 */
using Android.Content;
using Android.Content.PM;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class AppInfo
    {
        public string AppVersion { get; private set; }
        public int AppVersionCode { get; private set; }

        public AppInfo(Context context)
        {
            PackageInfo pi = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            AppVersion = pi.VersionName;
            AppVersionCode = pi.VersionCode;
        }
    }
}
