/*
 * Carries the image and the text resource of an error into the error dialog; Message, when set,
 * is shown instead of the text resource (e.g. a text from ErrorsFormatter).
 */
namespace PridaVan.AndroidController.Fragments.MainDialogs.Errors
{
    class ErrorDialogFragmentArgs
    {
        public int ImageResourceId { get; set; }
        public int TextResourceId { get; set; }
        public string Message { get; set; }
    }
}
