/*
 * Code-behind for the error dialog's content view; it only loads its XAML, and all behaviour sits
 * in ErrorDialogViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dialog.Dialogs.ErrorDialog
{
    /// <summary>
    /// Логика взаимодействия для ErrorDialogView.xaml
    /// </summary>
    public partial class ErrorDialogView : UserControl
    {
        public ErrorDialogView()
        {
            InitializeComponent();
        }
    }
}
