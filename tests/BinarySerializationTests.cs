/*
 * Checks that BinarySerialization round-trips an object through a file and through a zip entry,
 * and that reading a missing file gives null.
 */
using Core.Serialization;

using System;

using Xunit;

namespace Dialog.Tests
{
    public class BinarySerializationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own temp folder,
        /// deleted recursively in Dispose.
        /// </summary>
        private readonly string _folder = System.IO.Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            System.IO.Directory.Delete(_folder, true);
        }

        [Fact]
        public void SerializeThenDeserializeGivesEqualPreset()
        {
            var preset = new TestPreset("Hall", 0.75, 6);
            var filePath = System.IO.Path.Combine(_folder, "hall.spk");

            BinarySerialization.Serialize(preset, filePath);

            // TestPreset is a record, so Assert.Equal compares the read-back copy's values, not
            // references.
            Assert.Equal(preset, BinarySerialization.Deserialize(filePath));
            Assert.Null(BinarySerialization.Deserialize(System.IO.Path.Combine(_folder, "gone.spk")));
        }

        [Fact]
        public void ZipDeserializeReadsFactoryEntry()
        {
            var preset = new TestPreset("Studio", 0.5, 2);
            var libFile = System.IO.Path.Combine(_folder, "SpeakersLib.spklib");
            TestFiles.AddFactoryEntry(libFile, "Studio.spk", preset);

            using (var archive = System.IO.Compression.ZipFile.OpenRead(libFile))
            {
                // The entry was written by the same formatter as a standalone file, so
                // ZipDeserialize reads it back directly.
                Assert.Equal(preset, BinarySerialization.ZipDeserialize(archive.GetEntry("Studio.spk")!));
            }
        }
    }
}
