/*
 * Preview entry for the retro Ps pad, pairing GamePadType.RetroPsGamePad with HpgPsPadPreview,
 * shared with PsGamePadData.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.GamePads.Data
{
    /// <summary>
    /// RetroPsGamePadData
    /// </summary>
    class RetroPsGamePadData : IGamePadData
    {
        public GamePadType GamePadType => GamePadType.RetroPsGamePad;
        public int GamePadPreviewImageResource => Resource.Drawable.HpgPsPadPreview;
    }
}
