/*
 * Opens outside apps: the Pro listing in Google Play, an email composer, or a video chosen by
 * resource id.
 */
namespace PridaVan.AndroidController.Abstractions
{
    public interface IExternalServicesHelper
    {
        void OpenProInGooglePlay();

        void OpenEmailSender();

        void OpenYoutubeVideo(int resId);
    }
}
