/*
 * Multi-touch joystick that lets a single pointer at a time drag an inflated knob and reports its
 * position. OnDown claims a pointer only when none is held and the pointer lands on the knob. Move
 * follows just that pointer id, clamping the knob to a circle around its rest spot, and OnUp
 * releases it and snaps the knob back. After each layout, UpdateXandY converts the knob position
 * into grid cells, and InformParentAboutChange scales them by 100 per 10 cells into
 * JoystickPositionEvent.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.AndroidController.Extensions;
using Math = System.Math;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class JoystickControl : LinearLayout, View.IOnTouchListener
    {
        /// <summary>
        /// 21 cells with 10 per half, so the rest position maps to cell 0 and one half-span maps to
        /// 100 after scaling.
        /// </summary>
        private const int _resolution = 20 + 1;
        private const int _resolutionOnOneAxis = _resolution / 2;

        int _prevX;
        int _prevY;
        private Button _myJoyStick;
        private float _xInView;
        private float _yInView;
        private float _originalX;
        private float _originalY;
        private bool _originalXYInited;
        /// <summary>
        /// Id of the pointer that owns the drag, or -1 while no pointer holds the knob; OnDown sets
        /// it and OnUp clears it.
        /// </summary>
        private int _activePointerId = -1;


        public int Xposition { get; private set; }

        public int Yposition { get; private set; }
        public double Angle { get; private set; }

        public event EventHandler<JoystickPositionEventArgs> JoystickPositionEvent;

        public JoystickControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public JoystickControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.joystick_arrows_control, this);
            _myJoyStick = FindViewById<Button>(Resource.Id.joystick);
            _myJoyStick.SetOnTouchListener(this);
            SetGravity(GravityFlags.Center);
        }

        /// <summary>
        /// Every event sent here goes straight to the knob handler and skips the usual child
        /// dispatch, which lets a parent forward events of any pointer.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            return OnTouch(_myJoyStick, e);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // ActionMasked lets secondary pointers' PointerDown and PointerUp reach OnDown and
            // OnUp with their ActionIndex.
            switch (e.ActionMasked)
            {
                case MotionEventActions.Up:
                    return OnUp(v, e, 0);
                case MotionEventActions.PointerUp:
                    return OnUp(v, e, e.ActionIndex);
                case MotionEventActions.Down:
                    return OnDown(v, e, 0);
                case MotionEventActions.PointerDown:
                    return OnDown(v, e, e.ActionIndex);
                case MotionEventActions.Move:
                {
                    //If pointer was not dispatched to this joystick, dont try to move it
                    if (_activePointerId == -1)
                    {
                        return false;
                    }

                    // Pointer indexes shift as fingers come and go, so the held id is looked up
                    // again on every Move; -1 means it is not in this event.
                    var pointerIndex = e.FindPointerIndex(_activePointerId);


                    if (pointerIndex == -1)
                    {
                        return false;
                    }

                    var rawX = e.GetRawXCompat(pointerIndex);
                    var rawY = e.GetRawYCompat(pointerIndex);

                    // The parent's screen origin converts the raw pointer position, minus the grab
                    // offset, into the knob's left and top in parent coordinates.
                    var parent = v.Parent as View;
                    var arr = new int[2];
                    parent.GetLocationOnScreen(arr);
                    var left = (int)(rawX - _xInView) - arr[0];
                    var right = left + v.Width;

                    var top = (int)(rawY - _yInView) - arr[1];

                    var bottom = top + v.Height;
                    // The clamp radius is the knob's rest distance from the parent's left edge.
                    int r = (int)_originalX;
                    var tempX = left - (int)_originalX;
                    var tempY = top - (int)_originalY;

                    // Flipping Y makes up positive so Atan2(x, y) measures clockwise from up.
                    tempY *= -1;
                    // An offset beyond r is pulled onto the circle at the same angle: r = 80,
                    // tempX = 0, tempY = 200 gives angle 0, tempX = 0, tempY = 80.
                    if (Math.Sqrt(Math.Pow(tempX, 2) + Math.Pow(tempY, 2)) > r)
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
                    // After Layout, GetX and GetY return the new left and top used for the grid
                    // conversion.
                    v.Layout(left, top, right, bottom);
                    UpdateXandY((int)v.GetX(), (int)v.GetY());
                }
                    return true;
            }

            return false;
        }

        void UpdateXandY(int x, int y)
        {

            // Grid span is twice _originalX, so the rest position falls on cell 0.
            var buttonWidthHeight = (int)_originalX * 2;
            _prevX = Xposition;
            Xposition = (x * _resolution / buttonWidthHeight) - _resolutionOnOneAxis;
            _prevY = Yposition;
            Yposition = (y * _resolution / buttonWidthHeight) - _resolutionOnOneAxis;
            Yposition *= -1;
            // Angle is kept up to date for readers of the property; the event itself carries only
            // positions.
            var rad = Math.Atan2(Xposition, Yposition);
            Angle = rad * (180 / Math.PI);
            if(Angle < 0)
            {
                Angle += 360;
            }
            // Listeners hear only about changes of grid cell.
            if (_prevX != Xposition || _prevY != Yposition)
            {
                InformParentAboutChange(Xposition, Yposition);
            }
        }

        void InformParentAboutChange(int x, int y)
        {
            // Cells are scaled so 10 becomes 100: Xposition 5 gives 5 / 10.0 * 100 = 50, and -10
            // gives -100.
            var mappedX = (short)((x / (double)_resolutionOnOneAxis) * 100);
            var mappedY = (short)((y / (double)_resolutionOnOneAxis) * 100);

            JoystickPositionEvent(this, new JoystickPositionEventArgs(mappedX, mappedY));
        }


        /// <summary>
        /// Uses screen coordinates of the knob's current bounding box with inclusive edges, so
        /// after a drag the test follows the knob rather than its rest spot.
        /// </summary>
        public bool PointerIsInside(float x, float y)
        {
            var coordinates = new int[2];
            _myJoyStick.GetLocationOnScreen(coordinates);
            if(x >= coordinates[0] && x <= coordinates[0] + _myJoyStick.Width
                                   && y >= coordinates[1] && y <= coordinates[1] + _myJoyStick.Height)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the owning pointer releases the drag; other pointers' ups return false and leave
        /// the knob where it is.
        /// </summary>
        private bool OnUp(View v, MotionEvent e, int pointerIndex)
        {
            //Ignore another pointers
            if (e.GetPointerId(pointerIndex) != _activePointerId)
            {
                return false;
            }

            _activePointerId = -1;
            // Moving the knob back to rest and recomputing reports position 0, 0 when it was off
            // centre.
            v.Layout((int)_originalX, (int)_originalY, (int)_originalX + v.Width, (int)_originalY + v.Height);
            UpdateXandY((int)v.GetX(), (int)v.GetY());

            return true;
        }

        /// <summary>
        /// Rejects new pointers during a drag and pointers that miss the knob, so a second finger
        /// cannot take over.
        /// </summary>
        private bool OnDown(View v, MotionEvent e, int pointerIndex)
        {
            //If we are already in drag, dont allow new pointers
            if (_activePointerId != -1)
            {
                return false;
            }

            var rx = e.GetRawXCompat(pointerIndex);
            var ry = e.GetRawYCompat(pointerIndex);

            //If pointer is outside joystick, dont mess with this
            if (!PointerIsInside(rx, ry))
            {
                return false;
            }
            _activePointerId = e.GetPointerId(pointerIndex);

            // The rest position is read once, before any drag has moved the knob.
            if (!_originalXYInited)
            {
                _originalXYInited = true;
                _originalX = v.GetX();
                _originalY = v.GetY();
            }
            var coords = new int[2];
            v.GetLocationOnScreen(coords);
            // Grab offset inside the knob in screen terms, kept so the knob does not jump to the
            // finger on the first Move.
            _xInView = e.GetRawXCompat(pointerIndex) - coords[0];
            _yInView = e.GetRawYCompat(pointerIndex) - coords[1];

            return true;
        }
    }
}
