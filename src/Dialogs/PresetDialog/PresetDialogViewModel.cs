/*
 * Drives a dialog that lists, saves, loads and deletes presets of one file type kept under the
 * user's Documents folder. User presets are single binary-serialized files in a "User Speakers"
 * folder; factory presets are entries in one zip library in "Speakers Library". PresetsList is the
 * shared state: Refresh only adds to it, matching items by FilePath, and Delete, Rewrite and
 * DeleteFactoryPreset remove items by hand. Admin mode sends saving and deleting into the zip
 * library. A successful Load closes the dialog with the data and the preset name.
 */
using Core.RelayCommand.Command;
using Core.Serialization;

using Dialog.Dialogs.Service;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Dialog.Dialogs.PresetDialog
{
    /// <summary>
    /// DialogResult stays null unless Load succeeds, in which case it holds an object array.
    /// </summary>
    public class PresetDialogViewModel : DialogViewModelBase<object>
    {
        private string _presetName;
        private string _userPath;
        private string _libPath;
        private PresetFileInfo _selectedPreset;
        /// <summary>
        /// Set in Init; Delete uses it to tell files under Documents apart from zip entry names.
        /// </summary>
        private string _documentPath;

        private readonly string _fileType;
        private readonly object _presetData;
        private readonly string _folderName;
        /// <summary>
        /// The file name of the factory zip library inside _libPath.
        /// </summary>
        private readonly string _libName = "SpeakersLib.spklib";
        /// <summary>
        /// When true, Save writes into the zip library and Delete may remove factory entries.
        /// </summary>
        private readonly bool _isAdminMod;
        /// <summary>
        /// For user presets FilePath is a full disk path; for factory presets it is the entry's
        /// FullName inside the zip, and ZipPath holds the library path.
        /// </summary>
        private ObservableCollection<PresetFileInfo> _presetsList = new ObservableCollection<PresetFileInfo>();

        public string PresetName
        {
            get => _presetName;
            set
            {
                _presetName = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<PresetFileInfo> PresetsList
        {
            get => _presetsList;
            set
            {
                _presetsList = value;
                OnPropertyChanged();
            }
        }

        public PresetFileInfo SelectedPreset
        {
            get => _selectedPreset;
            set
            {
                _selectedPreset = value;
                OnPropertyChanged();
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand LoadCommand { get; set; }
        public ICommand OpenFolderCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand SortByNameCommand { get; set; }
        public ICommand SortByDateCommand { get; set; }
        public ICommand SortByFactoryCommand { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills prop with the calling property's name; for example, the
        /// PresetName setter raises "PresetName".
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(prop));
            }
        }

        public PresetDialogViewModel(string title, string presetName, object presetData, string fileType, string folderName, bool isAdminMod) : base(title)
        {
            // A null name becomes empty so that Save's empty-name check stops it.
            PresetName = presetName == null ? "" : presetName;
            _presetData = presetData;
            _fileType = fileType;
            _folderName = folderName;
            _isAdminMod = isAdminMod;

            SaveCommand = new RelayCommand(Save);
            LoadCommand = new RelayCommand<IDialogWindow>(Load);
            OpenFolderCommand = new RelayCommand(OpenFolder);
            DeleteCommand = new RelayCommand(Delete);
            RefreshCommand = new RelayCommand(Refresh);
            // The sort commands take a bool parameter: true sorts ascending and false sorts
            // descending.
            SortByNameCommand = new RelayCommand<bool>(SortByName);
            SortByDateCommand = new RelayCommand<bool>(SortByDate);
            SortByFactoryCommand = new RelayCommand<bool>(SortByFactory);
            // Init must run after the fields are set, because it builds its paths from _folderName
            // and filters files by _fileType.
            Init();
        }

        private void Init()
        {
            _documentPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // For example, with folder name "X" this gives Documents\X\Speakers Library, and
            // Documents\X\User Speakers for user files.
            _libPath = System.IO.Path.Combine(_documentPath, _folderName, "Speakers Library");
            _userPath = System.IO.Path.Combine(_documentPath, _folderName, "User Speakers");

            if (!System.IO.Directory.Exists(_libPath))
            {
                System.IO.Directory.CreateDirectory(_libPath);
            }
            if (!System.IO.Directory.Exists(_userPath))
            {
                System.IO.Directory.CreateDirectory(_userPath);
            }

            Refresh();
        }

        private void Refresh()
        {
            var libFile = System.IO.Path.Combine(_libPath, _libName);
            // The search pattern is "*" followed by the file type, so a type of ".xyz" lists
            // "*.xyz".
            var files = System.IO.Directory.GetFiles(_userPath, '*' + _fileType);

            // The library is optional; when it is missing, only user presets are listed.
            if (System.IO.File.Exists(libFile))
            {
                GetFactoryPresets(libFile);
            }

            foreach (var filePath in files)
            {
                // Paths already listed are skipped, so repeated Refresh calls never add
                // duplicates, and files deleted from disk stay listed until they are removed by
                // hand.
                if (!PresetsList.Any(preset => preset.FilePath == filePath))
                {
                    PresetsList.Add(new PresetFileInfo(new System.IO.FileInfo(filePath)));
                }
            }
        }

        private void Save()
        {
            // An empty name saves nothing.
            if (PresetName == "")
                return;

            if (_isAdminMod)
            {
                SaveAsFactoryPreset(System.IO.Path.Combine(_libPath, _libName));
            }
            else
            {
                SaveAsUserPreset();
            }
            // Refresh adds the newly written file or zip entry to the list.
            Refresh();
        }

        private void Load(IDialogWindow window)
        {
            if (SelectedPreset == null)
                return;

            object data = null;
            if (SelectedPreset.IsFactory)
            {
                // Factory data is read from the zip at ZipPath, using FilePath as the entry name;
                // SetFactoryPreset shows its own error, so a null here returns without a second
                // message.
                data = SetFactoryPreset(SelectedPreset.ZipPath, SelectedPreset.FilePath);
                if (data == null)
                    return;
            }
            else
            {
                // A null from a user file is treated as a missing file below.
                data = BinarySerialization.Deserialize(SelectedPreset.FilePath);
            }
            if (data == null)
            {
                MessageBox.Show("This file does not exist. Please update the list of presets and try again", "Error!", MessageBoxButton.OK);
                return;
            }


            // The caller receives an array with the deserialized data at index 0 and the preset
            // name at index 1.
            CloseDialogWithResult(window, new object[] { data, SelectedPreset.Name });
        }

        private void OpenFolder()
        {
            try
            {
                if (!System.IO.Directory.Exists(_userPath))
                {
                    System.IO.Directory.CreateDirectory(_userPath);
                }

                // Opens Explorer on the user folder, recreating the folder first; any failure is
                // shown as the exception's message.
                System.Diagnostics.Process.Start("explorer.exe", _userPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error!", MessageBoxButton.OK);
            }
        }

        private void Delete()
        {
            if (SelectedPreset == null)
                return;

            // Outside admin mode, only presets whose FilePath lies under Documents are deletable;
            // anything else returns silently.
            if (!SelectedPreset.FilePath.Contains(_documentPath) && !_isAdminMod)
            {
                return;
            }

            // User presets have an empty ZipPath, so this test only catches presets that live in
            // the library.
            if (SelectedPreset.ZipPath.Contains(_libPath) && !_isAdminMod)
            {
                MessageBox.Show("You can't delete the factory preset", "Warn!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var answer = MessageBox.Show("Are you sure you want to delete this preset?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);

            // Only an explicit No cancels the deletion.
            if (answer == MessageBoxResult.No)
                return;

            try
            {
                if (_isAdminMod && SelectedPreset.IsFactory)
                {
                    // An empty name tells DeleteFactoryPreset to remove the selected entry.
                    DeleteFactoryPreset("");
                }
                else
                {
                    System.IO.File.Delete(SelectedPreset.FilePath);
                    // The list item is removed by hand because Refresh never removes items.
                    PresetsList.Remove(SelectedPreset);
                }

            }
            catch (Exception)
            {
                // Any failure, not only a missing file, shows this same message.
                MessageBox.Show("This file does not exist. Please update the list of presets and try again", "Error!", MessageBoxButton.OK);
            }
        }

        private void SortByName(bool isCheked)
        {
            if (isCheked)
            {
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderBy(p => p.Name)));
            }
            else
            {
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderByDescending(p => p.Name)));
            }
        }

        private void SortByDate(bool isCheked)
        {
            if (isCheked)
            {
                // Dates are kept as current-culture short-date strings and parsed back here, so
                // ordering is by day only; OrderBy is stable, so presets from the same day keep
                // their previous relative order.
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderBy(p => DateTime.Parse(p.LastWriteTime))));
            }
            else
            {
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderByDescending(p => DateTime.Parse(p.LastWriteTime))));
            }
        }

        private void SortByFactory(bool isCheked)
        {
            if (isCheked)
            {
                // false sorts before true, so ascending puts user presets first and descending
                // puts factory presets first.
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderBy(p => p.IsFactory)));
            }
            else
            {
                Sort(new ObservableCollection<PresetFileInfo>(PresetsList.OrderByDescending(p => p.IsFactory)));
            }
        }

        /// <summary>
        /// Replaces a user preset: deletes the file and its list item, matching the path
        /// case-insensitively, then writes the new data and refreshes so the item comes back with a
        /// new date.
        /// </summary>
        private void Rewrite(string path)
        {
            try
            {
                System.IO.File.Delete(path);
                PresetsList.Remove(PresetsList.First(p => p.FilePath.ToLower() == path.ToLower()));
            }
            catch { }
            BinarySerialization.Serialize(_presetData, path);
            Refresh();
        }

        private void Ok(IDialogWindow window)
        {
            CloseDialogWithResult(window, true);
        }

        /// <summary>
        /// Lists the entries of the zip at path whose FullName contains the file type anywhere.
        /// Each entry becomes a factory PresetFileInfo with a lowercased name, the entry's
        /// FullName, its short date and the library path.
        /// </summary>
        private void GetFactoryPresets(string path)
        {
            try
            {
                using (var fileStream = System.IO.File.OpenRead(path))
                using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(fileStream, System.IO.Compression.ZipArchiveMode.Read, false))
                {
                    foreach (var entry in archive.Entries)
                    {
                        if (!PresetsList.Any(preset => preset.FilePath == entry.FullName) && entry.FullName.Contains(_fileType))
                            PresetsList.Add(new PresetFileInfo(System.IO.Path.GetFileNameWithoutExtension(entry.Name).ToLower(), entry.FullName, entry.LastWriteTime.DateTime.ToShortDateString(), path, true));
                    }
                }
            }
            catch (Exception ex)
            {
                // Entries added before a failure stay in the list.
                ShowError(ex.Message);
            }
        }

        // Kept out of GetFactoryPresets, so that listing presets needs WPF only when there is an error to show.
        private void ShowError(string message)
        {
            MessageBox.Show(message, "Error!", MessageBoxButton.OK);
        }

        /// <summary>
        /// Opens the zip at path and deserializes the entry called name; it returns null after
        /// showing a message if the library is missing or any step throws.
        /// </summary>
        private object SetFactoryPreset(string path, string name)
        {
            if (!System.IO.File.Exists(path))
            {
                MessageBox.Show("Factory preset library not found.", "Error!", MessageBoxButton.OK);
                return null;
            }

            try
            {
                using (var fileStream = System.IO.File.OpenRead(path))
                using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(fileStream, System.IO.Compression.ZipArchiveMode.Read, false))
                {
                    return BinarySerialization.ZipDeserialize(zip.GetEntry(name));
                }
            }
            catch
            {
                MessageBox.Show("This file does not exist. Please update the list of presets and try again", "Error!", MessageBoxButton.OK);
                return null;
            }
        }

        /// <summary>
        /// An empty presetName removes the selected preset's entry; any other value must equal the
        /// lowercased Name of a listed factory preset, or First throws to the caller.
        /// </summary>
        private void DeleteFactoryPreset(string presetName)
        {
            // In Update mode the archive is rewritten when it is disposed, so the deletion is
            // committed when the using block ends.
            using (var fs = System.IO.File.Open(System.IO.Path.Combine(_libPath, _libName), System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite))
            using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(fs, System.IO.Compression.ZipArchiveMode.Update))
            {
                System.IO.Compression.ZipArchiveEntry entryToDelete;
                if (presetName == "")
                {
                    entryToDelete = archive.GetEntry(SelectedPreset.FilePath);
                    if (entryToDelete != null)
                    {
                        entryToDelete.Delete();
                        // The list item is removed only when the zip really held the entry.
                        PresetsList.Remove(SelectedPreset);
                    }
                }
                else
                {
                    entryToDelete = archive.GetEntry(PresetsList.First(preset => preset.Name == presetName && preset.IsFactory).FilePath);
                    if (entryToDelete != null)
                    {
                        entryToDelete.Delete();
                        PresetsList.Remove(PresetsList.First(preset => preset.Name == presetName && preset.IsFactory));
                    }
                }
            }
        }

        /// <summary>
        /// Refills the same ObservableCollection instead of replacing it, so views bound to this
        /// instance get Reset and Add notifications.
        /// </summary>
        private void Sort(ObservableCollection<PresetFileInfo> source)
        {
            PresetsList.Clear();

            foreach (var item in source)
            {
                PresetsList.Add(item);
            }
        }

        private void SaveAsUserPreset()
        {
            if (!System.IO.Directory.Exists(_userPath))
            {
                System.IO.Directory.CreateDirectory(_userPath);
            }
            var fileNames = System.IO.Directory.GetFiles(_userPath, '*' + _fileType);
            var filePath = System.IO.Path.Combine(_userPath, PresetName + _fileType);

            if (fileNames.Contains(filePath, StringComparer.OrdinalIgnoreCase))
            {
                var messageBoxResult = MessageBox.Show("File with the same name already exists, do you want to rewrite this file?", "File exists!", MessageBoxButton.YesNo);
                if (messageBoxResult == MessageBoxResult.No)
                    return;

                Rewrite(filePath);
            }
            else
            {
                // Saving a new file needs no list update here, because Save calls Refresh
                // afterwards.
                BinarySerialization.Serialize(_presetData, filePath);
            }
        }

        /// <summary>
        /// Stores the data as a zip entry named PresetName plus the file type, after removing any
        /// same-named entry, since ZipArchive would otherwise hold two entries with one name.
        /// </summary>
        private void SaveAsFactoryPreset(string path)
        {
            try
            {
                // Factory FilePaths are entry names, so this matches an entry at the archive root,
                // ignoring case, and the lowercased name matches the lowercased Name set in
                // GetFactoryPresets.
                if (PresetsList.Any(preset => preset.FilePath.ToLower() == (PresetName + _fileType).ToLower()))
                {
                    DeleteFactoryPreset(PresetName.ToLower());
                }
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    var binFormater = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    binFormater.Serialize(memoryStream, _presetData);
                    // The stream is rewound to its start; without this, CopyTo would start at the
                    // end and write an empty entry.
                    memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                    // OpenOrCreate lets the first admin save create the library file.
                    using (var fileStream = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate))
                    using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(fileStream, System.IO.Compression.ZipArchiveMode.Update))
                    using (System.IO.Stream entryStream = archive.CreateEntry(PresetName + _fileType).Open())
                    {
                        memoryStream.CopyTo(entryStream);
                    }
                }
            }
            catch (Exception)
            {
                // Every failure, including a failed delete of the old entry, is reported with this
                // message.
                MessageBox.Show("Factory preset library not found.", "Error!", MessageBoxButton.OK);
            }
        }
    }
}
