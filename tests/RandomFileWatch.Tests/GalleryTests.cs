/*
 * Drives the gallery window through the test harness and checks the cache service behind it. The
 * first test saves three picks and opens the gallery twice, once by button and once by key.
 * Comparing the cache status across the two openings shows the second opening reusing thumbnails
 * from the first. The second test builds a GalleryForm directly from a request to check which
 * paths become tiles. The third uses ThumbnailCacheService on its own, with a limit of two, to
 * check its counters, its file count and its cleanup.
 */
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>The gallery of the saved list and its thumbnail cache.</summary>
public class GalleryTests
{
    /// <summary>
    /// Runs the given opener, then reads the main form's private gallery field and requires it to
    /// be showing, so callers get the live window.
    /// </summary>
    private static GalleryForm OpenGallery(AppHarness app, Action open)
    {
        open();
        GalleryForm gallery = app.Get<GalleryForm>("_galleryForm");
        Assert.True(gallery.Visible);
        return gallery;
    }

    private static string CacheStatus(GalleryForm gallery) => AppHarness.Get<Label>(gallery, "LabelCacheStatus").Text;

    [Fact]
    public void GalleryShowsTheSavedPicksAsThumbnailsAndOpensADoubleClickedOne()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg", 400, 200);
            app.AddImage("b.png", 100, 300);
            app.AddVideo("c.mp4", 3);
            app.Start();
            app.ChooseFolder(app.Media);
            app.Press(Keys.Insert);
            app.Press(Keys.Insert);
            app.Press(Keys.Insert);
            app.Click("BtnSave");
            // Returning to the start makes the first tile the selected one, which is what the tile
            // colour check further down relies on.
            app.Click("BtnBeginning");

            GalleryForm gallery = OpenGallery(app, () => app.Click("BtnGallery"));
            var tiles = AppHarness.Get<FlowLayoutPanel>(gallery, "FlowThumbnails").Controls.OfType<Panel>().ToList();
            // Tiles are expected in the saved list's order, each tagged with the full path built
            // from the media folder and the listed name.
            Assert.Equal(app.FileList.Select(name => Path.Combine(app.Media, name)), tiles.Select(tile => (string)tile.Tag));
            Assert.Equal("Items: 3", AppHarness.Get<Label>(gallery, "LabelItemCount").Text);
            // With two images and a video, the first opening expects H:0 M:3 G:2 F:1; the count of
            // one under F matches the video whose thumbnail fails in the cache test.
            AppHarness.PumpUntil(() => CacheStatus(gallery).StartsWith("Cache H:0 M:3 G:2 F:1"));
            Image thumbnail = tiles.Single(tile => ((string)tile.Tag).EndsWith("a.jpg")).Controls.OfType<PictureBox>().Single().Image;
            // The expected 160x80 keeps the 2:1 shape of the 400x200 source image.
            Assert.Equal(new Size(160, 80), thumbnail.Size);
            Assert.Equal(Color.FromArgb(80, 80, 80), tiles[0].BackColor);

            gallery.Close();
            AppHarness.Settle();
            // Closing must clear the main form's reference, so the next open creates a new window
            // rather than reusing a disposed one.
            Assert.Null(app.Get<GalleryForm?>("_galleryForm"));
            gallery = OpenGallery(app, () => app.Press(Keys.Control | Keys.G));
            // The same three files opened again are expected as H:2 M:1 G:0, so the two image
            // thumbnails come from the cache this time.
            AppHarness.PumpUntil(() => CacheStatus(gallery).StartsWith("Cache H:2 M:1 G:0 F:1"));
            AppHarness.Get<Button>(gallery, "BtnRefresh").PerformClick();
            // Refresh must leave the status counts exactly as they were before it.
            AppHarness.PumpUntil(() => CacheStatus(gallery).StartsWith("Cache H:2 M:1 G:0 F:1"));
            // Ctrl+X inside the gallery is expected to open KeyboardCommandsForm modally; the
            // empty callback just lets it close.
            AppHarness.WithModal<KeyboardCommandsForm>(() => AppHarness.Call(gallery, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.X)), _ => { });

            Panel last = AppHarness.Get<FlowLayoutPanel>(gallery, "FlowThumbnails").Controls.OfType<Panel>().Last();
            AppHarness.Call(last, "OnDoubleClick", EventArgs.Empty);
            AppHarness.Settle();
            // After a double click the gallery may be either disposed or only hidden, so both
            // outcomes are accepted.
            Assert.True(gallery.IsDisposed || !gallery.Visible);
            Assert.Equal(Path.GetFileName((string)last.Tag), app.Label("LabelCurrent").Text);
            Assert.Equal($"File: 3/3", app.Label("LabelPosition").Text);
        });
    }

    [Fact]
    public void GalleryKeepsEachFileOnceOfTheWantedTypesAndEscapeCloses()
    {
        AppHarness.Run(app =>
        {
            string lower = app.AddImage("a.jpg");
            string upper = app.AddImage("A.jpg");
            string png = app.AddImage("b.PNG");
            string text = Path.Combine(app.Media, "notes.txt");
            File.WriteAllText(text, "not media");
            // The request mixes a case-only duplicate, an upper-case extension, a text file and a
            // missing path, and names the PNG as the one to select.
            var request = new GalleryFormRequest(app.Media, new[] { lower, upper, png, text, Path.Combine(app.Media, "gone.jpg") }, new[] { ".jpg", ".png" }, png);

            using var gallery = new GalleryForm(request);
            gallery.Show();
            var tiles = AppHarness.Get<FlowLayoutPanel>(gallery, "FlowThumbnails").Controls.OfType<Panel>().ToList();

            // Only the first of a.jpg and A.jpg survives, b.PNG matches ".png" despite case, and
            // the text file and the missing file are left out.
            Assert.Equal(new[] { lower, png }, tiles.Select(tile => (string)tile.Tag));
            Assert.Equal(Color.FromArgb(80, 80, 80), tiles[1].BackColor);
            AppHarness.Call(tiles[0].Controls.OfType<Label>().Single(), "OnClick", EventArgs.Empty);
            Assert.Equal(lower, gallery.SelectedMediaPath);
            // Selecting another tile resets the one selected before from the highlight colour back
            // to the plain tile colour.
            Assert.Equal(Color.FromArgb(55, 55, 55), tiles[1].BackColor);

            AppHarness.Call(gallery, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.False(gallery.Visible);
        });
    }

    [Fact]
    public void ThumbnailCacheMissesChangedFilesKeepsItsLimitAndCleansUpGoneFiles()
    {
        AppHarness.Run(app =>
        {
            string cache = Path.Combine(app.Root, "thumbnails");
            // The second argument is the limit that keeps the cache folder at two files further
            // down.
            var service = new ThumbnailCacheService(cache, 2);
            string a = app.AddImage("a.jpg", 300, 300);
            string b = app.AddImage("b.jpg");
            string c = app.AddImage("c.jpg");
            var size = new Size(100, 100);

            service.GetOrCreateThumbnail(a, size).Dispose();
            service.GetOrCreateThumbnail(a, size).Dispose();
            // The first call misses and generates, and the second finds it, so the hit ratio is 1
            // / (1 + 1) = 0.5.
            Assert.Equal((1L, 1L, 1L), (service.HitCount, service.MissCount, service.GeneratedCount));
            Assert.Equal(0.5, service.HitRatio);

            // A newer write time must count as a different file, so the next lookup misses even
            // though the path is unchanged.
            File.SetLastWriteTimeUtc(a, DateTime.UtcNow.AddMinutes(1));
            using (Image changed = service.GetOrCreateThumbnail(a, size))
            {
                Assert.Equal(new Size(100, 100), changed.Size);
            }

            Assert.Equal(2L, service.MissCount);
            File.Move(a, Path.Combine(app.Root, "moved.jpg"));

            service.GetOrCreateThumbnail(b, size).Dispose();
            service.GetOrCreateThumbnail(c, size).Dispose();
            // Four images have been generated in all, but only two files may stay in the cache
            // folder.
            Assert.Equal(2, Directory.GetFiles(cache).Length);

            File.Delete(c);
            // With c deleted and a moved away, cleanup for the folder is expected to leave a
            // single cached file.
            service.CleanupForSourceFolder(app.Media);
            Assert.Single(Directory.GetFiles(cache));

            string video = app.AddVideo("v.mp4", 1);
            Assert.ThrowsAny<Exception>(() => service.GetOrCreateThumbnail(video, size));
            Assert.Equal(1L, service.FailedCount);
            service.ResetStats();
            // After a reset, with no lookups, the hit ratio is expected to be 0.0.
            Assert.Equal((0L, 0L, 0.0), (service.FailedCount, service.HitCount, service.HitRatio));
        });
    }
}
