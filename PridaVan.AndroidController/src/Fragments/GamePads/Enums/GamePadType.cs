/*
 * Gamepad layouts numbered from 1, so default(GamePadType), which is 0, matches no member.
 */
namespace PridaVan.AndroidController.Fragments.GamePads.Enums
{
    public enum GamePadType
    {
        MivavikLightGamePad = 1, 

        MivavikDarkGamePad,

        JoysticksGamePad,

        RetroPsGamePad,

        PsGamePad,
    }
}
