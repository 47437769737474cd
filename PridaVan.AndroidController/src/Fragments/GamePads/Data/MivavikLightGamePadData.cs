/*
 * Preview entry for the light pad: pairs GamePadType.MivavikLightGamePad with the drawable resource id
 * shown as its preview image.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.GamePads.Data
{
    /// <summary>
    /// MivavikLightGamePadData
    /// </summary>
    class MivavikLightGamePadData : IGamePadData
    {
        public GamePadType GamePadType => GamePadType.MivavikLightGamePad;
        public int GamePadPreviewImageResource => Resource.Drawable.HpgLightControllerFragmentPreview;
    }
}
