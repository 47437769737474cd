/*
 * Hands one multi-touch stream to two joysticks and to every CustomButton nested below this
 * layout, tracking pointer ids in an ActivePointersStore. OnInterceptTouchEvent records pointers
 * that go down on a CustomButton and drops them on release, and it claims the stream on the first
 * Move of a tracked pointer. OnTouchEvent then records pointers that go down outside both
 * joysticks and forwards each later event to both joysticks and all collected buttons, which
 * filter by pointer themselves. InitTouch must run after inflation and before any touch, because
 * every handler uses the objects it resolves and finds.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Extensions;
using PridaVan.Common;

namespace PridaVan.AndroidController.CustomControls
{
    public class RootLayout : RelativeLayout
    {
        /// <summary>
        /// Resolved from App.Container in InitTouch; its ActivePointersIds collection is the only
        /// pointer state this class reads or writes.
        /// </summary>
        private ActivePointersStore _activePointersStore;
        private JoystickControl _joystickLeft;
        private JoystickControl _joystickRight;
        /// <summary>
        /// Empty until InitTouch fills it; with an empty list no CustomButton receives forwarded
        /// events.
        /// </summary>
        private List<CustomButton> _childButtons = new List<CustomButton>();
        private ILogger _logger;

        public RootLayout(Context context) : base(context)
        {
        }

        public RootLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RootLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
        public RootLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// The logger is resolved before the button search because
        /// GetAllChildCustomButtonsRecursive logs through it.
        /// </summary>
        public void InitTouch()
        {
            _activePointersStore = App.Container.Resolve<ActivePointersStore>();
            _logger = App.Container.Resolve<ILogger>();
            _childButtons = GetAllChildCustomButtonsRecursive(this);
            _joystickLeft = FindViewById<JoystickControl>(Resource.Id.joystickLeftControl);
            _joystickRight = FindViewById<JoystickControl>(Resource.Id.joystickRightControl);
        }



        //Use OnInterceptTouchEvent to capture single taps inside joystick so we can update ActivePointersStore and then dispatch event to joysticks
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            // ActionMasked strips the pointer index bits, so secondary pointers match PointerDown
            // and PointerUp.
            switch(e.ActionMasked)
            {
                case MotionEventActions.Down:
                    // A Down on a button records pointer 0 but still returns false, so the normal
                    // child dispatch continues.
                    if(IsInsideAnyCustomButton(e.RawX, e.RawY))
                    {
                        _activePointersStore.ActivePointersIds.Add(e.GetPointerId(0));
                        return false;
                    }
                    return false;
                case MotionEventActions.PointerDown:
                    var actionIndex = e.ActionIndex;
                    if(IsInsideAnyCustomButton(e.GetRawXCompat(actionIndex), e.GetRawYCompat(actionIndex)))
                    {
                        _activePointersStore.ActivePointersIds.Add(e.GetPointerId(actionIndex));
                        return false;
                    }
                    return false;
                case MotionEventActions.Up:
                    // On Up only one pointer remains, so index 0 is the pointer being released.
                    _activePointersStore.ActivePointersIds.Remove(e.GetPointerId(0));
                    return false;
                case MotionEventActions.PointerUp:
                    _activePointersStore.ActivePointersIds.Remove(e.GetPointerId(e.ActionIndex));
                    return false;
                // A cancel ends the whole gesture, so no pointer stays tracked.
                case MotionEventActions.Cancel:
                    _activePointersStore.ActivePointersIds.Clear();
                    return false;
                // Returning true on Move takes the stream away from the children, and later events
                // go to OnTouchEvent, where they are forwarded by hand.
                case MotionEventActions.Move:
                    //Make sure the event was supposed to be dispatched to our joysticks
                    for(var i = 0; i < e.PointerCount; i++)
                    {
                        if(_activePointersStore.ActivePointersIds.Contains(e.GetPointerId(i)))
                        {
                            return true;
                        }
                    }
                    return false;
            }
            return false;
        }



        //Still call OnInterceptTouchEvent and let it decide if want to dispatch to joystick, because it wont behave as we desire, when not all pointers are dispatched
        //So we have to manually manage it
        public override bool OnTouchEvent(MotionEvent e)
        {

            // The id set is updated first, so any forwarding below already reflects this event.
            UpdateActivePointersIds(e);
            return DispatchTouchToChildButtons(e);
        }

        void UpdateActivePointersIds(MotionEvent e)
        {
            switch(e.ActionMasked)
            {
                case MotionEventActions.Down:
                    // Pointers that go down outside both joysticks are tracked here, so the next
                    // Move of such a pointer is intercepted.
                    if(!IsInsideAnyJoystick(e.RawX, e.RawY))
                    {
                        _activePointersStore.ActivePointersIds.Add(e.GetPointerId(0));
                    }
                    return;
                case MotionEventActions.PointerDown:
                    if(!IsInsideAnyJoystick(e.GetRawXCompat(e.ActionIndex), e.GetRawYCompat(e.ActionIndex)))
                    {
                        _activePointersStore.ActivePointersIds.Add(e.GetPointerId(e.ActionIndex));
                    }
                    return;
                case MotionEventActions.Up:
                    _activePointersStore.ActivePointersIds.Remove(e.GetPointerId(0));
                    return;
                case MotionEventActions.PointerUp:
                    _activePointersStore.ActivePointersIds.Remove(e.GetPointerId(e.ActionIndex));
                    return;
                case MotionEventActions.Cancel:
                    _activePointersStore.ActivePointersIds.Clear();
                    return;
                // These actions add or remove no pointer, so the set is left unchanged.
                case MotionEventActions.Move:
                case MotionEventActions.Outside:
                    return;
            }
        }

        private bool DispatchTouchToChildButtons(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                // Returning true on Down keeps later events of the gesture coming to this layout;
                // the Down itself is not forwarded.
                case MotionEventActions.Down:
                    return true; //Return anything to not break whole touch chain, since if onInterceptTouch always returned false, then OnTouchEvent wont be called
                case MotionEventActions.Up:
                case MotionEventActions.Move:
                case MotionEventActions.Cancel:
                case MotionEventActions.PointerDown:
                case MotionEventActions.PointerUp:
                    // Every other event goes to both joysticks and every button, and each target
                    // decides whether the event's pointers belong to it.
                    _joystickLeft.DispatchTouchEvent(e);
                    _joystickRight.DispatchTouchEvent(e);
                    for (var i = 0; i < _childButtons.Count; i++)//Iterate only once instead of two times if we wrote two event listeners
                    {
                        _childButtons[i].DispatchTouchEvent(e);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first search that collects CustomButtons in child order and does not descend into
        /// a CustomButton; it logs the child count of each group it visits.
        /// </summary>
        private List<CustomButton> GetAllChildCustomButtonsRecursive(ViewGroup viewGroup)
        {
            
            var childCustomButtons = new List<CustomButton>();
            for (int i = 0; i < viewGroup.ChildCount; i++)
            {
                var childView = viewGroup.GetChildAt(i);
                if (childView is CustomButton)
                {
                    childCustomButtons.Add(childView as CustomButton);
                }
                else if (childView is ViewGroup)
                {
                    var recursiveResult = GetAllChildCustomButtonsRecursive(childView as ViewGroup);
                    childCustomButtons.AddRange(recursiveResult);
                }   
            }
            _logger.Info($"Przegladnalem {viewGroup.ChildCount} dzieci");
            return childCustomButtons;
        }

        /// <summary>
        /// Takes raw screen coordinates and stops at the first button that contains the point.
        /// </summary>
        private bool IsInsideAnyCustomButton(float pointerX, float pointerY)
        {
            for (var i = 0; i < _childButtons.Count; i++)
            {
                if (_childButtons[i].PointerIsInside(pointerX, pointerY))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the point is inside either joystick's knob as given by
        /// JoystickControl.PointerIsInside.
        /// </summary>
        private bool IsInsideAnyJoystick(float pointerX, float pointerY)
        {
            return _joystickLeft.PointerIsInside(pointerX, pointerY) ||
                   _joystickRight.PointerIsInside(pointerX, pointerY);
        }
    }
}
