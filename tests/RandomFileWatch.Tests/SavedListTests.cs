/*
 * Checks folder choice, saving, restoring and clearing of pick lists kept in the database, and the
 * move of an old database file. Each test drives the main form, then reads the saved list back
 * through a fresh context and FileIndexManager. This confirms what was stored independently of the
 * form's own state. Restarting the app between saving and choosing the folder again shows that the
 * list comes from the database and not from memory.
 */
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>Choosing folders and the lists saved in the database.</summary>
public class SavedListTests
{
    /// <summary>
    /// Opens its own context per call and blocks on the async read, so each check sees the rows
    /// stored at that moment.
    /// </summary>
    private static List<string> SavedList(string folder)
    {
        using var factory = new AppDbContextFactory();
        using AppDbContext context = factory.CreateDbContext();
        return new FileIndexManager(context).GetRandomFilesAsync(folder).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Presses Insert the given number of times, adding one random pick per press.
    /// </summary>
    private static void PickAll(AppHarness app, int count)
    {
        for (int i = 0; i < count; i++)
        {
            app.Press(Keys.Insert);
        }
    }

    [Fact]
    public void ChoosingAFolderInTheTreeListsItsFilesAndRestoresItsSavedList()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.AddImage("b.jpg");
            app.AddImage("c.jpg");
            app.Start();
            var splitter = app.Get<SplitContainer>("SplitterMain");
            app.Click("ButtonHide");
            // After the button the folder tree panel is expected open, and the Ctrl+Shift+Left key
            // must then collapse it.
            Assert.False(splitter.Panel1Collapsed);
            app.Press(Keys.Control | Keys.Shift | Keys.Left);
            Assert.True(splitter.Panel1Collapsed);

            app.ChooseFolder(app.Media);
            Assert.Equal("Total Files: 3", app.Label("LabelTotal").Text);
            Assert.Equal(app.Media, app.Get<TextBox>("TextBoxFolder").Text);
            PickAll(app, 2);
            List<string> picks = app.FileList.ToList();
            app.Press(Keys.Control | Keys.Shift | Keys.S);
            Assert.Equal("Files Saved!", app.Label("LabelStatus").Text);

            // Restarting drops the in-memory list, so the picks that reappear below must come from
            // the database.
            app.Restart();
            app.ChooseFolder(app.Media);

            Assert.Equal(picks, app.FileList);
            // The restored list opens at its first entry.
            Assert.Equal("File: 1/2", app.Label("LabelPosition").Text);
            Assert.Equal(picks[0], app.Label("LabelCurrent").Text);
            using var factory = new AppDbContextFactory();
            using AppDbContext context = factory.CreateDbContext();
            // The Files table holds every file of the folder, not only the two that were saved as
            // picks.
            Assert.Equal(new[] { "a.jpg", "b.jpg", "c.jpg" }, context.Files.Select(file => file.Name).OrderBy(name => name));
        });
    }

    [Fact]
    public void SaveKeepsTheOrderOfThePicksAndEmptyFolderSaveDoesNothing()
    {
        AppHarness.Run(app =>
        {
            foreach (string name in new[] { "a.jpg", "b.jpg", "c.jpg", "d.jpg" })
            {
                app.AddImage(name);
            }

            app.Start();
            // Saving before any folder is chosen still reports success and must not fail.
            app.Click("BtnSave");
            Assert.Equal("Files Saved!", app.Label("LabelStatus").Text);

            app.ChooseFolder(app.Media);
            PickAll(app, 4);
            app.Click("BtnSave");

            // The saved list must match the picks in their exact order, not sorted.
            Assert.Equal(app.FileList, SavedList(app.Media));
            app.Click("BtnSkip");
            app.Click("BtnSave");
            Assert.Equal(app.FileList, SavedList(app.Media));
            // Saving again replaces the earlier list, so one skip leaves three rows rather than
            // adding to the four.
            Assert.Equal(3, SavedList(app.Media).Count);
        });
    }

    [Fact]
    public void SavedFolderMenuRestoresTheListAndDropsNamesWhoseFileIsGone()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.AddImage("b.jpg");
            string other = Directory.CreateDirectory(Path.Combine(app.Root, "other")).FullName;
            File.Copy(Path.Combine(app.Media, "a.jpg"), Path.Combine(other, "x.jpg"));
            app.Start();
            app.ChooseFolder(app.Media);
            PickAll(app, 2);
            app.Click("BtnSave");
            app.ChooseFolder(other);
            // Deleting b.jpg after it was saved creates the missing file that restoring must drop.
            File.Delete(Path.Combine(app.Media, "b.jpg"));

            app.Restart();
            var menu = app.Get<ContextMenuStrip>("CMSPaths");
            app.Press(Keys.Control | Keys.Home);
            Assert.True(menu.Visible);
            // Both folders chosen before the restart appear in the saved folder menu.
            Assert.Equal(2, menu.Items.Count);
            menu.Close();
            // The report shows until the restored entry opens and clears the status.
            var statuses = new List<string>();
            app.Label("LabelStatus").TextChanged += (sender, _) => statuses.Add(((Label)sender!).Text);
            AppHarness.ClickMenuItem(menu, app.Media);

            Assert.Equal(new[] { "a.jpg" }, app.FileList);
            Assert.Equal("a.jpg", app.Label("LabelCurrent").Text);
            Assert.Contains("Removed 1 missing file from database", statuses);
            Assert.Equal(new[] { "a.jpg" }, SavedList(app.Media));

            // A recorded folder without saved picks gets a fresh pick.
            AppHarness.ClickMenuItem(menu, other);
            Assert.Equal(new[] { "x.jpg" }, app.FileList);
        });
    }

    [Fact]
    public void ClearAsksFirstThenEmptiesTheSavedListAndPicksAgain()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.AddImage("b.jpg");
            app.AddImage("c.jpg");
            app.Start();
            app.ChooseFolder(app.Media);
            PickAll(app, 2);
            app.Click("BtnSave");

            // Answer records the text of each message box shown and answers with the given result;
            // No must leave the saved list untouched.
            List<string> asked = app.Answer(DialogResult.No);
            app.Press(Keys.Control | Keys.Shift | Keys.C);
            Assert.Equal(new[] { "Are you sure you want to clear the saved image list?" }, asked);
            Assert.Equal(2, SavedList(app.Media).Count);

            app.Answer(DialogResult.Yes);
            app.Press(Keys.Control | Keys.Shift | Keys.C);

            Assert.Empty(SavedList(app.Media));
            // After clearing, a single fresh pick is made from the folder.
            Assert.Single(app.FileList);
            Assert.Equal("Files Cleared!", app.Label("LabelStatus").Text);
            // Clearing empties the picks but keeps the folder among the recorded paths.
            Assert.Contains(app.Media, new FileIndexManager(new AppDbContextFactory().CreateDbContext()).GetFilePathsAsync().GetAwaiter().GetResult());
        });
    }

    [Fact]
    public void MigrationCopiesTheOldDatabaseOnceAndNeverOverANewerOne()
    {
        AppHarness.Run(app =>
        {
            string oldPath = DatabasePathHelper.GetOldApplicationFolderDatabasePath();
            string newPath = DatabasePathHelper.GetAppDataDatabasePath();
            try
            {
                File.WriteAllText(oldPath, "old");
                // With no new database present, the old file's content is copied, and the old file
                // itself is kept.
                DatabasePathHelper.MigrateIfNeeded();
                Assert.Equal("old", File.ReadAllText(newPath));
                Assert.True(File.Exists(oldPath));

                File.WriteAllText(newPath, "newer");
                File.WriteAllText(oldPath, "old again");
                // A new database that already exists is never overwritten, whatever the old file
                // holds.
                DatabasePathHelper.MigrateIfNeeded();
                Assert.Equal("newer", File.ReadAllText(newPath));
            }
            finally
            {
                // The old path is removed whatever the outcome, so the next run starts without it.
                File.Delete(oldPath);
            }
        });
    }
}
