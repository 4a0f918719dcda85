using Microsoft.EntityFrameworkCore;

namespace RandomFileWatch;

/// <summary>
/// The folders loaded, the file names of each folder's listing and each folder's saved picks in
/// order.
/// </summary>
public class AppDbContext : DbContext
{
    public AppDbContext(DbContextOptions<AppDbContext> options)
        : base(options)
    {
    }

    public DbSet<FolderEntry> Folders => Set<FolderEntry>();

    public DbSet<FileEntry> Files => Set<FileEntry>();

    public DbSet<RandomIndexEntry> RandomIndices => Set<RandomIndexEntry>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<FolderEntry>().HasIndex(folder => folder.Path).IsUnique();
        modelBuilder.Entity<FileEntry>().HasIndex(file => new { file.FolderId, file.Name }).IsUnique();
        // A pick keeps its file record, so a saved name outlives the file on disk.
        modelBuilder.Entity<RandomIndexEntry>()
            .HasOne(pick => pick.File)
            .WithMany()
            .HasForeignKey(pick => pick.FileId)
            .OnDelete(DeleteBehavior.Restrict);
    }
}

public class FolderEntry
{
    public int Id { get; set; }

    public string Path { get; set; } = string.Empty;
}

public class FileEntry
{
    public int Id { get; set; }

    public int FolderId { get; set; }

    public string Name { get; set; } = string.Empty;
}

public class RandomIndexEntry
{
    public int Id { get; set; }

    public int FolderId { get; set; }

    /// <summary>The pick's place in the saved order, from 0.</summary>
    public int Position { get; set; }

    public int FileId { get; set; }

    public FileEntry? File { get; set; }
}
