/*
 * The minimum window surface that the dialog service and view models rely on.
 */
namespace Dialog.Dialogs.Service
{
    public interface IDialogWindow
    {
        bool? DialogResult { get; set; }
        object DataContext { get; set; }
        bool? ShowDialog();
    }
}
