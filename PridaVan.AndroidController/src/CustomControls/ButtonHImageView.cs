/*
 * Image view whose background reflects the connection state. The isOpen flag selects pressed or
 * normal artwork, and AppStateModel.IsConnectedToServer sets the colour of the inner hole shape.
 * When connected the hole takes the primary colour; when not, a repeating animator cycles it
 * between black and the secondary colour. Both constructors run Initialize, which loads the
 * colours and drawables, builds the animator and applies the current state; SetHButtonBackground
 * can be called again later to reapply it.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Util;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.BusinessLogic.Animators;
using System;
using System.Reflection;

namespace PridaVan.AndroidController.CustomControls
{
    /// <summary>
    /// ButtonHImageView
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class ButtonHImageView : ImageView
    {
        private AppStateModel _appStateModel;
        private LayerDrawable _buttonHEnabledDrawable;
        private LayerDrawable _buttonHPressedDrawable;
        private GradientDrawable _holeShapeEnabled;
        private GradientDrawable _holeShapePressed;
        private TwoColorSmoothAnimator _colorAnimator;
        private int _primaryColor;
        private int _secondaryColor;

        public ButtonHImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ButtonHImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            _appStateModel = App.Container.Resolve<AppStateModel>();
            _primaryColor = ContextCompat.GetColor(Context, Resource.Color.addtional_color_1);
            _secondaryColor = ContextCompat.GetColor(Context, Resource.Color.addtional_color_2);
            
            // The hole shape sits two levels deep: the button_hole layer holds the hole_shape
            // layer, and both drawables need those ids or the casts fail.
            _buttonHEnabledDrawable = (LayerDrawable)Resources.GetDrawable(Resource.Drawable.button_h_hole_boost, Context.Theme);
            var buttonHEnabledDrawableDark = (LayerDrawable)_buttonHEnabledDrawable.FindDrawableByLayerId(Resource.Id.button_hole);
            _holeShapeEnabled = (GradientDrawable)buttonHEnabledDrawableDark.FindDrawableByLayerId(Resource.Id.hole_shape);

            _buttonHPressedDrawable = (LayerDrawable)Resources.GetDrawable(Resource.Drawable.button_h_hole_pressed, Context.Theme);
            var buttonHPressedDrawableDark = (LayerDrawable)_buttonHPressedDrawable.FindDrawableByLayerId(Resource.Id.button_hole);
            _holeShapePressed = (GradientDrawable)buttonHPressedDrawableDark.FindDrawableByLayerId(Resource.Id.hole_shape);

            // Reverse mode with infinite repeats swings the colour back and forth between black
            // and the secondary colour until Stop. Each frame's colour goes to both hole shapes,
            // so the pulse shows on whichever background is set, and the end callback does
            // nothing.
            _colorAnimator = new TwoColorSmoothAnimator(
                Color.Black,
                new Color(_secondaryColor),
                ValueAnimatorRepeatMode.Reverse,
                ValueAnimator.Infinite,
                900,
                (color) =>
                {
                    _holeShapeEnabled.SetColor(color);
                    _holeShapePressed.SetColor(color);
                },
                () =>
                {
                    return;
                });

            SetHButtonBackground(_appStateModel.IsConnectedToServer);
        }

        public void SetHButtonBackground(bool isOpen)
        {
            // The colour follows the connection flag in AppStateModel while the drawable follows
            // isOpen; the two are chosen independently.
            SetHButtonBackgroundColor();
            if (isOpen)
            {
                Background = _buttonHPressedDrawable;
            }
            else
            {
                Background = _buttonHEnabledDrawable;
            }
        }

        private void SetHButtonBackgroundColor()
        {
            // Stopping first means a repeated call never leaves an earlier animation running over
            // the fixed colour set below.
            _colorAnimator.Stop();

            if (_appStateModel.IsConnectedToServer)
            {
                _holeShapeEnabled.SetColor(_primaryColor);
                _holeShapePressed.SetColor(_primaryColor);
            }
            else
            {
                _holeShapeEnabled.SetColor(_secondaryColor);
                _holeShapePressed.SetColor(_secondaryColor);

                _colorAnimator.Start();
            }
        }

        /// <summary>
        /// The endless animator runs only while the view is in a window; attaching again restarts it.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            SetHButtonBackgroundColor();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            _colorAnimator.Stop();
        }
    }
}
