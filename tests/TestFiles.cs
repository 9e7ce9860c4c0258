/*
 * Shared test helpers: a serializable record used as preset data, a dialog window whose ShowDialog
 * just returns the result set on it, and a writer that adds a BinaryFormatter entry to a zip
 * library.
 */
using Dialog.Dialogs.Service;

using System;

namespace Dialog.Tests
{
    [Serializable]
    public record TestPreset(string Name, double Volume, int Channels);

    public class TestDialogWindow : IDialogWindow
    {
        public bool? DialogResult { get; set; }
        public object DataContext { get; set; } = new object();
        public bool? ShowDialog() => DialogResult;
    }

    public static class TestFiles
    {
        // Writes one library entry as PresetDialogViewModel.SaveAsFactoryPreset does.
        public static void AddFactoryEntry(string libFile, string entryName, object data)
        {
            using (var memoryStream = new System.IO.MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(memoryStream, data);
                // Serializing leaves the position at the end, so without rewinding CopyTo would
                // copy nothing into the entry.
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                // OpenOrCreate with Update mode adds to an existing archive, so repeated calls
                // build one library with several entries.
                using (var fileStream = new System.IO.FileStream(libFile, System.IO.FileMode.OpenOrCreate))
                using (var archive = new System.IO.Compression.ZipArchive(fileStream, System.IO.Compression.ZipArchiveMode.Update))
                using (var entryStream = archive.CreateEntry(entryName).Open())
                {
                    memoryStream.CopyTo(entryStream);
                }
            }
        }
    }
}
