/*
 * View model for a message box style dialog whose single OK command closes the window and sets the
 * dialog result to true.
 */
using Core.RelayCommand.Command;

using Dialog.Dialogs.Service;

using System.Windows.Input;

namespace Dialog.Dialogs.ErrorDialog
{
    public class ErrorDialogViewModel : DialogViewModelBase<bool>
    {
        public ICommand OkCommand { get; set; }
        public ErrorDialogViewModel(string title, string message) : base(title, message)
        {
            // The command parameter is the hosting window, which CloseDialogWithResult needs in
            // order to close it.
            OkCommand = new RelayCommand<IDialogWindow>(Ok);
        }

        private void Ok(IDialogWindow window)
        {
            CloseDialogWithResult(window, true);
        }
    }
}
