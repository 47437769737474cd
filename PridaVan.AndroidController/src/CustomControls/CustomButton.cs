/*
 * A button that owns one pointer at a time, so several fingers can hold different buttons and a
 * finger can slide from one button onto another. OnTouchEvent claims a pointer that goes down
 * inside the button's screen rectangle and keeps the press while it moves inside. It releases the
 * press when the pointer lifts, when the gesture is canceled, or when the pointer is outside and
 * more than the touch slop from its last inside sample. When no pointer is owned, a move by any
 * pointer listed in the shared ActivePointersStore that is inside the bounds takes over the press.
 * ButtonPressedChanged is raised only when the pressed state actually changes.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content.Res;
using PridaVan.AndroidController.Extensions;
using Autofac;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Common;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    internal class CustomButton : Button
    {
        /// <summary>
        /// The released values come from the view itself, and the pressed values come from the
        /// ControllerButton attributes and default to the released ones.
        /// </summary>
        private float _textSizeOnReleased;
        private float _textSizeOnPressed;
        private float _shadowRadiusOnReleased;
        private float _shadowRadiusOnPressed;
        private Color _shadowColor;
        /// <summary>
        /// Screen x and y of the button's top-left corner, filled on the first PointerIsInside call
        /// and then cached without refresh.
        /// </summary>
        private int[] _location = new int[2];
        private bool _inited;
        /// <summary>
        /// -1 means no pointer owns the button; otherwise it holds the id of the pointer pressing
        /// it.
        /// </summary>
        private int _activePointerId = -1;
        /// <summary>
        /// The system touch slop in pixels for this context, used as the distance limit for leaving
        /// the button.
        /// </summary>
        private int _touchSlop;
        /// <summary>
        /// The last raw screen position of the owning pointer while it was inside, or -1 when none
        /// is owned.
        /// </summary>
        private float _previousEventPositionX;
        private float _previousEventPositionY;
        private ILogger _logger;
        /// <summary>
        /// Resolved from App.Container; its ActivePointersIds is only read here, in the Move case.
        /// </summary>
        private ActivePointersStore _activePointersStore;

        public event EventHandler<ButtonPressedEventArgs> ButtonPressedChanged;
        
        public CustomButton(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public CustomButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Reads the ControllerButton styleable attributes from the XML so Initialize can pick
            // the pressed text size and shadow radius.
            var styledAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.ControllerButton);
            Initialize(context, styledAttributes);
            styledAttributes.Recycle();
        }

        public CustomButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var styledAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.ControllerButton);
            Initialize(context, styledAttributes);
            styledAttributes.Recycle();
        }

        private void Initialize(Context context, TypedArray typeArray)
        {
            var viewConfiguration = ViewConfiguration.Get(context);
            _touchSlop = viewConfiguration.ScaledTouchSlop;
            _activePointersStore = App.Container.Resolve<ActivePointersStore>();
            _logger = App.Container.Resolve<ILogger>();
            _logger.Info($"TouchSlop = {_touchSlop}");

            StateListAnimator = null; //to disable button animation from API 21
            Elevation = 0;
            _textSizeOnReleased = TextSize;
            _shadowRadiusOnReleased = ShadowRadius;
            _shadowColor = ShadowColor;

            // The context-only constructor passes null, so the pressed values equal the released
            // ones.
            if (typeArray == null)
            {
                _textSizeOnPressed = TextSize;
                _shadowRadiusOnPressed = ShadowRadius;
                return;
            }

            // GetDimension returns pixels and falls back to the current TextSize when the
            // attribute is absent.
            _textSizeOnPressed = typeArray.GetDimension(
                Resource.Styleable.ControllerButton_text_size_on_pressed,
                TextSize);
            _shadowRadiusOnPressed = typeArray.GetFloat(
                Resource.Styleable.ControllerButton_shadow_radius_on_pressed,
                ShadowRadius);
        }
        
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Every handled action returns true so this view keeps receiving the rest of the
            // gesture; other actions return false.
            switch (e.ActionMasked)
            {
                // On Down the first pointer is always at index 0.
                case MotionEventActions.Down:
                    {
                        OnDown(e, 0);
                        return true;
                    }
                // ActionIndex gives the index of the pointer that just went down or, below, just
                // went up.
                case MotionEventActions.PointerDown:
                    {
                        int pointerIndex = e.ActionIndex;
                        OnDown(e, pointerIndex);
                        return true;
                    }
                // On Up only the last remaining pointer is in the event, at index 0.
                case MotionEventActions.Up:
                    {
                        OnUp(e, 0);
                        return true;
                    }
                case MotionEventActions.PointerUp:
                    {
                        int pointerIndex = e.ActionIndex;
                        OnUp(e, pointerIndex);
                        return true;
                    }
                case MotionEventActions.Cancel:
                    {
                        // A cancel drops ownership and releases the press whichever pointer owned
                        // it.
                        _activePointerId = -1;
                        _previousEventPositionX = -1;
                        _previousEventPositionY = -1;
                        SetButtonPressed(false);
                        return true;
                    }
                case MotionEventActions.Move:
                    {
                        if (_activePointerId != -1) 
                        {
                            int pointerOnActiveButtonIndex = e.FindPointerIndex(_activePointerId);
                            // The owning pointer is no longer in this event, so the move is
                            // ignored and the press is kept.
                            if (pointerOnActiveButtonIndex == -1)
                            {
                                return true;
                            }
                            var eventPositionX = e.GetRawXCompat(pointerOnActiveButtonIndex);
                            var eventPositionY = e.GetRawYCompat(pointerOnActiveButtonIndex);
                           
                            // While the owner stays inside, only its last position is updated.
                            if (PointerIsInside(eventPositionX, eventPositionY))
                            {
                                _previousEventPositionX = eventPositionX;
                                _previousEventPositionY = eventPositionY;
                                return true;
                            }

                            // Outside, the distance is measured from the last inside sample, since
                            // that position is not updated while outside. E.g. last (100,200) and
                            // now (110,215) gives sqrt(10*10 + 15*15) = sqrt(325), about 18.03,
                            // cast to 18; with a slop of 24 the press stays.
                            var moveEventsDistance = CalculateDistanceBetweenMoveEvents(
                                _previousEventPositionX,
                                _previousEventPositionY,
                                eventPositionX,
                                eventPositionY);
                            if ((int)moveEventsDistance > _touchSlop)
                            {
                                _activePointerId = -1;
                                _previousEventPositionX = -1;
                                _previousEventPositionY = -1;
                                SetButtonPressed(false);
                            }

                            return true;
                        }

                        // With no owner, pointers are checked in index order and the first one
                        // that is in the shared store and inside the bounds takes the press.
                        for (int i = 0; i < e.PointerCount; i++)
                        {
                            var pointerId = e.GetPointerId(i);
                            if (_activePointersStore.ActivePointersIds.Contains(pointerId))
                            {
                                var eventPositionX = e.GetRawXCompat(i);
                                var eventPositionY = e.GetRawYCompat(i);
                                if (PointerIsInside(eventPositionX, eventPositionY))
                                {
                                    _activePointerId = pointerId;
                                    _previousEventPositionX = eventPositionX;
                                    _previousEventPositionY = eventPositionY;
                                    SetButtonPressed(true);
                                    break;
                                }
                            }
                        }

                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// A pointer landing outside is ignored. A second pointer landing inside takes ownership
        /// from the first without a pressed-state event, since the button is already pressed.
        /// </summary>
        private void OnDown(MotionEvent e, int pointerIndex)
        {
            var eventPositionX = e.GetRawXCompat(pointerIndex);
            var eventPositionY = e.GetRawYCompat(pointerIndex);
            if (PointerIsInside(eventPositionX, eventPositionY))
            {
                _activePointerId = e.GetPointerId(pointerIndex);
                _previousEventPositionX = e.GetRawXCompat(pointerIndex);
                _previousEventPositionY = e.GetRawYCompat(pointerIndex);
                SetButtonPressed(true);
            }
        }

        /// <summary>
        /// Only the owning pointer lifting releases the press; another pointer lifting leaves it
        /// unchanged and returns false.
        /// </summary>
        private bool OnUp(MotionEvent e, int pointerIndex)
        {
            var pointerId = e.GetPointerId(pointerIndex);
            if (_activePointerId == pointerId)
            {
                _logger.Info($"MIVAVIK UP - {pointerId}");
                _activePointerId = -1;
                _previousEventPositionX = -1;
                _previousEventPositionY = -1;
                SetButtonPressed(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares raw screen coordinates with inclusive edges. E.g. with location (50,300), Width
        /// 120 and Height 80, a point is inside when x is 50 to 170 and y is 300 to 380.
        /// </summary>
        public bool PointerIsInside(float x, float y)
        {
            if (!_inited)
            {
                GetLocationOnScreen(_location);
                _inited = true;
            }

            if (x >= _location[0]
                && x <= _location[0] + Width
                && y >= _location[1]
                && y <= _location[1] + Height)
            {
                return true;
            }

            return false;
        }

        
        private void SetButtonPressed(bool pressed)
        {
            // Repeated presses or releases are skipped, so listeners see only real transitions.
            if (Pressed == pressed)
            {
                return;
            }

            Pressed = pressed;
            Invalidate();
            OnButtonPressedChanged(pressed);
        }

        private void OnButtonPressedChanged(bool pressed)
        {
            if (ButtonPressedChanged != null)
            {
                ButtonPressedChanged(this, new ButtonPressedEventArgs(pressed));
            }
        }

        /// <summary>
        /// Straight-line distance between the two points.
        /// </summary>
        private double CalculateDistanceBetweenMoveEvents(float event1X, float event1Y, float event2X, float event2Y)
        {
            float deltaX = Math.Abs(event1X - event2X);
            float deltaY = Math.Abs(event1Y - event2Y);
            return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
        }
    }
}
