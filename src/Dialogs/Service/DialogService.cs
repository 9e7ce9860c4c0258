/*
 * Shows a dialog window modally, with the view model as its DataContext, and returns the model's
 * DialogResult once the window closes.
 */
namespace Dialog.Dialogs.Service
{
    public class DialogService : IDialogService
    {
        public T OpenDialog<T>(DialogViewModelBase<T> viewModel)
        {
            IDialogWindow window = new DialogWindow();
            window.DataContext = viewModel;
            window.ShowDialog();

            return viewModel.DialogResult;
        }
    }
}
