/*
 * Turns drags of an inflated knob button into one of eight arrow directions or none. On the first
 * Down, OnTouch records the knob's rest position. On Move it drags the knob with the finger,
 * keeping it inside a circle around that rest spot, and on Up it snaps the knob back. After every
 * layout, UpdateXandY converts the knob's left and top into grid coordinates and an angle.
 * InformParentAboutChange then maps that angle to an ArrowType sector and raises
 * JoystickArrowEvent only when the sector changes.
 */
using System;
using System.Reflection;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Ipc.Messages.Enums;
using Java.Lang;
using Exception = System.Exception;
using Math = System.Math;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    class JoystickArrowsControl : LinearLayout, View.IOnTouchListener
    {
        /// <summary>
        /// Distance of the knob from the grid centre, recomputed in UpdateXandY; at 1 or less the
        /// arrow state is reset to None.
        /// </summary>
        double _distanceFromZero;
        /// <summary>
        /// Grid position from the previous update, compared with the new one so listeners hear only
        /// about real cell changes.
        /// </summary>
        int _prevX;
        int _prevY;
        private Button _myJoyStick;
        /// <summary>
        /// Finger offset inside the knob captured on Down, so a drag keeps the same spot of the
        /// knob under the finger instead of jumping its corner to it.
        /// </summary>
        private float _xInView;
        private float _yInView;
        /// <summary>
        /// Knob rest position relative to its parent, taken once on the first Down; it is the clamp
        /// centre, the snap-back target on Up, and through _originalX also the clamp radius and
        /// half the grid span.
        /// </summary>
        private float _originalX;
        private float _originalY;
        private bool _originalXYInited;
        /// <summary>
        /// An odd cell count so the rest position lands on cell 0: with _originalX = 50, x = 50
        /// gives 50 * 21 / 100 = 10, minus 21 / 2 = 10, which is 0.
        /// </summary>
        private readonly int _resolution = 20 + 1;
        public int Xposition { get; private set; }

        public int Yposition { get; private set; }
        public double Angle { get; private set; }

        /// <summary>
        /// Last reported direction; starts at None so the first move off centre raises an event.
        /// </summary>
        private ArrowType _currentState = ArrowType.None;

        public event EventHandler<ArrowEventArgs> JoystickArrowEvent;


        public JoystickArrowsControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public JoystickArrowsControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // The layout is attached to this view, and only the knob found by id gets this object
            // as its touch listener.
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.joystick_arrows_control, this);
            _myJoyStick = FindViewById<Button>(Resource.Id.joystick);
            _myJoyStick.SetOnTouchListener(this);
            SetGravity(GravityFlags.Center);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch(e.Action)
            {
                case MotionEventActions.Up:
                    // Returning the knob to its rest position and recomputing makes the grid
                    // position 0, so the distance drops to 0 and the state goes back to None.
                    v.Layout((int)_originalX, (int)_originalY, (int)_originalX + v.Width, (int)_originalY + v.Height);
                    UpdateXandY((int)v.GetX(), (int)v.GetY());
                    break;
                case MotionEventActions.Down:
                {
                    // The rest position must be read before the first Move relocates the knob, so
                    // it is captured once on the first Down.
                    if(!_originalXYInited)
                    {
                        _originalXYInited = true;
                        _originalX = v.GetX();
                        _originalY = v.GetY();
                    }
                    // The listener sits on the knob, so these coordinates are relative to the knob
                    // itself.
                    _xInView = e.GetX();
                    _yInView = e.GetY();
                }
                    break;
                case MotionEventActions.Move:
                {
                    var parent = v.Parent as View;
                    var arr = new int[2];
                    // Subtracting the parent's screen origin from the raw finger position gives
                    // the knob's new left and top in parent coordinates, which is what Layout
                    // expects.
                    parent.GetLocationOnScreen(arr);
                    var left = (int)(e.RawX - _xInView) - arr[0];
                    var right = left + v.Width;

                    var top = (int)(e.RawY - _yInView) - arr[1];

                    var bottom = top + v.Height;
                    // The clamp radius is the knob's rest distance from the parent's left edge.
                    int r = (int)_originalX;
                    var tempX = left - (int)_originalX;
                    var tempY = top - (int)_originalY;

                    // Flipping Y makes up positive, so Atan2(x, y) below measures the angle
                    // clockwise from straight up.
                    tempY *= -1;
                    // Beyond the radius the offset is pulled back onto the circle at the same
                    // angle: with r = 100, tempX = 300 and tempY = 0, the angle is 90 and the
                    // result is tempX = 100, tempY = 0.
                    if(Math.Sqrt(Math.Pow(tempX, 2) + Math.Pow(tempY, 2)) > r)
                    {
                        var angle = Math.Atan2(tempX, tempY) * (180 / Math.PI);
                        tempX = (int)(Math.Sin(angle * (Math.PI / 180)) * r);
                        tempY = (int)(Math.Cos(angle * (Math.PI / 180)) * r);

                        tempY *= -1;
                        left = tempX + (int)_originalX;

                        right = left + v.Width;

                        top = tempY + (int)_originalY;

                        bottom = top + v.Height;
                    }
                    // Layout moves the knob directly, so GetX and GetY now return the new left and
                    // top that UpdateXandY converts.
                    v.Layout(left, top, right, bottom);
                    UpdateXandY((int)v.GetX(), (int)v.GetY());
                }
                    break;
            }
            return true;
        }

        void UpdateXandY(int x, int y)
        {
            // The grid spans twice _originalX, which puts the rest position at the centre cell.
            var buttonWidthHeight = (int)_originalX * 2;
            _prevX = Xposition;
            Xposition = (x * _resolution / buttonWidthHeight) - (_resolution / 2);
            _prevY = Yposition;
            Yposition = (y * _resolution / buttonWidthHeight) - (_resolution / 2);
            // Negated so that dragging up gives a positive Yposition.
            Yposition *= -1;

            _distanceFromZero = Math.Sqrt(Math.Pow(Xposition, 2) + Math.Pow(Yposition, 2));
            // Atan2 with x first gives 0 for up and 90 for right; negative results are shifted
            // into 0..360, so Xposition -5 with Yposition 0 gives -90 and then 270, which is Left.
            var rad = Math.Atan2(Xposition, Yposition);
            Angle = rad * (180 / Math.PI);
            if(Angle < 0)
            {
                Angle += 360;
            }
            // Only a change of grid cell reaches InformParentAboutChange, so small moves inside
            // one cell stay silent.
            if(_prevX != Xposition || _prevY != Yposition)
            {
                InformParentAboutChange(_distanceFromZero, Angle);
            }
        }

        /// <summary>
        /// Splits the circle into eight sectors centred on 0, 45, 90 and so on, each about 45
        /// degrees wide; angle 45 gives UpRight and 340 gives Up. Each branch returns early when
        /// the sector has not changed, so the event fires once per change of direction.
        /// </summary>
        void InformParentAboutChange(double distanceFromZero, double angle)
        {
            var changed = false;
            if(distanceFromZero <= 1)
            {
                if(_currentState == ArrowType.None) return;

                _currentState = ArrowType.None;
                changed = true;
            }
            else if(angle >= 337 || angle <= 23)
            {
                if(_currentState == ArrowType.Up) return;

                _currentState = ArrowType.Up;
                changed = true;
            }
            else if(angle > 23 && angle < 67)
            {
                var state = ArrowType.Up | ArrowType.Right;
                if(_currentState == state) return;

                _currentState = state;
                changed = true;
            }
            else if(angle >= 67 && angle <= 113)
            {
                if(_currentState == ArrowType.Right) return;

                _currentState = ArrowType.Right;
                changed = true;
            }
            else if(angle > 113 && angle < 157)
            {
                var state = ArrowType.Down | ArrowType.Right;

                if(_currentState == state) return;
                _currentState = state;
                changed = true;
            }
            else if(angle >= 157 && angle <= 203)
            {
                var state = ArrowType.Down;

                if(_currentState == state) return;
                _currentState = state;
                changed = true;
            }
            else if(angle > 203 && angle < 247)
            {
                var state = ArrowType.Down | ArrowType.Left;

                if(_currentState == state) return;
                _currentState = state;
                changed = true;
            }
            else if(angle >= 247 && angle <= 293)
            {
                var state = ArrowType.Left;

                if(_currentState == state) return;
                _currentState = state;
                changed = true;
            }
            else
            {
                var state = ArrowType.Up | ArrowType.Left;

                if(_currentState == state) return;
                _currentState = state;
                changed = true;
            }

            // Raised only after _currentState has been updated, so listeners read the new
            // direction.
            if(changed)
            {
                JoystickArrowEvent(this, new ArrowEventArgs(_currentState));
            }
        }
    }


}
