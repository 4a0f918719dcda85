/*
 * Window tests that drive the real form through AppHarness: Run hands each test an app handle,
 * AddImage and AddVideo put files in the Media folder before Start opens the window, and Press,
 * Click and ChooseFolder act on it. Private fields and controls are read back by name through Get.
 * Answer queues the reply to the next prompt and returns a list that fills with each prompt text
 * asked. WithModal runs an action that opens a modal form and hands that form to a check.
 */
using Xunit;

namespace RandomFileWatch.Tests;

/// <summary>Window state, the command list, the prompts and the dialog.</summary>
public class WindowTests
{
    /// <summary>
    /// Sample message text for the dialog tests; its blank line checks that lblMessages shows
    /// several lines as one text.
    /// </summary>
    private const string Prompt = "You have unsaved changes in 'media'.\n\nDo you want to save before switching folders?";

    /// <summary>
    /// Fullscreen has two ways in (Ctrl+Shift+F, Alt+Enter) and two ways out (Escape, double-click
    /// on the video overlay). Each way must also restore the border, TopMost and the button panel.
    /// </summary>
    [Fact]
    public void FullscreenTogglesHidesTheCursorAndEscapeLeavesIt()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.Start();
            app.PickInFolder(app.Media);
            var buttons = app.Get<TableLayoutPanel>("ButtonsPanel");

            app.Press(Keys.Control | Keys.Shift | Keys.F);
            Assert.True(app.Get<bool>("_isFullscreen"));
            Assert.Equal(FormBorderStyle.None, app.Form.FormBorderStyle);
            Assert.True(app.Form.TopMost);
            Assert.False(buttons.Visible);
            // The cursor is not hidden by the key press itself, so the test pumps messages until
            // the flag turns false instead of asserting at once.
            AppHarness.PumpUntil(() => !app.Get<bool>("_cursorVisible"));

            app.Press(Keys.Escape);
            Assert.False(app.Get<bool>("_isFullscreen"));
            Assert.True(app.Get<bool>("_cursorVisible"));
            Assert.Equal(FormBorderStyle.Sizable, app.Form.FormBorderStyle);
            Assert.True(buttons.Visible);

            app.Press(Keys.Alt | Keys.Enter);
            Assert.True(app.Get<bool>("_isFullscreen"));
            // OnDoubleClick is protected, so it is invoked by name because no real mouse event can
            // be sent.
            AppHarness.Call(app.Get<Panel>("VideoOverlay"), "OnDoubleClick", EventArgs.Empty);
            Assert.False(app.Get<bool>("_isFullscreen"));

            // Without a window manager, as under Xvfb, X11 keeps the window at its normal size.
            app.Press(Keys.Control | Keys.Shift | Keys.Up);
            app.Press(Keys.Control | Keys.Shift | Keys.Down);
            Assert.Equal(FormWindowState.Normal, app.Form.WindowState);
        });
    }

    /// <summary>
    /// Moves the real mouse pointer, so the test depends on the screen the window is on.
    /// </summary>
    [Fact]
    public void FullscreenVideoShowsItsControlsOnlyWithTheMouseAtTheBottom()
    {
        AppHarness.Run(app =>
        {
            app.AddVideo("clip.mp4", 30);
            app.Start();
            app.PickInFolder(app.Media);
            var player = app.Get<LibVLCSharp.Shared.MediaPlayer>("_mediaPlayer");
            // Fullscreen is entered only once playback has started, so the controls belong to a
            // playing video.
            AppHarness.PumpUntil(() => player.IsPlaying);
            app.Press(Keys.Control | Keys.Shift | Keys.F);
            var container = app.Get<Panel>("MediaContainer");
            var controls = app.Get<TableLayoutPanel>("VideoControlPanel");

            // 10 pixels above the container's bottom edge counts as the bottom zone; (50, 50) near
            // the top is outside it.
            Cursor.Position = container.PointToScreen(new Point(50, container.Height - 10));
            AppHarness.PumpUntil(() => controls.Visible);
            Cursor.Position = container.PointToScreen(new Point(50, 50));
            AppHarness.PumpUntil(() => !controls.Visible);
        });
    }

    [Fact]
    public void ShortcutsButtonAndCtrlXListTheKeyboardCommands()
    {
        AppHarness.Run(app =>
        {
            app.Start();
            // The same checks run twice, once opened by the button and once by Ctrl+X, so both
            // paths must show the same form.
            foreach (Action open in new Action[] { () => app.Click("BtnShortcuts"), () => app.Press(Keys.Control | Keys.X) })
            {
                AppHarness.WithModal<KeyboardCommandsForm>(open, form =>
                {
                    ListView list = AppHarness.Get<ListView>(form, "ListViewCommands");
                    // The first row holds three columns: the keys, the description and the scope
                    // text "All".
                    Assert.Equal(26, list.Items.Count);
                    Assert.Equal(new[] { "Ctrl+Shift+F or Alt+Enter", "Toggle Fullscreen mode", "All" },
                        list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text));
                });
            }
        });
    }

    /// <summary>
    /// Insert leaves the list of a.jpg unsaved, so switching folders must ask first. The prompt
    /// names the full Media path.
    /// </summary>
    [Fact]
    public void SwitchingFolderAsksToSaveAndCancelKeepsTheFolder()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            string other = Directory.CreateDirectory(Path.Combine(app.Root, "other")).FullName;
            app.Start();
            app.ChooseFolder(app.Media);
            app.Press(Keys.Insert);

            // Cancel must leave everything as it was: folder, text box, list and the visible web
            // view.
            List<string> asked = app.Answer(DialogResult.Cancel);
            app.ChooseFolder(other);
            Assert.Equal(new[] { "You have unsaved changes in '" + app.Media + "'.\n\nDo you want to save before switching folders?" }, asked);
            Assert.Equal(app.Media, app.Get<string>("_currentFolder"));
            Assert.Equal(app.Media, app.Get<TextBox>("TextBoxFolder").Text);
            Assert.Equal(new[] { "a.jpg" }, app.FileList);
            Assert.True(app.Get<Control>("WebViewRandom").Visible);

            app.Answer(DialogResult.Yes);
            app.ChooseFolder(other);
            Assert.Equal(other, app.Get<string>("_currentFolder"));
            // Coming back to Media shows a.jpg again after the earlier Yes.
            app.Answer(DialogResult.No);
            app.ChooseFolder(app.Media);
            Assert.Equal(new[] { "a.jpg" }, app.FileList);
        });
    }

    /// <summary>
    /// The close prompt changes with state. With nothing unsaved, Escape asks to close, and No
    /// keeps the window. After Insert, it asks to save instead.
    /// </summary>
    [Fact]
    public void EscapeAndClosingAskBeforeTheWindowGoes()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("a.jpg");
            app.AddImage("b.jpg");
            app.Start();
            List<string> asked = app.Answer(DialogResult.No);
            app.Press(Keys.Escape);
            Assert.Equal(new[] { "Are you sure you want to close the application?" }, asked);
            Assert.True(app.Form.Visible);

            app.ChooseFolder(app.Media);
            app.Press(Keys.Insert);
            asked = app.Answer(DialogResult.Cancel);
            app.Press(Keys.Escape);
            Assert.Equal(new[] { "There are images you did not save, would you like to save before closing?" }, asked);
            Assert.True(app.Form.Visible);

            // Closing asks once more; Cancel keeps the window, Yes saves the list before it goes.
            asked = app.Answer(DialogResult.Cancel);
            app.Form.Close();
            // Settle lets the close and its prompt run before IsDisposed is checked.
            AppHarness.Settle();
            Assert.Single(asked);
            Assert.False(app.Form.IsDisposed);

            asked = app.Answer(DialogResult.Yes);
            app.Form.Close();
            AppHarness.Settle();
            Assert.Single(asked);
            Assert.True(app.Form.IsDisposed);
            // A separate context reads back what the app stored for Media, which must match the
            // list shown at closing.
            using var factory = new AppDbContextFactory();
            using AppDbContext context = factory.CreateDbContext();
            Assert.Equal(app.FileList, new FileIndexManager(context).GetRandomFilesAsync(app.Media).GetAwaiter().GetResult());
        });
    }

    [Fact]
    public void MessageDialogShowsTheButtonsOfEachChoiceAndEscapePicksTheCancelOne()
    {
        AppHarness.Run(_ =>
        {
            // RightToLeft lists the visible buttons ordered from the right-most on screen. Escape
            // is the result that Escape must set. OK alone leaves None, and AbortRetryIgnore gives
            // Ignore rather than Abort.
            var cases = new (MessageBoxButtons Buttons, MessageBoxIcon Icon, string[] RightToLeft, DialogResult Escape)[]
            {
                (MessageBoxButtons.OK, MessageBoxIcon.None, new[] { "OK" }, DialogResult.None),
                (MessageBoxButtons.OKCancel, MessageBoxIcon.Information, new[] { "Cancel", "OK" }, DialogResult.Cancel),
                (MessageBoxButtons.YesNo, MessageBoxIcon.Warning, new[] { "No", "Yes" }, DialogResult.No),
                (MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, new[] { "Cancel", "No", "Yes" }, DialogResult.Cancel),
                (MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, new[] { "Cancel", "Retry" }, DialogResult.Cancel),
                (MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, new[] { "Ignore", "Retry", "Abort" }, DialogResult.Ignore),
            };
            foreach (var (buttons, icon, rightToLeft, escape) in cases)
            {
                AppHarness.WithModal<BetterMessageBoxDialog>(() => BetterMessageBox.Show(Prompt, "Caption", buttons, icon), dialog =>
                {
                    Assert.Equal("Caption", dialog.Text);
                    Assert.Equal(Prompt, AppHarness.Get<Label>(dialog, "lblMessages").Text);
                    // An icon image must be present for every icon except None.
                    Assert.Equal(icon != MessageBoxIcon.None, AppHarness.Get<PictureBox>(dialog, "picIcon").Image != null);
                    Assert.Equal(rightToLeft, VisibleButtons(dialog).Select(button => button.Text));
                    // ProcessDialogKey is protected, so the key is fed to it by name.
                    AppHarness.Call(dialog, "ProcessDialogKey", Keys.Escape);
                    Assert.Equal(escape, dialog.DialogResult);
                });
            }
        });
    }

    [Fact]
    public void MessageDialogArrowsMoveBetweenButtonsAndEnterChooses()
    {
        AppHarness.Run(_ =>
        {
            DialogResult result = DialogResult.None;
            AppHarness.WithModal<BetterMessageBoxDialog>(() => result = BetterMessageBox.Show(Prompt, "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question), dialog =>
            {
                // Left moves towards the left-most button and wraps to the right-most; Right the
                // other way.
                AppHarness.PumpUntil(() => dialog.AcceptButton != null);
                string[] rightToLeft = { "Cancel", "No", "Yes" };
                Assert.Equal("Yes", ((Button)dialog.AcceptButton!).Text);
                // place indexes rightToLeft; 2 is Yes, the left-most and default.
                int place = 2;
                foreach (var (key, step) in new[] { (Keys.Left, 1), (Keys.Left, 1), (Keys.Left, 1), (Keys.Right, -1) })
                {
                    AppHarness.Call(dialog, "ProcessDialogKey", key);
                    // Adding 3 keeps the sum non-negative before the modulo. Trace: 2 → Left
                    // (2+1+3)%3=0 Cancel, wrapping → 1 No → 2 Yes → Right (2-1+3)%3=1 No.
                    place = (place + step + 3) % 3;
                    Assert.Equal(rightToLeft[place], ((Button)dialog.AcceptButton!).Text);
                }

                // Presses Right until No is highlighted, so Enter below chooses No.
                while (((Button)dialog.AcceptButton!).Text != "No")
                {
                    AppHarness.Call(dialog, "ProcessDialogKey", Keys.Right);
                }

                AppHarness.Call(dialog, "ProcessDialogKey", Keys.Enter);
            });
            Assert.Equal(DialogResult.No, result);

            // A second default button starts the highlight there; one past the buttons shown
            // starts it at the left-most.
            foreach (var (buttons, defaultButton, highlighted) in new[] { (MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button2, "No"), (MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button3, "Yes") })
            {
                AppHarness.WithModal<BetterMessageBoxDialog>(
                    () =>
                    {
                        // The dialog is built directly because the default button is passed to its
                        // constructor here.
                        using var dialog = new BetterMessageBoxDialog("Save", string.Empty, string.Empty, new List<string> { Prompt }, MessageBoxIcon.Question, buttons, defaultButton);
                        dialog.ShowDialog();
                    },
                    dialog =>
                    {
                        AppHarness.PumpUntil(() => dialog.AcceptButton != null);
                        Assert.Equal(highlighted, ((Button)dialog.AcceptButton!).Text);
                    });
            }
        });
    }

    /// <summary>
    /// Returns only the visible buttons of flwpnlButtons, sorted by screen X with the largest
    /// first, so the list reads right to left like the expected arrays.
    /// </summary>
    private static List<Button> VisibleButtons(Form dialog)
    {
        return AppHarness.Get<FlowLayoutPanel>(dialog, "flwpnlButtons").Controls.OfType<Button>()
            .Where(button => button.Visible)
            .OrderByDescending(button => button.PointToScreen(Point.Empty).X)
            .ToList();
    }
}
