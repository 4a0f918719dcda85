using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace RandomFileWatch;

/// <summary>
/// Opens the database at DatabasePathHelper's path and creates its schema when it is new.
/// </summary>
public sealed class AppDbContextFactory : IDisposable
{
    private readonly DbContextOptions<AppDbContext> _options;

    static AppDbContextFactory()
    {
        // Debian's libsqlite3, not a bundled native build.
        SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
    }

    public AppDbContextFactory()
    {
        _options = new DbContextOptionsBuilder<AppDbContext>()
            .UseSqlite(DatabasePathHelper.CreateConnectionString())
            .Options;

        using (AppDbContext context = CreateDbContext())
        {
            context.Database.EnsureCreated();
        }

        // EnsureCreated's read-only probe connection would stay pooled and make the first write
        // fail with "attempt to write a readonly database".
        SqliteConnection.ClearAllPools();
    }

    /// <summary>A new context per call; the caller disposes it.</summary>
    public AppDbContext CreateDbContext()
    {
        return new AppDbContext(_options);
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
    }
}
