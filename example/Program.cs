/*
 * Runs a two-step dialog flow: an update prompt, then, only on a true answer, a preset dialog
 * whose result, when it is an object array, is reported in a message dialog.
 */
using Dialog.Dialogs.ErrorDialog;
using Dialog.Dialogs.PresetDialog;
using Dialog.Dialogs.Service;
using Dialog.Dialogs.UpdateDialog;

using System;
using System.Linq;
using System.Windows;

namespace Example
{
    /// <summary>
    /// BinaryFormatter only accepts types marked [Serializable], and an instance of this class is
    /// handed to the preset dialog as its data.
    /// </summary>
    [Serializable]
    public class SpeakerPreset
    {
        public string Name { get; set; } = "Default";
        public double Volume { get; set; } = 0.8;
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // With explicit shutdown, closing one dialog window doesn't end the application before
            // the next dialog opens.
            var application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            IDialogService dialogService = new DialogService();

            var update = new UpdateDialogViewModel("Update", "A new version is out. Open the presets?", true);
            if (dialogService.OpenDialog(update))
            {
                // The last argument is true only when some command-line argument equals "admin".
                var presets = new PresetDialogViewModel("Presets", "My preset", new SpeakerPreset(), ".spk", "DialogExample", args.Contains("admin"));
                // Any result that isn't an object array skips the report; element 0 is cast to
                // SpeakerPreset and element 1 is shown in quotes as the preset's name.
                if (dialogService.OpenDialog(presets) is object[] loaded)
                {
                    var data = (SpeakerPreset)loaded[0];
                    dialogService.OpenDialog(new ErrorDialogViewModel("Loaded", $"Preset '{loaded[1]}' loaded: {data.Name}, volume {data.Volume}"));
                }
            }
            application.Shutdown();
        }
    }
}
