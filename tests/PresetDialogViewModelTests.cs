/*
 * Builds a temporary Documents tree holding a user folder of .spk files and a zipped library, then
 * checks how PresetDialogViewModel lists, sorts and refreshes presets. Each test gets a fresh home
 * folder, and HOME points at it from the constructor until Dispose restores it. Presets are
 * written either as single files through BinarySerialization or as zip entries through TestFiles.
 */
using Core.Serialization;

using Dialog.Dialogs.PresetDialog;

using System;
using System.Linq;

using Xunit;

namespace Dialog.Tests
{
    // PresetDialogViewModel finds its folders under Documents, which is $HOME/Documents here.
    public class PresetDialogViewModelTests : IDisposable
    {
        private const string FolderName = "DialogTests";

        /// <summary>
        /// Saved first so Dispose can restore it; if HOME was unset, restoring null removes the
        /// variable again.
        /// </summary>
        private readonly string? _oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly string _home = System.IO.Directory.CreateTempSubdirectory().FullName;
        private readonly string _userPath;
        private readonly string _libFile;

        public PresetDialogViewModelTests()
        {
            var documents = System.IO.Path.Combine(_home, "Documents");
            _userPath = System.IO.Path.Combine(documents, FolderName, "User Speakers");
            _libFile = System.IO.Path.Combine(documents, FolderName, "Speakers Library", "SpeakersLib.spklib");
            System.IO.Directory.CreateDirectory(_userPath);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_libFile)!);
            // HOME is changed for the whole process until Dispose puts it back.
            Environment.SetEnvironmentVariable("HOME", _home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            System.IO.Directory.Delete(_home, true);
        }

        private string AddUserPreset(string name)
        {
            var filePath = System.IO.Path.Combine(_userPath, name + ".spk");
            BinarySerialization.Serialize(new TestPreset(name, 1, 2), filePath);
            return filePath;
        }

        private PresetDialogViewModel NewViewModel()
        {
            // ".spk" selects which files and entries are listed, and FolderName picks the
            // subfolder under Documents.
            return new PresetDialogViewModel("Presets", "", new TestPreset("Current", 1, 2), ".spk", FolderName, false);
        }

        [Fact]
        public void ListsUserAndFactoryPresets()
        {
            TestFiles.AddFactoryEntry(_libFile, "Club.spk", new TestPreset("Club", 1, 2));
            TestFiles.AddFactoryEntry(_libFile, "Arena.spk", new TestPreset("Arena", 1, 2));
            // A .txt entry doesn't match the ".spk" extension and is left out: 2 factory entries
            // plus 2 user files give the count of 4.
            TestFiles.AddFactoryEntry(_libFile, "Readme.txt", new TestPreset("Readme", 1, 2));
            AddUserPreset("Mine");
            AddUserPreset("Yours");

            var presets = NewViewModel().PresetsList;

            Assert.Equal(4, presets.Count);
            var factory = presets.Where(p => p.IsFactory).ToList();
            // Factory names come out lower-cased and in the order their entries were added to the
            // archive.
            Assert.Equal(new[] { "club", "arena" }, factory.Select(p => p.Name));
            Assert.All(factory, p => Assert.Equal(_libFile, p.ZipPath));
            // User presets are sorted before comparing because their listing order isn't asserted.
            Assert.Equal(new[] { "Mine", "Yours" }, presets.Where(p => !p.IsFactory).Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void SortByNameAndByFactory()
        {
            TestFiles.AddFactoryEntry(_libFile, "Bass.spk", new TestPreset("Bass", 1, 2));
            AddUserPreset("Alpha");
            AddUserPreset("Zeta");
            var viewModel = NewViewModel();

            Assert.True(viewModel.SortByNameCommand.CanExecute(null));
            viewModel.SortByNameCommand.Execute(true);
            // The name sort ignores case: ordinally 'Z' (90) comes before 'b' (98), which would
            // give Alpha, Zeta, bass.
            Assert.Equal(new[] { "Alpha", "bass", "Zeta" }, viewModel.PresetsList.Select(p => p.Name));
            viewModel.SortByNameCommand.Execute(false);
            Assert.Equal(new[] { "Zeta", "bass", "Alpha" }, viewModel.PresetsList.Select(p => p.Name));

            // False puts factory presets first and true puts them last.
            viewModel.SortByFactoryCommand.Execute(false);
            Assert.True(viewModel.PresetsList.First().IsFactory);
            viewModel.SortByFactoryCommand.Execute(true);
            Assert.True(viewModel.PresetsList.Last().IsFactory);
        }

        [Fact]
        public void SortByDateOrdersByDayNotByText()
        {
            // Dates are compared as dates: in a text form not starting with the year, Newer's
            // string would sort before Older's because its month is smaller, reversing the
            // ascending result.
            System.IO.File.SetLastWriteTime(AddUserPreset("Newer"), new DateTime(2026, 2, 1));
            System.IO.File.SetLastWriteTime(AddUserPreset("Older"), new DateTime(2025, 3, 1));
            var viewModel = NewViewModel();

            viewModel.SortByDateCommand.Execute(true);
            Assert.Equal(new[] { "Older", "Newer" }, viewModel.PresetsList.Select(p => p.Name));
            viewModel.SortByDateCommand.Execute(false);
            Assert.Equal(new[] { "Newer", "Older" }, viewModel.PresetsList.Select(p => p.Name));
        }

        [Fact]
        public void RefreshAddsPresetSavedAfterOpening()
        {
            AddUserPreset("First");
            var viewModel = NewViewModel();
            // Saved after the view model was built, so it shows up only once RefreshCommand
            // reloads the folder; the count of 2 also shows First isn't listed twice.
            var filePath = AddUserPreset("Second");

            viewModel.RefreshCommand.Execute(null);

            Assert.Equal(2, viewModel.PresetsList.Count);
            Assert.Contains(viewModel.PresetsList, p => p.FilePath == filePath && p.Name == "Second");
        }
    }
}
