/*
 * Plays real media through LibVLC and the GIF timing code, and checks controls, labels and player
 * state. Video tests share a helper that adds a clip, picks it and waits until the player is
 * running with a known length. Player changes arrive asynchronously, so most checks poll with
 * PumpUntil rather than asserting at once. The GIF tests read private fields and call the
 * loop-length method by reflection, comparing its results with expected millisecond totals.
 */
using LibVLCSharp.Shared;
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>Video playback and the GIF progress display.</summary>
public class MediaTests
{
    /// <summary>
    /// Waiting for a positive Length as well as IsPlaying means that seek and time checks see a
    /// clip whose duration is already known.
    /// </summary>
    private static MediaPlayer PlayVideo(AppHarness app, int seconds)
    {
        app.AddVideo("clip.mp4", seconds);
        app.Start();
        app.PickInFolder(app.Media);
        var player = app.Get<MediaPlayer>("_mediaPlayer");
        AppHarness.PumpUntil(() => player.IsPlaying && player.Length > 0);
        return player;
    }

    [Fact]
    public void VideoControlsPlayPauseStopSeekAndSetTheVolume()
    {
        AppHarness.Run(app =>
        {
            MediaPlayer player = PlayVideo(app, 60);
            // A 60 second clip is expected to show its length as 01:00 after the slash.
            AppHarness.PumpUntil(() => app.Label("LabelVideoTime").Text.EndsWith("/ 01:00"));

            app.Click("BtnPlayPause");
            AppHarness.PumpUntil(() => !player.IsPlaying);
            Assert.Equal("▶ Play", app.Get<Button>("BtnPlayPause").Text);
            app.Click("BtnPlayPause");
            AppHarness.PumpUntil(() => player.IsPlaying);
            Assert.Equal("⏸ Pause", app.Get<Button>("BtnPlayPause").Text);

            // Setting the seek bar to 500 is expected to move playback to at least 25 s of the 60
            // s clip.
            app.Get<TrackBar>("TrackBarSeek").Value = 500;
            AppHarness.PumpUntil(() => player.Time >= 25000);
            app.Press(Keys.Control | Keys.Left);
            AppHarness.PumpUntil(() => player.Time < 25000);

            // Each volume key moves by five, so Down takes 100 to 95 and the later Up returns to
            // 100.
            app.Press(Keys.Down);
            Assert.Equal(95, player.Volume);
            Assert.Equal("95%", app.Label("LabelVolume").Text);
            app.Click("BtnMute");
            Assert.True(player.Mute);
            Assert.Equal("🔇", app.Get<Button>("BtnMute").Text);
            app.Press(Keys.Up);
            // Raising the volume is expected to clear the mute set just before.
            Assert.False(player.Mute);
            Assert.Equal(100, player.Volume);

            // A single click on the video pauses once the double-click time has passed.
            var overlay = app.Get<Panel>("VideoOverlay");
            AppHarness.Call(overlay, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            AppHarness.PumpUntil(() => !player.IsPlaying);
            Assert.Equal("▶ Play", app.Get<Button>("BtnPlayPause").Text);

            app.Click("BtnStop");
            AppHarness.PumpUntil(() => player.State == VLCState.Stopped);
        });
    }

    [Fact]
    public void SeekKeysClampAtTheStartAndWheelCountsWholeNotches()
    {
        AppHarness.Run(app =>
        {
            MediaPlayer player = PlayVideo(app, 60);
            // From near the start, one Shift+Right is expected to move past 25 s.
            app.Press(Keys.Shift | Keys.Right);
            AppHarness.PumpUntil(() => player.Time >= 25000);
            app.Press(Keys.Shift | Keys.Left);
            app.Press(Keys.Shift | Keys.Left);
            // Two Shift+Left presses from there must stop below 5 s and not fail before the start;
            // playback stays on the single file, as the position label shows.
            AppHarness.PumpUntil(() => player.Time < 5000);
            Assert.Equal("File: 1/1", app.Label("LabelPosition").Text);

            var overlay = app.Get<Panel>("VideoOverlay");
            var volume = app.Get<TrackBar>("TrackBarVolume");
            // A delta of -240 is two notches of 120, so volume drops by two steps from 100 to 90.
            AppHarness.Call(overlay, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -240));
            Assert.Equal(90, volume.Value);
            // A delta of -60 is less than one whole notch and must leave the volume at 90.
            AppHarness.Call(overlay, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -60));
            Assert.Equal(90, volume.Value);
            app.Press(Keys.Up);
            app.Press(Keys.Up);
            app.Press(Keys.Up);
            // The third Up would go past 100, so the volume stays clamped at 100.
            Assert.Equal(100, volume.Value);

            // Right-click offers the subtitle menu, the shell menu being unavailable.
            AppHarness.Call(overlay, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
            Assert.True(player.IsPlaying);
        });
    }

    [Fact]
    public void GifShowsItsLoopLengthOnTheProgressBar()
    {
        AppHarness.Run(app =>
        {
            app.AddGif("loop.gif", 20, 20);
            app.Start();
            app.PickInFolder(app.Media);

            // A GIF long enough is shown in progress mode: the control panel and the GIF progress
            // bar appear in place of the seek bar.
            Assert.True(app.Get<bool>("_isGifProgressMode"));
            Assert.True(app.Get<TableLayoutPanel>("VideoControlPanel").Visible);
            Assert.True(app.Get<ProgressBar>("ProgressBarGif").Visible);
            Assert.False(app.Get<TrackBar>("TrackBarSeek").Visible);
            // The loop length appears after the slash in seconds with three decimals.
            AppHarness.PumpUntil(() => app.Label("LabelVideoTime").Text.EndsWith(" / 0.400"));
            AppHarness.PumpUntil(() => app.Get<ProgressBar>("ProgressBarGif").Value > 0);
        });
    }

    [Fact]
    public void GifLoopLengthCountsShortDelaysAsTenWithAFloorAndHidesVeryShortLoops()
    {
        AppHarness.Run(app =>
        {
            app.Start();
            // libgdiplus reports the first frame's delay, which the program reuses for the others.
            var cases = new (int[] Delays, long Expected)[]
            {
                (new[] { 0, 0 }, 200),
                (new[] { 1, 1, 1 }, 300),
                (new[] { 2, 2 }, 100),
                (new[] { 7, 7 }, 140),
            };
            foreach (var (delays, expected) in cases)
            {
                string gif = app.AddGif($"g{expected}.gif", delays);
                // The second element receives the out value that the reflective call writes back.
                var args = new object?[] { gif, 0L };
                Assert.True((bool)app.Call("TryGetGifSingleLoopDurationMs", args)!);
                Assert.Equal(expected, (long)args[1]!);
            }

            app.PickInFolder(app.Media);
            string shown = app.FileList[0];
            // Which GIF gets picked is random, so the expectation follows the shown name: the 100
            // and 140 ms loops are too short for progress mode.
            bool shortLoop = shown == "g100.gif" || shown == "g140.gif";
            Assert.Equal(!shortLoop, app.Get<bool>("_isGifProgressMode"));
            Assert.Equal(!shortLoop, app.Get<TableLayoutPanel>("VideoControlPanel").Visible);
        });
    }
}
