/*
 * Checks start-up and picking: the database and drive tree created at start, random picks by type,
 * and which view shows each kind of media. The tests add files to a media folder, start the app,
 * pick through buttons, keys or menus, then read labels, lists and private fields of the main
 * form. A restart shows that the saved folder menu is filled from the database, and that filling
 * happens asynchronously.
 */
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>The start, the random picks and what each pick shows.</summary>
public class StartAndPickTests
{
    [Fact]
    public void RandomButtonPicksAFileOfTheFolderAndShowsItsLabels()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("one.jpg");
            app.AddImage("two.png");
            app.Start();

            // The pick adds one file to the list, so the position reads 1/1 while the total still
            // counts both files.
            app.PickInFolder(app.Media);

            Assert.Contains(app.Label("LabelCurrent").Text, new[] { "one.jpg", "two.png" });
            Assert.Equal("File: 1/1", app.Label("LabelPosition").Text);
            Assert.Equal("Total Files: 2", app.Label("LabelTotal").Text);
        });
    }

    [Fact]
    public void StartCreatesTheDatabaseListsTheDrivesAndLoadsTheSavedFolderMenu()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("one.jpg");
            app.Start();
            Assert.True(File.Exists(DatabasePathHelper.GetAppDataDatabasePath()));
            Assert.NotEmpty(app.Get<TreeView>("FolderTreeView").Nodes);
            app.PickInFolder(app.Media);

            app.Restart();

            var menu = app.Get<ContextMenuStrip>("CMSPaths");
            // The menu is filled asynchronously after the restart, so the test polls until it has
            // items.
            AppHarness.PumpUntil(() => menu.Items.Count > 0);
            Assert.Equal(new[] { app.Media }, menu.Items.Cast<ToolStripItem>().Select(item => item.Text));
        });
    }

    [Fact]
    public void InsertKeysPickEachTypeOnceAndGiveUpWhenNoneIsLeft()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.AddImage("b.gif");
            // A one-byte file is enough here because the pick by type only needs the .webp
            // extension.
            File.WriteAllBytes(Path.Combine(app.Media, "c.webp"), new byte[] { 1 });
            app.AddImage("d.png");
            File.WriteAllText(Path.Combine(app.Media, "notes.txt"), "not media");
            app.Start();
            app.ChooseFolder(app.Media);

            // Shift, Ctrl and Ctrl+Shift with Insert pick GIF, JPG and WEBP in turn, as the
            // expected list order shows.
            app.Press(Keys.Shift | Keys.Insert);
            app.Press(Keys.Control | Keys.Insert);
            app.Press(Keys.Control | Keys.Shift | Keys.Insert);
            Assert.Equal(new[] { "b.gif", "a.jpg", "c.webp" }, app.FileList);

            // The type menu of Insert Random offers only the types still unpicked.
            app.Call("PopulateInsertTypeMenu");
            var menu = app.Get<ContextMenuStrip>("CMSInsertRandom");
            // The empty text is the separator after Any Type; PNG is the only type left unpicked.
            Assert.Equal(new[] { "Any Type", "", "PNG" }, menu.Items.Cast<ToolStripItem>().Select(item => item.Text));
            AppHarness.ClickMenuItem(menu, "PNG");
            Assert.Equal("d.png", app.FileList.Last());
            Assert.Equal("File: 4/4", app.Label("LabelPosition").Text);

            // With all four media files picked, both the key and the button must fail, leave four
            // entries and report the same status.
            foreach (Action pick in new Action[] { () => app.Press(Keys.Oem2), () => app.Click("BtnInsertRandom") })
            {
                pick();
                Assert.Equal(4, app.FileList.Count);
                Assert.Equal("Could not find a valid random file", app.Label("LabelStatus").Text);
            }

            // The text file is never counted as media, so the total stays at four.
            Assert.Equal("Total Files: 4", app.Label("LabelTotal").Text);
        });
    }

    [Fact]
    public void ImagesShowInTheWebViewAndVideosInTheVlcView()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("photo.jpg");
            app.AddVideo("clip.mp4", 5);
            app.Start();
            app.ChooseFolder(app.Media);
            app.Press(Keys.Control | Keys.Insert);

            var webView = app.Get<Control>("WebViewRandom");
            var videoView = app.Get<Control>("VideoViewVLC");
            Assert.True(webView.Visible);
            Assert.False(videoView.Visible);
            // The image view's document is expected to load the picture from the images.local host
            // followed by the file name.
            Assert.Contains("https://images.local/photo.jpg", AppHarness.Get<string>(webView, "_document"));

            app.Press(Keys.Insert);

            Assert.Equal("clip.mp4", app.Label("LabelCurrent").Text);
            Assert.Equal("File: 2/2", app.Label("LabelPosition").Text);
            Assert.False(webView.Visible);
            Assert.True(videoView.Visible);
            // A video hides the image view and shows the VLC view together with its control panel.
            Assert.True(app.Get<TableLayoutPanel>("VideoControlPanel").Visible);
            var player = app.Get<LibVLCSharp.Shared.MediaPlayer>("_mediaPlayer");
            AppHarness.PumpUntil(() => player.IsPlaying);
        });
    }
}
