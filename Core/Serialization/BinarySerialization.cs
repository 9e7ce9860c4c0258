/*
 * Writes objects to files with BinaryFormatter and reads them back from files or from zip archive
 * entries; each call opens and disposes its own stream, so no state is shared between calls.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Core.Serialization
{
    public static class BinarySerialization
    {
        public static void Serialize(object data, string filePath)
        {
            // FileMode.Create replaces any existing file, so an earlier preset at the same path is
            // overwritten.
            using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
            {
                new BinaryFormatter().Serialize(fileStream, data);
            }
        }

        public static object? Deserialize(string filePath)
        {
            try
            {
                using (var fileStream = System.IO.File.OpenRead(filePath))
                {
                    return new BinaryFormatter().Deserialize(fileStream);
                }
            }
            catch (System.IO.IOException) { return null; }
            catch (SerializationException) { return null; }
        }

        public static object ZipDeserialize(System.IO.Compression.ZipArchiveEntry entry)
        {
            // Unlike Deserialize, this catches nothing, so read or format errors reach the caller.
            using (var entryStream = entry.Open())
            {
                return new BinaryFormatter().Deserialize(entryStream);
            }
        }
    }
}
