/*
 * The WPF window that hosts every dialog; it maps IDialogWindow's members onto its own Window
 * members so view models can close it through the interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dialog.Dialogs.Service
{
    /// <summary>
    /// Логика взаимодействия для DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These explicit implementations just forward to the Window members of the same names.
        /// </summary>
        bool? IDialogWindow.DialogResult
        {
            get => DialogResult;
            set => DialogResult = value;
        }

        object IDialogWindow.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }

        bool? IDialogWindow.ShowDialog()
        {
            return ShowDialog();
        }
       
    }
}
