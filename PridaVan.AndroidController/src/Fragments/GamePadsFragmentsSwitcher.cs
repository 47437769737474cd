/*
 * Shows the game pad fragment for a GamePadType in the game pad container of the current activity,
 * replacing the one shown before, and raises OnGamePadFragmentChanged after each change. Init and
 * SwitchBaseOnOptions show the theme kept in Options.SelectedTheme. This free app shows the light
 * theme with its free, time-limited fragment; a type it does not know falls back to that one.
 */
using System;
using Android.Support.V4.App;
using Autofac;
using Plugin.CurrentActivity;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments
{
    internal class GamePadsFragmentsSwitcher : IGamePadsFragmentsSwitcher
    {
        private readonly IOptions _options;

        public event EventHandler OnGamePadFragmentChanged;

        public GamePadsFragmentsSwitcher(IOptions options)
        {
            _options = options;
        }

        public void Init()
        {
            SwitchBaseOnOptions();
        }

        public void SwitchBaseOnOptions()
        {
            Switch(_options.SelectedTheme);
        }

        public void Switch(GamePadType gamePadType)
        {
            var activity = (FragmentActivity)CrossCurrentActivity.Current.Activity;
            activity.SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.gamePadContainer, CreateGamePadFragment(gamePadType))
                .Commit();

            OnGamePadFragmentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The parameterless constructors resolve their controllers from App.Container.
        /// </summary>
        private static Fragment CreateGamePadFragment(GamePadType gamePadType)
        {
            switch (gamePadType)
            {
                case GamePadType.MivavikDarkGamePad:
                    return new MivavikDarkGamePadFragment();
                case GamePadType.JoysticksGamePad:
                    return new JoysticksGamePadFragment();
                case GamePadType.RetroPsGamePad:
                    return new RetroPsGamePadFragment();
                case GamePadType.PsGamePad:
                    return new PsGamePadFragment();
                default:
                    return App.Container.Resolve<MivavikLightFreeGamePadFragment>();
            }
        }
    }
}
