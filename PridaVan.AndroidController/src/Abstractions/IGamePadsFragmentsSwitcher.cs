/*
 * Contract for switching the gamepad fragment, either to a given type or to the one set in
 * options, with an event after each change.
 */
using System;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IGamePadsFragmentsSwitcher
    {
        event EventHandler OnGamePadFragmentChanged;
        void Init();
        void SwitchBaseOnOptions();
        void Switch(GamePadType gamePadType);
    }
}
