/*
 * Preview entry for the dark pad: pairs GamePadType.MivavikDarkGamePad with the drawable resource id
 * shown as its preview image.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.GamePads.Data
{
    /// <summary>
    /// MivavikDarkGamePadData
    /// </summary>
    class MivavikDarkGamePadData : IGamePadData
    {
        public GamePadType GamePadType => GamePadType.MivavikDarkGamePad;
        public int GamePadPreviewImageResource => Resource.Drawable.HpgDarkControllerFragmentPreview;
    }
}
