// Android's view layout direction, as the drawables name it.
global using LayoutDirections = Android.Views.LayoutDirection;
