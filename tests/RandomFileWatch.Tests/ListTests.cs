/*
 * Checks moving through the picked list, the random jumps within it, and the two ways of removing
 * an entry. Skip only drops an entry, while Archive also moves the file. Every test first adds
 * images, starts the app, chooses the media folder and presses Insert once per file, so the list
 * holds every file. Each assertion then reads the current index, the list and the labels of the
 * main form.
 */
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>Moving through the list, Skip and Archive.</summary>
public class ListTests
{
    /// <summary>
    /// Each Insert press adds one random unpicked file, so after the loop the list holds every
    /// added image in a random order.
    /// </summary>
    private static void PickAll(AppHarness app, params string[] names)
    {
        foreach (string name in names)
        {
            app.AddImage(name);
        }

        app.Start();
        app.ChooseFolder(app.Media);
        foreach (string _ in names)
        {
            app.Press(Keys.Insert);
        }
    }

    [Fact]
    public void MoveButtonsAndKeysStepThroughTheListAndWrapAround()
    {
        AppHarness.Run(app =>
        {
            PickAll(app, "a.jpg", "b.jpg", "c.jpg");
            // Each step starts where the last one left off, so the expected places show wrapping:
            // Previous from 0 gives 2 and Next from 2 gives 0.
            var moves = new (Action Move, int Place)[]
            {
                (() => app.Click("BtnBeginning"), 0),
                (() => app.Click("BtnPrevious"), 2),
                (() => app.Click("BtnNext"), 0),
                (() => app.Click("BtnEnd"), 2),
                (() => app.Press(Keys.PageDown), 0),
                (() => app.Press(Keys.PageUp), 2),
                (() => app.Press(Keys.Right), 0),
                (() => app.Press(Keys.Left), 2),
            };
            foreach (var (move, place) in moves)
            {
                move();
                Assert.Equal(place, app.FilePlace);
                Assert.Equal(app.FileList[place], app.Label("LabelCurrent").Text);
                Assert.Equal($"File: {place + 1}/3", app.Label("LabelPosition").Text);
            }

            // Thirty jumps cycle through the random button, Ctrl+Shift+R and Ctrl+backslash;
            // together they must reach all three places and leave the list at three entries.
            var seen = new HashSet<int>();
            for (int i = 0; i < 30; i++)
            {
                if (i % 3 == 0)
                {
                    app.Click("BtnRandomImage");
                }
                else
                {
                    app.Press(i % 3 == 1 ? Keys.Control | Keys.Shift | Keys.R : Keys.Control | Keys.OemPipe);
                }

                seen.Add(app.FilePlace);
            }

            Assert.Equal(new[] { 0, 1, 2 }, seen.OrderBy(place => place));
            Assert.Equal(3, app.FileList.Count);
        });
    }

    [Fact]
    public void SkipDropsTheEntryAndShowsTheOneBeforeTheStart()
    {
        AppHarness.Run(app =>
        {
            PickAll(app, "a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg");
            app.Click("BtnBeginning");
            app.Click("BtnNext");
            string skipped = app.FileList[1];

            app.Click("BtnSkip");

            // With 5 entries, removing index 1 leaves 4 and shows index 3.
            Assert.Equal(4, app.FileList.Count);
            Assert.DoesNotContain(skipped, app.FileList);
            Assert.Equal(3, app.FilePlace);
            // Skip removes the entry only, and the file stays in the media folder.
            Assert.True(File.Exists(Path.Combine(app.Media, skipped)));

            // Each later skip removes the current entry and shows the one before it: with four
            // left at place 3, the first press leaves three at place 2, down to none at place 0.
            for (int left = 3; left >= 0; left--)
            {
                app.Press(Keys.Control | Keys.Shift | Keys.Delete);
                Assert.Equal(left, app.FileList.Count);
                Assert.Equal(left == 0 ? 0 : left - 1, app.FilePlace);
            }

            // An empty list is expected to blank both labels, hide the image view and disable
            // Next.
            Assert.Equal(string.Empty, app.Label("LabelCurrent").Text);
            Assert.Equal(string.Empty, app.Label("LabelPosition").Text);
            Assert.False(app.Get<Control>("WebViewRandom").Visible);
            Assert.False(app.Get<Button>("BtnNext").Enabled);
        });
    }

    [Fact]
    public void ArchiveMovesTheFileIntoTheArchiveFolder()
    {
        AppHarness.Run(app =>
        {
            PickAll(app, "a.jpg", "b.jpg");
            string archived = app.FileList[app.FilePlace];
            string kept = app.FileList.Single(name => name != archived);

            // Delete archives the current entry, moving the file into an Archive folder inside the
            // media folder.
            app.Press(Keys.Delete);

            Assert.True(File.Exists(Path.Combine(app.Media, "Archive", archived)));
            Assert.False(File.Exists(Path.Combine(app.Media, archived)));
            Assert.Equal(new[] { kept }, app.FileList);
            Assert.Equal(kept, app.Label("LabelCurrent").Text);
            Assert.Equal(archived + " Archived!", app.Label("LabelStatus").Text);

            // A name Archive already holds keeps the file and its entry.
            File.WriteAllText(Path.Combine(app.Media, "Archive", kept), "older");
            app.Click("BtnArchive");
            Assert.True(File.Exists(Path.Combine(app.Media, kept)));
            Assert.Equal(new[] { kept }, app.FileList);
            Assert.StartsWith(kept + " could not be archived: ", app.Label("LabelStatus").Text);

            File.Delete(Path.Combine(app.Media, "Archive", kept));
            // Once the clashing file is gone the same button succeeds and the list becomes empty.
            app.Click("BtnArchive");

            Assert.True(File.Exists(Path.Combine(app.Media, "Archive", kept)));
            Assert.Empty(app.FileList);
        });
    }
}
