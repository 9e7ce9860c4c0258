/*
 * Code-behind for the update prompt view; it only loads its XAML, and its behaviour lives in
 * UpdateDialogViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dialog.Dialogs.UpdateDialog
{
    /// <summary>
    /// Логика взаимодействия для UpdateDialogView.xaml
    /// </summary>
    public partial class UpdateDialogView : UserControl
    {
        public UpdateDialogView()
        {
            InitializeComponent();
        }
    }
}
