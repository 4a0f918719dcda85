/*
 * Works out where the database file lives, under LocalApplicationData in a folder named by the
 * assembly's company and product attributes, and builds a connection string to it. MigrateIfNeeded
 * copies a file left in the application directory to that place once, before the new path exists.
 */
using System;
using System.IO;
using System.Reflection;

namespace RandomFileWatch
{
    public static class DatabasePathHelper
    {
        private const string DatabaseFileName = "RandomFiles.db";

        private static string GetCompanyName()
        {
            // Falls back to fixed names when the attribute is absent, so the folder path is always
            // complete.
            return Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "DefaultCompany";
        }

        private static string GetAppName()
        {
            return Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "DefaultApp";
        }

        public static string GetAppDataDatabasePath()
        {
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string companyName = GetCompanyName();
            string appName = GetAppName();
            string companyFolder = Path.Combine(appDataFolder, companyName, appName);

            // Each call creates the folder if needed, so callers can open the returned path
            // straight away.
            if (!Directory.Exists(companyFolder))
            {
                Directory.CreateDirectory(companyFolder);
            }

            return Path.Combine(companyFolder, DatabaseFileName);
        }

        public static string GetOldApplicationFolderDatabasePath()
        {
            return Path.Combine(AppContext.BaseDirectory, DatabaseFileName);
        }

        public static void MigrateIfNeeded()
        {
            string oldPath = GetOldApplicationFolderDatabasePath();
            string newPath = GetAppDataDatabasePath();

            // An existing file at the new location is never replaced, and the old one is left in
            // place.
            if (File.Exists(newPath))
            {
                return;
            }

            if (File.Exists(oldPath))
            {
                try
                {
                    // Copy errors are swallowed; the caller then goes on with no file at the new
                    // path.
                    File.Copy(oldPath, newPath, overwrite: false);
                }
                catch (Exception)
                {
                }
            }
        }

        public static string CreateConnectionString()
        {
            string dbPath = GetAppDataDatabasePath();
            // Shared cache and pooling let connections opened with this string share one cache and
            // reuse connections.
            return $"Data Source={dbPath};Cache=Shared;Pooling=True";
        }
    }
}
