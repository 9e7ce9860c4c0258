/*
 * Contract for opening a dialog from its view model and getting back its typed result.
 */
namespace Dialog.Dialogs.Service
{
    public interface IDialogService
    {
        T OpenDialog<T>(DialogViewModelBase<T> viewModel);
    }
}
