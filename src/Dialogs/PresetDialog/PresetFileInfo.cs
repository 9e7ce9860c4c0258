/*
 * Holds one row of the preset list: the display name, the last-write date as a short-date string,
 * an identifying path, and the zip library path for factory presets.
 */
using System;
using System.IO;

namespace Dialog.Dialogs.PresetDialog
{
    public class PresetFileInfo
    {
        public bool IsFactory { get; private set; }
        public string Name { get; set; }
        public string LastWriteTime { get; set; }
        public string FilePath { get; set; }
        public string ZipPath { get; set; }

        /// <summary>
        /// Used for zip entries; for these, filepath is the entry name inside the archive at
        /// zipPath.
        /// </summary>
        public PresetFileInfo(string name, string filepath, string lastWriteTime, string zipPath, bool isFactory = false)
        {
            Name = name;
            FilePath = filepath;
            LastWriteTime = lastWriteTime;
            ZipPath = zipPath;
            IsFactory = isFactory;
        }

        public PresetFileInfo(FileInfo fileInfo, bool isFactory = false)
        {
            Name = System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name);
            FilePath = fileInfo.FullName;
            LastWriteTime = fileInfo.LastWriteTime.ToShortDateString();
            IsFactory = isFactory;
            // An empty ZipPath marks the item as a plain file on disk.
            ZipPath = "";
        }
    }
}
