using Microsoft.EntityFrameworkCore;

namespace RandomFileWatch;

/// <summary>
/// Reads and writes the folders, their listings and their saved picks.
/// </summary>
public class FileIndexManager
{
    private readonly AppDbContext _context;

    public FileIndexManager(AppDbContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Records the folder and the names of its listing. Names that are gone are dropped unless a
    /// saved pick still holds them, so that loading the list can report them.
    /// </summary>
    public async Task UpdateFileNamesAsync(string folderPath, FileInfo[] files)
    {
        FolderEntry folder = await GetOrAddFolderAsync(folderPath);
        List<FileEntry> recorded = await _context.Files.Where(file => file.FolderId == folder.Id).ToListAsync();
        var listed = new HashSet<string>(files.Select(file => file.Name));
        var picked = new HashSet<int>(await _context.RandomIndices.Where(pick => pick.FolderId == folder.Id).Select(pick => pick.FileId).ToListAsync());

        _context.Files.RemoveRange(recorded.Where(file => !listed.Contains(file.Name) && !picked.Contains(file.Id)));
        var known = new HashSet<string>(recorded.Select(file => file.Name));
        _context.Files.AddRange(listed.Where(name => !known.Contains(name)).Select(name => new FileEntry { FolderId = folder.Id, Name = name }));
        await _context.SaveChangesAsync();
    }

    /// <summary>Every recorded folder path, with or without saved picks.</summary>
    public async Task<List<string>> GetFilePathsAsync()
    {
        return await _context.Folders.OrderBy(folder => folder.Path).Select(folder => folder.Path).ToListAsync();
    }

    /// <summary>
    /// Replaces the folder's saved picks with fileNames, in that order. Each name is matched to the
    /// folder's recorded names, and recorded when it is not yet.
    /// </summary>
    public async Task StoreRandomIndicesAsync(string folderPath, List<string> fileNames, FileInfo[] files)
    {
        if (string.IsNullOrEmpty(folderPath))
        {
            return;
        }

        FolderEntry folder = await GetOrAddFolderAsync(folderPath);
        Dictionary<string, FileEntry> recorded = await _context.Files
            .Where(file => file.FolderId == folder.Id)
            .ToDictionaryAsync(file => file.Name);
        foreach (string name in fileNames.Concat(files.Select(file => file.Name)).Where(name => !recorded.ContainsKey(name)))
        {
            recorded[name] = new FileEntry { FolderId = folder.Id, Name = name };
            _context.Files.Add(recorded[name]);
        }

        _context.RandomIndices.RemoveRange(_context.RandomIndices.Where(pick => pick.FolderId == folder.Id));
        _context.RandomIndices.AddRange(fileNames.Select((name, position) => new RandomIndexEntry
        {
            FolderId = folder.Id,
            Position = position,
            File = recorded[name]
        }));
        await _context.SaveChangesAsync();
    }

    /// <summary>The saved names in saved order; empty for a folder with none.</summary>
    public async Task<List<string>> GetRandomFilesAsync(string folderPath)
    {
        return await _context.RandomIndices
            .Where(pick => _context.Folders.Any(folder => folder.Id == pick.FolderId && folder.Path == folderPath))
            .OrderBy(pick => pick.Position)
            .Select(pick => pick.File!.Name)
            .ToListAsync();
    }

    /// <summary>Deletes the folder's saved picks; the folder stays recorded.</summary>
    public async Task ClearRandomIndicesAsync(string folderPath)
    {
        _context.RandomIndices.RemoveRange(_context.RandomIndices
            .Where(pick => _context.Folders.Any(folder => folder.Id == pick.FolderId && folder.Path == folderPath)));
        await _context.SaveChangesAsync();
    }

    private async Task<FolderEntry> GetOrAddFolderAsync(string folderPath)
    {
        FolderEntry? folder = await _context.Folders.FirstOrDefaultAsync(entry => entry.Path == folderPath);
        if (folder == null)
        {
            folder = new FolderEntry { Path = folderPath };
            _context.Folders.Add(folder);
            await _context.SaveChangesAsync();
        }

        return folder;
    }
}
