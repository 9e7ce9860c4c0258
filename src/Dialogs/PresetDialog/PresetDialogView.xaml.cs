/*
 * Code-behind for the preset dialog view that filters the preset list by name as the user types.
 * It changes only the default collection view over presetList's items, so the view model's
 * collection is never edited.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dialog.Dialogs.PresetDialog
{
    /// <summary>
    /// Логика взаимодействия для PresetDialogView.xaml
    /// </summary>
    public partial class PresetDialogView : UserControl
    {
        public PresetDialogView()
        {
            InitializeComponent();
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var collectionView = CollectionViewSource.GetDefaultView(presetList.ItemsSource);
            // Clearing and then reassigning the filter makes the view run NameFilter again over
            // every item; setting the same delegate again would not trigger a re-evaluation.
            collectionView.Filter = null;
            collectionView.Filter = NameFilter;
        }

        private bool NameFilter(object obj)
        {
            bool visible = true;
            PresetFileInfo preset = obj as PresetFileInfo;
            var filter = this.FindName("FilterTextBox") as TextBox;

            // Blank text shows every preset; otherwise the match is a case-insensitive substring,
            // so "BA" keeps "Big Bass".
            if (!string.IsNullOrWhiteSpace(filter.Text) && !preset.Name.ToLower().Contains(filter.Text.ToLower()))
            {
                visible = false;
            }
            return visible;
        }
    }
}
