/*
 * Makes the device vibrate, as an asynchronous call.
 */
using System.Threading.Tasks;

namespace PridaVan.AndroidController.Abstractions
{
    internal interface IVibrationHelper
    {
        Task VibrateAsync();
    }
}
