/*
 * View model for a yes/no update prompt: each command closes the window passed as its parameter,
 * and the dialog's bool result records which answer was chosen.
 */
using Core.RelayCommand.Command;

using Dialog.Dialogs.Service;

using System.Windows.Input;

namespace Dialog.Dialogs.UpdateDialog
{
    public class UpdateDialogViewModel : DialogViewModelBase<bool>
    {
        /// <summary>
        /// Set once from the constructor and exposed for the view to bind to.
        /// </summary>
        public bool IsOldVersion { get; set; }

        public ICommand YesCommand { get; private set; }
        public ICommand NoCommand { get; private set; }

        public UpdateDialogViewModel(
            string title,
            string message,
            bool isOldVersion) : base(title, message)
        {
            IsOldVersion = isOldVersion;
            YesCommand = new RelayCommand<IDialogWindow>(Yes);
            NoCommand = new RelayCommand<IDialogWindow>(No);

        }

        private void Yes(IDialogWindow window)
        {
            // Yes sets the result to true and No sets it to false; both close the window.
            CloseDialogWithResult(window, true);
        }

        private void No(IDialogWindow window)
        {
            CloseDialogWithResult(window, false);
        }
    }
}
