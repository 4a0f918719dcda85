/*
 * Immutable bundle of the folder, saved media list, extension filter and first file handed to a
 * gallery form.
 */
using System.Collections.Generic;
using System.Linq;

namespace RandomFileWatch
{
    public sealed class GalleryFormRequest
    {
        public GalleryFormRequest(
            string folderPath,
            IReadOnlyList<string> savedMediaFiles,
            IEnumerable<string>? supportedExtensions,
            string initialSelectedFile)
        {
            FolderPath = folderPath;
            SavedMediaFiles = savedMediaFiles;
            // Extensions are copied into a case-insensitive set so ".JPG" and ".jpg" match; null
            // stays null.
            SupportedExtensions = supportedExtensions != null
                ? supportedExtensions.ToHashSet(System.StringComparer.OrdinalIgnoreCase)
                : null;
            InitialSelectedFile = initialSelectedFile;
        }

        public string FolderPath { get; }

        public IReadOnlyList<string> SavedMediaFiles { get; }

        public HashSet<string>? SupportedExtensions { get; }

        public string InitialSelectedFile { get; }
    }
}
