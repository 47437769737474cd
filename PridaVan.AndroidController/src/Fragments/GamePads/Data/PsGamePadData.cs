/*
 * Preview entry for the Ps pad, pairing GamePadType.PsGamePad with HpgPsPadPreview, the same image
 * RetroPsGamePadData uses.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.GamePads.Data
{
    /// <summary>
    /// PsGamePadData
    /// </summary>
    class PsGamePadData : IGamePadData
    {
        public GamePadType GamePadType => GamePadType.PsGamePad;
        public int GamePadPreviewImageResource => Resource.Drawable.HpgPsPadPreview;
    }
}
