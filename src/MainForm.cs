/*
 * Shows one folder at a time as a random viewer. It lists the folder's top-level files, draws
 * random supported files into an ordered queue (_fileList, indexed by _filePlace), and shows the
 * current entry either in a LibVLC player for video extensions or in a WebView2 page for
 * everything else, with a timed progress bar for animated GIFs. A folder can come from the drive
 * tree, the saved-folder menu or the text box, and each of these paths goes through
 * LoadFilesAsync, which asks whether to save the previous folder's queue before switching. Queues
 * are saved to and restored from a database through FileIndexManager, and ShouldSaveAsync compares
 * the in-memory queue with the stored one to decide whether to ask before switching folders or
 * closing. Keyboard shortcuts, buttons, overlay clicks and messages posted from the web page all
 * move _filePlace and then call OpenImage, which picks the renderer and refreshes the labels.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using Microsoft.Web.WebView2.Core;
using LibVLCSharp.Shared;
using DarkModeForms;

namespace RandomFileWatch;

public partial class MainForm : ColorForm
{
    /// <summary>
    /// Listing of the loaded folder's top-level files. It is null until a folder has been read and
    /// becomes empty when reading fails. Random picks draw from it, while the queue holds names
    /// only.
    /// </summary>
    private FileInfo[]? _files;
    /// <summary>
    /// Folder whose files are in _files, or empty when none is loaded. LoadFilesAsync compares it
    /// with the text box to tell whether a folder change is being requested.
    /// </summary>
    private string _currentFolder = string.Empty;
    /// <summary>
    /// Queue of file names (not paths) in the order they were picked or restored. This is what gets
    /// saved per folder and what navigation walks. Names stay unique because GetRandomFile rejects
    /// names already present.
    /// </summary>
    private List<string> _fileList = new List<string>();
    /// <summary>
    /// Index of the shown entry in _fileList. Navigation wraps it in both directions, and OpenImage
    /// reads _fileList[_filePlace] without a range check, so while the queue is non-empty every
    /// change must keep it within 0..Count-1.
    /// </summary>
    private int _filePlace;
    private readonly Random _random = new Random();
    private readonly AppDbContextFactory _dbContextFactory;

    // LibVLC components
    private LibVLC? _libVLC;
    /// <summary>
    /// One player is reused for every video. It is bound to VideoViewVLC in the constructor and
    /// stopped whenever an image, a new folder or a close takes over.
    /// </summary>
    private MediaPlayer? _mediaPlayer;
    /// <summary>
    /// Created lazily by EnsureMediaProgressTimer and shared by video and GIF modes; its tick
    /// branches on _isGifProgressMode.
    /// </summary>
    private System.Windows.Forms.Timer? _videoUpdateTimer;
    /// <summary>
    /// Holds back a single click on the overlay for the system double-click time, so that a double
    /// click can cancel it before playback toggles.
    /// </summary>
    private System.Windows.Forms.Timer? _videoClickTimer;
    /// <summary>
    /// Set by a single left click and cleared either by the timer tick or by a double click; the
    /// tick toggles playback only when the flag is still set.
    /// </summary>
    private bool _pendingVideoClick;

    // Auto-hide components
    private System.Windows.Forms.Timer? _cursorHideTimer;
    /// <summary>
    /// Runs only while the form is full screen. Each tick shows the control panel when the mouse is
    /// in the bottom strip of the media area and hides it elsewhere.
    /// </summary>
    private System.Windows.Forms.Timer? _controlsHideTimer;
    /// <summary>
    /// Records whether this form has hidden the cursor, so that Cursor.Hide and Cursor.Show stay
    /// paired and the display counter they change does not drift.
    /// </summary>
    private bool _cursorVisible = true;
    /// <summary>
    /// Mouse position at the previous cursor-timer tick; an unchanged position between two ticks is
    /// what hides the cursor.
    /// </summary>
    private Point _lastMousePosition;
    /// <summary>
    /// At most one gallery window is kept. Opening another closes this one, and its FormClosed
    /// handler clears the field.
    /// </summary>
    private GalleryForm? _galleryForm;
    /// <summary>Set once the arrow-key script and message handler are attached to <see cref="WebViewRandom"/>.</summary>
    private bool _webViewAcceleratorKeyHooked;

    /// <summary>
    /// Created the first time the insert menu opens; it re-enables the menu items 250 ms after the
    /// menu opens.
    /// </summary>
    private System.Windows.Forms.Timer? _insertMenuClickEnableTimer;
    /// <summary>
    /// _isFullscreen gates the auto-hide timers and the Escape key. The _previous fields below hold
    /// the window state captured on entering full screen and restored on leaving it.
    /// </summary>
    private bool _isFullscreen;
    private FormWindowState _previousWindowState;
    private FormBorderStyle _previousBorderStyle;
    private Size _previousSize;
    private Point _previousLocation;
    private bool _previousPanel1Collapsed;
    /// <summary>
    /// Lets the next FormClosing pass without a save question. It is set once a close has already
    /// been decided, either by FormClosing itself or by a No in PromptToSaveBeforeCloseAsync, and
    /// FormClosing clears it when it is used.
    /// </summary>
    private bool _skipNextCloseSavePrompt;
    /// <summary>
    /// Subtitle menu from the latest right-click, kept so it can be disposed when the next one is
    /// built.
    /// </summary>
    private ContextMenuStrip? _subtitleMenu;
    /// <summary>
    /// True while the current file is an animated GIF with a loop long enough to display. Both the
    /// seek-bar handler and the shared timer tick check it.
    /// </summary>
    private bool _isGifProgressMode;
    /// <summary>
    /// Length of one GIF loop in milliseconds, summed from the frame delays.
    /// </summary>
    private long _gifSingleLoopDurationMs;
    /// <summary>
    /// Loop time last written to the time label; it is used only to throttle label updates.
    /// </summary>
    private double _gifCurrentTimeMs;
    /// <summary>
    /// Wall-clock start of GIF progress. The elapsed time modulo the loop length gives the position
    /// within the current loop.
    /// </summary>
    private DateTime _gifProgressStartedUtc = DateTime.MinValue;
    /// <summary>
    /// Panel height as laid out by the designer. It is captured in the constructor so it can be
    /// restored after the shorter GIF layout.
    /// </summary>
    private int _videoControlPanelDefaultHeight;
    /// <summary>
    /// Control panel height in GIF mode, where only the progress bar and the time label remain.
    /// </summary>
    private const int GifControlPanelHeight = 20;
    /// <summary>
    /// GIF loops shorter than this get no progress panel at all.
    /// </summary>
    private const long MinGifProgressDurationForDisplayMs = 150;

    /// <summary>
    /// Order matters here. Controls must exist before their sizes are read, MigrateIfNeeded runs
    /// before the context factory is created, and the player is wired to the view before any volume
    /// or UI state is set.
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
        DoubleBuffered = true;
        // Read before any GIF has shrunk the panel, so it holds the designer height (54, unless
        // form scaling changed it).
        _videoControlPanelDefaultHeight = VideoControlPanel.Height;

        // This is required to flip the arrow horizontally
        ButtonHide.BackgroundImage?.RotateFlip(RotateFlipType.RotateNoneFlipX);

        DatabasePathHelper.MigrateIfNeeded();
        _dbContextFactory = new AppDbContextFactory();

        // Initialize LibVLC
        Core.Initialize();
        // Core.Initialize loads LibVLC's native libraries and has to run before this instance is
        // created.
        _libVLC = new LibVLC();
        _mediaPlayer = new MediaPlayer(_libVLC);
        // Binding the player to the view makes VLC render into that control.
        VideoViewVLC.MediaPlayer = _mediaPlayer;

        // Set default volume and add event handler to reset mute state
        _mediaPlayer.Volume = 100;
        _mediaPlayer.Mute = false;
        // The designer set the volume bar to 50 before the player existed, so its change handler
        // did nothing then. This assignment fires TrackBarVolume_ValueChanged with the player
        // present, which applies volume 100 to the player and writes the label.
        TrackBarVolume.Value = 100;
        LabelVolume.Text = "100%";
        BtnMute.Text = "🔊";

        _videoClickTimer = new System.Windows.Forms.Timer();
        // Because the interval is the system double-click time, a second click within it reaches
        // VideoOverlay_DoubleClick before the single-click tick fires.
        _videoClickTimer.Interval = SystemInformation.DoubleClickTime;
        _videoClickTimer.Tick += VideoClickTimer_Tick;

        // Initialize auto-hide timers
        _cursorHideTimer = new System.Windows.Forms.Timer();
        // Since positions are compared between consecutive ticks, the cursor hides after the mouse
        // has been still for somewhere between 500 and 1000 ms.
        _cursorHideTimer.Interval = 500; // Check mouse movement every 500ms
        _cursorHideTimer.Tick += CursorHideTimer_Tick;

        _controlsHideTimer = new System.Windows.Forms.Timer();
        _controlsHideTimer.Interval = 100; // Check control visibility every 100ms when in fullscreen
        _controlsHideTimer.Tick += ControlsHideTimer_Tick;

        // Fills the tree with drive roots only; sub-folders load when a node is expanded.
        PopulateTreeView(string.Empty);
        // The insert menu's opening and closing handlers are wired here rather than in the
        // designer.
        CMSInsertRandom.Opening += CMSInsertRandom_Opening;
        CMSInsertRandom.Closed += CMSInsertRandom_Closed;
        // Fills the saved-folder menu without waiting; its Opening handler refills it before each
        // display anyway.
        _ = LoadContextMenuAsync();
    }

    /// <summary>
    /// Handles the form's shortcuts, which arrive here before the focused control because
    /// KeyPreview is on. Most checks return after their action, but the Insert and tree-toggle
    /// checks do not, so later checks still run for the same key. Everything inside the _files
    /// block applies only once a queue exists.
    /// </summary>
    private async void MainForm_KeyDown(object? sender, KeyEventArgs e)
    {
        // Ctrl+Shift+F or Alt+Enter toggles full screen.
        if ((e.Control && e.Shift && e.KeyCode == Keys.F) || (e.Alt && e.KeyCode == Keys.Enter))
        {
            ToggleFullscreen();
            e.Handled = true;
            return;
        }

        // Escape leaves full screen first. Outside full screen, PromptToCloseApplicationAsync asks
        // whether to close and, when needed, whether to save.
        if (e.KeyCode == Keys.Escape)
        {
            if (_isFullscreen)
            {
                ToggleFullscreen();
            }
            else if (await PromptToCloseApplicationAsync())
            {
                // Close still raises FormClosing. After a No to saving, the flag set by the prompt
                // makes FormClosing skip its own question; after a Yes, the queue matches the
                // database, so FormClosing finds nothing to save.
                Close();
            }
            e.Handled = true;
            return;
        }

        if (e.Control && !e.Shift && e.KeyCode == Keys.X)
        {
            e.Handled = true;
            using var shortcutsForm = new KeyboardCommandsForm();
            shortcutsForm.ShowDialog(this);
            return;
        }

        // Ctrl+Home refreshes the saved-folder menu and opens it under the Random button, using
        // the same placement rules as a right-click on that button.
        if (e.Control && !e.Shift && e.KeyCode == Keys.Home)
        {
            e.Handled = true;
            await LoadContextMenuAsync();
            Point loc = RandomButton.PointToScreen(new Point(0, RandomButton.Height));
            Rectangle workingArea = Screen.FromControl(RandomButton).WorkingArea;
            int menuWidth = 250; // Fixed width for the context menu
            // The menu size is estimated rather than measured: 25 px per item, capped at 600. So
            // 10 items give 250 and 40 items give 600.
            int menuHeight = Math.Min(CMSPaths.Items.Count * 25, 600); // Approximate height based on items
            // If the menu would run past the screen's right edge, its right edge is lined up with
            // the button's right edge instead. For example, a button ending at X=1900 with a 250
            // px menu puts the menu at X=1650.
            if (loc.X + menuWidth > workingArea.Right)
            {
                loc.X = RandomButton.PointToScreen(new Point(RandomButton.Width, RandomButton.Height)).X - menuWidth;
            }
            // If the menu would run past the bottom of the screen, it opens above the button's top
            // edge instead.
            if (loc.Y + menuHeight > workingArea.Bottom)
            {
                loc.Y = RandomButton.PointToScreen(new Point(0, 0)).Y - menuHeight;
            }
            // These last clamps keep the menu's top-left corner 5 px inside the working area after
            // the flips above.
            if (loc.X < workingArea.Left)
            {
                loc.X = workingArea.Left + 5;
            }
            if (loc.Y < workingArea.Top)
            {
                loc.Y = workingArea.Top + 5;
            }
            CMSPaths.Show(loc);
            return;
        }

        if (e.Control && !e.Shift && e.KeyCode == Keys.G)
        {
            e.Handled = true;
            await OpenGalleryForCurrentFolderAsync();
            return;
        }

        // Shift+Insert, Ctrl+Insert and Ctrl+Shift+Insert queue a random gif, jpg or webp file.
        // Their modifier tests exclude each other, so one press matches one branch.
        // SuppressKeyPress stops the folder box from also acting on Shift+Insert or Ctrl+Insert,
        // which are its paste and copy keys.
        if (!e.Control && e.Shift && e.KeyCode == Keys.Insert)
        {
            if (ActiveControl == TextBoxFolder)
            {
                e.SuppressKeyPress = true;
            }
            GetRandomFile("gif");
        }

        if (e.Control && !e.Shift && e.KeyCode == Keys.Insert)
        {
            if (ActiveControl == TextBoxFolder)
            {
                e.SuppressKeyPress = true;
            }
            GetRandomFile("jpg");
        }

        if (e.Control && e.Shift && e.KeyCode == Keys.Insert)
        {
            if (ActiveControl == TextBoxFolder)
            {
                e.SuppressKeyPress = true;
            }
            GetRandomFile("webp");
        }

        // Comparing KeyData means no modifier may be held. Slash (Oem2) or Insert queues a random
        // file of any supported type.
        if (!e.Control && !e.Shift && (e.KeyData == Keys.Oem2 || e.KeyData == Keys.Insert))
        {
            if (ActiveControl == TextBoxFolder)
            {
                e.SuppressKeyPress = true;
            }
            GetRandomFile();
        }

        // Ctrl+Shift+Left toggles the folder tree through the hide button's own handler and
        // focuses the tree when it becomes visible. The key is not marked handled, but none of the
        // checks below matches Ctrl+Shift+Left.
        if (e.Control && e.Shift && e.KeyCode == Keys.Left)
        {
            if (ActiveControl == TextBoxFolder || ActiveControl == SplitterMain)
            {
                e.SuppressKeyPress = true;
            }
            ButtonHide.PerformClick();
            if (!SplitterMain.Panel1Collapsed)
            {
                FolderTreeView.Focus();
            }
        }

        // Queue shortcuts need a loaded folder and at least one entry. Video-only keys are checked
        // first, so while a video shows, the arrows seek and change volume instead of moving
        // through the queue.
        if (_files != null && _fileList.Count > 0)
        {
            // Video keyboard shortcuts
            if (VideoViewVLC.Visible && _mediaPlayer != null)
            {
                // Ctrl+Left/Right: ±15 seconds
                if (e.Control && !e.Shift && e.KeyCode == Keys.Left)
                {
                    e.SuppressKeyPress = true;
                    // Seeks back 15 s, clamped at the start: a position of 9,000 ms becomes 0.
                    var currentTime = _mediaPlayer.Time;
                    var newTime = Math.Max(0, currentTime - 15000);
                    _mediaPlayer.Time = newTime;
                    return;
                }
                if (e.Control && !e.Shift && e.KeyCode == Keys.Right)
                {
                    e.SuppressKeyPress = true;
                    var currentTime = _mediaPlayer.Time;
                    var maxLength = _mediaPlayer.Length;
                    // Seeks forward 15 s, clamped to the length when the player reports one. A
                    // length of 0 or less, meaning it is not known yet, leaves the target
                    // unclamped.
                    var newTime = maxLength > 0 ? Math.Min(maxLength, currentTime + 15000) : currentTime + 15000;
                    _mediaPlayer.Time = newTime;
                    return;
                }

                // Shift+Left/Right: ±30 seconds
                if (e.Shift && !e.Control && e.KeyCode == Keys.Left)
                {
                    e.SuppressKeyPress = true;
                    // Same seeking as above, with 30 s steps.
                    var currentTime = _mediaPlayer.Time;
                    var newTime = Math.Max(0, currentTime - 30000);
                    _mediaPlayer.Time = newTime;
                    return;
                }
                if (e.Shift && !e.Control && e.KeyCode == Keys.Right)
                {
                    e.SuppressKeyPress = true;
                    var currentTime = _mediaPlayer.Time;
                    var maxLength = _mediaPlayer.Length;
                    var newTime = maxLength > 0 ? Math.Min(maxLength, currentTime + 30000) : currentTime + 30000;
                    _mediaPlayer.Time = newTime;
                    return;
                }

                // Up/Down arrows: volume control
                if (!e.Control && !e.Shift && e.KeyCode == Keys.Up)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    // Changing the bar's value rather than the player's volume fires
                    // TrackBarVolume_ValueChanged, which applies the volume, updates the label and
                    // unmutes. For example, 98 plus 5 is clamped to the bar maximum of 100.
                    var currentVolume = TrackBarVolume.Value;
                    var newVolume = Math.Clamp(currentVolume + 5, TrackBarVolume.Minimum, TrackBarVolume.Maximum);
                    TrackBarVolume.Value = newVolume;
                    return;
                }
                if (!e.Control && !e.Shift && e.KeyCode == Keys.Down)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    var currentVolume = TrackBarVolume.Value;
                    var newVolume = Math.Clamp(currentVolume - 5, TrackBarVolume.Minimum, TrackBarVolume.Maximum);
                    TrackBarVolume.Value = newVolume;
                    return;
                }
            }

            // PageUp moves back one entry. Plain Left does the same only when no video is shown;
            // with a video it seeks instead.
            if (e.KeyData == Keys.PageUp || e.KeyData == Keys.Left)
            {
                e.SuppressKeyPress = true;
                // For videos, Left arrow skips 5 seconds back
                if (e.KeyData == Keys.Left && VideoViewVLC.Visible && _mediaPlayer != null)
                {
                    var currentTime = _mediaPlayer.Time;
                    var newTime = Math.Max(0, currentTime - 5000); // 5 seconds in milliseconds
                    _mediaPlayer.Time = newTime;
                    return;
                }
                // Normal file navigation for images or PageUp
                _filePlace--;
                // Moving back wraps around: with 5 entries, stepping back from 0 gives -1, which
                // becomes 4.
                if (_filePlace < 0)
                {
                    _filePlace = _fileList.Count - 1;
                }
                OpenImage();
                return;
            }

            if (e.KeyData == Keys.PageDown || e.KeyData == Keys.Right)
            {
                e.SuppressKeyPress = true;
                // For videos, Right arrow skips 5 seconds forward
                if (e.KeyData == Keys.Right && VideoViewVLC.Visible && _mediaPlayer != null)
                {
                    var currentTime = _mediaPlayer.Time;
                    var maxLength = _mediaPlayer.Length;
                    var newTime = maxLength > 0 ? Math.Min(maxLength, currentTime + 5000) : currentTime + 5000;
                    _mediaPlayer.Time = newTime;
                    return;
                }
                // Normal file navigation for images or PageDown
                _filePlace++;
                // Moving forward from the last entry wraps to the first: with 5 entries, index 5
                // becomes 0.
                if (_filePlace > _fileList.Count - 1)
                {
                    _filePlace = 0;
                }
                OpenImage();
                return;
            }

            // Ctrl+Shift+Delete drops the current entry from the queue only. Plain Delete, below,
            // moves the file into the Archive subfolder.
            if (e.Control && e.Shift && e.KeyCode == Keys.Delete)
            {
                if (ActiveControl == TextBoxFolder)
                {
                    e.SuppressKeyPress = true;
                }
                RemoveCurrentFile();
            }

            if (!e.Control && !e.Shift)
            {
                if (e.KeyData == Keys.Delete)
                {
                    ArchiveImage();
                }
            }

            // Ctrl+Shift+S saves the queue for this folder. Ctrl+Shift+C asks first, then clears
            // the saved queue and starts over with one random file.
            if (e.Control && e.Shift && e.KeyCode == Keys.S)
            {
                await StoreFileListInDatabaseAsync();
            }

            if (e.Control && e.Shift && e.KeyCode == Keys.C)
            {
                await ClearFileListFromDatabaseAsync();
            }

            if ((e.Control && e.Shift && e.KeyCode == Keys.R) || (e.Control && e.KeyCode == Keys.OemPipe))
            {
                // Next(1, Count + 1) returns 1..Count, so subtracting 1 gives a valid index; with
                // 5 entries it is 0..4.
                _filePlace = _random.Next(1, _fileList.Count + 1) - 1;
                OpenImage();
            }
        }
        // Ctrl+Shift+Up and Ctrl+Shift+Down switch between the maximized and normal window states,
        // whether or not a queue exists.
        if (e.Control && e.Shift && e.KeyCode == Keys.Up)
        {
            e.Handled = true;
            WindowState = FormWindowState.Maximized;
        }
        if (e.Control && e.Shift && e.KeyCode == Keys.Down)
        {
            e.Handled = true;
            WindowState = FormWindowState.Normal;
        }
    }

    /// <summary>
    /// Stops playback, then either lets the close through when the skip flag was set by an earlier
    /// decision, or cancels it, asks about saving, and closes again through BeginInvoke with the
    /// flag set. Choosing Cancel in the dialog keeps the form open with the flag still clear, so
    /// the next close asks again.
    /// </summary>
    private async void MainForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // Stop video playback when form closes
        try
        {
            if (_mediaPlayer != null)
            {
                _mediaPlayer.Stop();
            }
        }
        catch { }

        // Stop the timer
        try
        {
            if (_videoUpdateTimer != null)
            {
                _videoUpdateTimer.Stop();
            }
        }
        catch { }

        if (_skipNextCloseSavePrompt)
        {
            _skipNextCloseSavePrompt = false;
            return;
        }

        // The close is cancelled before the first await, which would otherwise let the window go
        // unasked. Once answered, Close() is posted again and passes the flag check above.
        e.Cancel = true;
        // The database is read before the count is checked, and an empty queue never prompts.
        // ShouldSaveAsync is true when the queue's order or contents differ from what is stored.
        if (await ShouldSaveAsync() && _fileList.Count > 0)
        {
            DialogResult results = BetterMessageBox.Show("There are images you did not save, would you like to save before closing?", "Save Images", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (results == DialogResult.Cancel)
            {
                // Playback was stopped above, so the current entry is shown again.
                OpenImage();
                return;
            }
            else if (results == DialogResult.Yes)
            {
                await StoreFileListInDatabaseAsync();
            }
        }
        // Both Yes and No reach this point. The posted Close runs after this handler returns and
        // passes straight through the flag check.
        _skipNextCloseSavePrompt = true;
        BeginInvoke((MethodInvoker)Close);
    }

    /// <summary>
    /// Refills the saved-folder menu from the database each time it opens.
    /// </summary>
    private async void CMSPaths_Opening(object? sender, CancelEventArgs e)
    {
        await LoadContextMenuAsync();
    }

    /// <summary>
    /// Rebuilds the extension list from the current folder and queue, then keeps the items disabled
    /// for the first 250 ms after opening; a click in that time does nothing.
    /// </summary>
    private void CMSInsertRandom_Opening(object? sender, CancelEventArgs e)
    {
        PopulateInsertTypeMenu();
        SetInsertTypeMenuItemsEnabled(false);

        if (_insertMenuClickEnableTimer == null)
        {
            _insertMenuClickEnableTimer = new System.Windows.Forms.Timer();
            _insertMenuClickEnableTimer.Interval = 250;
            _insertMenuClickEnableTimer.Tick += InsertMenuClickEnableTimer_Tick;
        }

        // Calling Stop before Start restarts the 250 ms count if the menu reopens while the timer
        // is still running.
        _insertMenuClickEnableTimer.Stop();
        _insertMenuClickEnableTimer.Start();
    }

    /// <summary>
    /// Stops any pending timer and re-enables the items, so a menu closed within 250 ms is not left
    /// holding disabled items.
    /// </summary>
    private void CMSInsertRandom_Closed(object? sender, ToolStripDropDownClosedEventArgs e)
    {
        if (_insertMenuClickEnableTimer != null)
        {
            _insertMenuClickEnableTimer.Stop();
        }
        SetInsertTypeMenuItemsEnabled(true);
    }

    /// <summary>
    /// Runs once per opening: it stops itself and enables the items.
    /// </summary>
    private void InsertMenuClickEnableTimer_Tick(object? sender, EventArgs e)
    {
        if (_insertMenuClickEnableTimer != null)
        {
            _insertMenuClickEnableTimer.Stop();
        }
        SetInsertTypeMenuItemsEnabled(true);
    }

    private void SetInsertTypeMenuItemsEnabled(bool enabled)
    {
        foreach (ToolStripItem item in CMSInsertRandom.Items)
        {
            item.Enabled = enabled;
        }
    }

    /// <summary>
    /// A right-click on the Random button reloads the saved-folder menu and opens it below the
    /// button. The menu is flipped left or up when its estimated 250 px width or its height would
    /// leave the working area.
    /// </summary>
    private async void RandomButton_MouseDown(object? sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            // Load options and trigger context menu
            await LoadContextMenuAsync();
            Point loc = RandomButton.PointToScreen(new Point(0, RandomButton.Height));
            Rectangle workingArea = Screen.FromControl(RandomButton).WorkingArea;
            int menuWidth = 250;
            int menuHeight = Math.Min(CMSPaths.Items.Count * 25, 600);
            if (loc.X + menuWidth > workingArea.Right)
            {
                loc.X = RandomButton.PointToScreen(new Point(RandomButton.Width, RandomButton.Height)).X - menuWidth;
            }
            if (loc.Y + menuHeight > workingArea.Bottom)
            {
                loc.Y = RandomButton.PointToScreen(new Point(0, 0)).Y - menuHeight;
            }
            if (loc.X < workingArea.Left)
            {
                loc.X = workingArea.Left + 5;
            }
            if (loc.Y < workingArea.Top)
            {
                loc.Y = workingArea.Top + 5;
            }
            CMSPaths.Show(loc);
        }
    }

    /// <summary>
    /// The item text is a saved folder path. The save prompt may refuse the folder or its listing
    /// may fail; otherwise the saved queue is restored at the random position chosen by
    /// LoadFileListFromDatabaseAsync. A folder with no saved queue starts a new one with a random
    /// pick.
    /// </summary>
    private async void CMSPaths_ItemClicked(object? sender, ToolStripItemClickedEventArgs e)
    {
        TextBoxFolder.Text = e.ClickedItem!.Text!;
        if (await LoadFilesAsync() == false)
        {
            return;
        }
        await LoadFileListFromDatabaseAsync();

        if (_fileList.Count > 0)
        {
            OpenImage();
        }
        else
        {
            GetRandomFile();
        }
    }

    /// <summary>
    /// Loads the path in the text box, which reads nothing new when it is already current. It then
    /// rebuilds the extension menu and appends one random file to the queue.
    /// </summary>
    private async void RandomButton_Click(object? sender, EventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        try
        {
            if (await LoadFilesAsync() == false)
            {
                return;
            }
            PopulateInsertTypeMenu();
            GetRandomFile();
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Flips the arrow image on every toggle, keeping it in step with the tree's collapsed state,
    /// which the constructor set up with a first flip.
    /// </summary>
    private void ButtonHide_Click(object? sender, EventArgs e)
    {
        ButtonHide.BackgroundImage?.RotateFlip(RotateFlipType.RotateNoneFlipX);
        ButtonHide.Invalidate();
        var wasHidden = SplitterMain.Panel1Collapsed;
        bool panelHadFocus = FolderTreeView.ContainsFocus;
        SplitterMain.Panel1Collapsed = !wasHidden;
        // When the tree is collapsed while it has focus, focus moves to the Random button so that
        // no hidden control keeps the keyboard.
        if (!wasHidden && panelHadFocus)
        {
            ActiveControl = RandomButton;
            RandomButton.Focus();
        }
    }

    private async void BtnSave_Click(object? sender, EventArgs e)
    {
        await StoreFileListInDatabaseAsync();
    }

    private void BtnShortcuts_Click(object? sender, EventArgs e)
    {
        using var shortcutsForm = new KeyboardCommandsForm();
        shortcutsForm.ShowDialog(this);
    }

    private void BtnBeginning_Click(object? sender, EventArgs e)
    {
        if (_fileList.Count > 0)
        {
            _filePlace = 0;
            OpenImage();
        }
    }

    private void BtnPrevious_Click(object? sender, EventArgs e)
    {
        if (_files != null && _fileList.Count > 0)
        {
            _filePlace--;
            if (_filePlace < 0)
            {
                _filePlace = _fileList.Count - 1;
            }
            OpenImage();
        }
    }

    /// <summary>
    /// Jumps to a random queue entry, which may be the current one; it never picks a new file from
    /// the folder.
    /// </summary>
    private void BtnRandomImage_Click(object? sender, EventArgs e)
    {
        if (_files != null && _fileList.Count > 0)
        {
            _filePlace = _random.Next(0, _fileList.Count);
            OpenImage();
        }
    }

    private void BtnNext_Click(object? sender, EventArgs e)
    {
        if (_files != null && _fileList.Count > 0)
        {
            _filePlace++;
            if (_filePlace > _fileList.Count - 1)
            {
                _filePlace = 0;
            }
            OpenImage();
        }
    }

    private void BtnEnd_Click(object? sender, EventArgs e)
    {
        if (_fileList.Count > 0)
        {
            _filePlace = _fileList.Count - 1;
            OpenImage();
        }
    }

    /// <summary>
    /// A left-click queues a file of any type; the button's context menu offers picks by extension.
    /// </summary>
    private void BtnInsertRandom_Click(object? sender, EventArgs e)
    {
        GetRandomFile();
    }

    private async void BtnGallery_Click(object? sender, EventArgs e)
    {
        await OpenGalleryForCurrentFolderAsync();
    }

    /// <summary>
    /// The menu holds 'Any Type', then a separator and one item per extension still available among
    /// unqueued files. For example, '.jpg' is shown as 'JPG' and passed on as 'jpg'. Each item's
    /// handler calls GetRandomFile with that suffix.
    /// </summary>
    private void PopulateInsertTypeMenu()
    {
        CMSInsertRandom.Items.Clear();

        ToolStripMenuItem anyType = new ToolStripMenuItem("Any Type");
        anyType.Click += (s, args) => GetRandomFile();
        CMSInsertRandom.Items.Add(anyType);

        var extensions = GetAvailableExtensions();
        if (extensions.Count > 0)
        {
            CMSInsertRandom.Items.Add(new ToolStripSeparator());
            foreach (var ext in extensions)
            {
                ToolStripMenuItem extItem = new ToolStripMenuItem(ext.TrimStart('.').ToUpper());
                var extensionToCapture = ext.TrimStart('.');
                extItem.Click += (s, args) => GetRandomFile(extensionToCapture);
                CMSInsertRandom.Items.Add(extItem);
            }
        }
    }

    /// <summary>
    /// Skip only takes the entry out of the in-memory queue; the file stays on disk.
    /// </summary>
    private void BtnSkip_Click(object? sender, EventArgs e)
    {
        RemoveCurrentFile();
    }

    /// <summary>
    /// Archive moves the file itself on disk; see ArchiveImage.
    /// </summary>
    private void BtnArchive_Click(object? sender, EventArgs e)
    {
        ArchiveImage();
    }

    /// <summary>
    /// Toggles according to the player's IsPlaying state and keeps the caption showing the action
    /// the next click will take.
    /// </summary>
    private void BtnPlayPause_Click(object? sender, EventArgs e)
    {
        if (_mediaPlayer != null)
        {
            if (_mediaPlayer.IsPlaying)
            {
                _mediaPlayer.Pause();
                BtnPlayPause.Text = "▶ Play";
            }
            else
            {
                _mediaPlayer.Play();
                BtnPlayPause.Text = "⏸ Pause";
            }
        }
    }

    /// <summary>
    /// After Stop the caption reads Play, so the next click on this button calls Play again through
    /// BtnPlayPause_Click.
    /// </summary>
    private void BtnStop_Click(object? sender, EventArgs e)
    {
        if (_mediaPlayer != null)
        {
            _mediaPlayer.Stop();
            BtnPlayPause.Text = "▶ Play";
        }
    }

    /// <summary>
    /// The overlay sits over both renderers. A right-click offers the Windows shell menu for the
    /// current file. It falls back to the subtitle menu when there is no entry, when the file is no
    /// longer on disk, or when the shell menu reports failure, and the subtitle menu itself appears
    /// only for videos. A single left click is held back; see _videoClickTimer.
    /// </summary>
    private void VideoOverlay_MouseClick(object? sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            // First try to show shell context menu for the file; otherwise show the subtitle menu
            if (_fileList.Count > 0 && _filePlace >= 0 && _filePlace < _fileList.Count)
            {
                string currentFile = _fileList[_filePlace];
                string filePath = Path.Combine(_currentFolder, currentFile);
                
                if (File.Exists(filePath))
                {
                    if (!ShellContextMenu.ShowContextMenu(filePath, VideoOverlay, e.Location))
                    {
                        // If shell menu failed, show our custom subtitle menu
                        ShowSubtitleMenu(e.Location);
                    }
                }
                else
                {
                    ShowSubtitleMenu(e.Location);
                }
            }
            else
            {
                ShowSubtitleMenu(e.Location);
            }
        }
        else if (e.Button == MouseButtons.Left && e.Clicks == 1)
        {
            if (_mediaPlayer != null)
            {
                // Restart the pending single-click timer
                _pendingVideoClick = true;
                // Stop followed by Start restarts the delay from this click.
                _videoClickTimer?.Stop();
                _videoClickTimer?.Start();
            }
        }
    }

    /// <summary>
    /// Fires once the double-click interval has passed after a pending click. A double click in
    /// between has already cleared the flag, so only a lone click toggles playback.
    /// </summary>
    private void VideoClickTimer_Tick(object? sender, EventArgs e)
    {
        _videoClickTimer?.Stop();
        if (_pendingVideoClick)
        {
            _pendingVideoClick = false;
            ToggleVideoPlayback();
        }
    }

    /// <summary>
    /// The overlay also covers images, so clicks on an image reach here and are then ignored by the
    /// visibility check.
    /// </summary>
    private void ToggleVideoPlayback()
    {
        // Double-check this is a video, not an image
        if (VideoViewVLC.Visible == false)
        {
            return;
        }
        
        if (_mediaPlayer != null)
        {
            if (_mediaPlayer.IsPlaying)
            {
                _mediaPlayer.Pause();
                BtnPlayPause.Text = "▶ Play";
            }
            else
            {
                _mediaPlayer.Play();
                BtnPlayPause.Text = "⏸ Pause";
            }
        }
    }

    /// <summary>
    /// In full screen, hides the cursor once it has not moved between two ticks; moving the mouse
    /// over the overlay shows it again.
    /// </summary>
    private void CursorHideTimer_Tick(object? sender, EventArgs e)
    {
        if (_isFullscreen)
        {
            Point currentMousePosition = Cursor.Position;
            if (currentMousePosition == _lastMousePosition && _cursorVisible)
            {
                Cursor.Hide();
                _cursorVisible = false;
            }
            _lastMousePosition = currentMousePosition;
        }
    }

    /// <summary>
    /// In full screen, while a video is actually playing or a GIF progress bar is active, the
    /// control panel follows the mouse: it is visible in the bottom 80 px of the media area and
    /// hidden elsewhere. A paused video leaves the panel as it was.
    /// </summary>
    private void ControlsHideTimer_Tick(object? sender, EventArgs e)
    {
        bool isVideoMode = VideoViewVLC.Visible && _mediaPlayer != null && _mediaPlayer.IsPlaying;
        bool isGifMode = _isGifProgressMode && WebViewRandom.Visible;
        if (_isFullscreen && (isVideoMode || isGifMode))
        {
            // Convert mouse position to MediaContainer coordinates
            Point screenMousePos = Cursor.Position;
            Point containerMousePos = MediaContainer.PointToClient(screenMousePos);
            
            // Check if mouse is in the bottom 80 pixels of MediaContainer
            int bottomThreshold = MediaContainer.Height - 80;
            // With a 1080 px tall container the strip covers Y from 1000 to 1080; points above it,
            // or below the container, fail the test.
            bool isMouseInBottomArea = containerMousePos.Y >= bottomThreshold && containerMousePos.Y <= MediaContainer.Height;
            
            if (isMouseInBottomArea)
            {
                if (!VideoControlPanel.Visible)
                {
                    VideoControlPanel.Visible = true;
                }
            }
            else
            {
                if (VideoControlPanel.Visible)
                {
                    VideoControlPanel.Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Moving over the overlay shows the cursor again and restarts the hide countdown. The flag
    /// keeps Show from being called twice in a row.
    /// </summary>
    private void VideoOverlay_MouseMove(object? sender, MouseEventArgs e)
    {
        if (_isFullscreen)
        {
            // The timers will handle showing/hiding controls based on mouse position
            // Just ensure cursor is visible if it was hidden
            if (!_cursorVisible)
            {
                Cursor.Show();
                _cursorVisible = true;
            }
            
            // Reset cursor hide timer
            _cursorHideTimer?.Stop();
            _cursorHideTimer?.Start();
        }
    }

    /// <summary>
    /// Lists subtitle tracks only while a video is shown. The right-click handler falls back to
    /// this method, so images get no menu from it.
    /// </summary>
    private void ShowSubtitleMenu(Point location)
    {
        if (_mediaPlayer == null || VideoViewVLC.Visible == false)
        {
            return;
        }

        // The menu of the previous right-click is released when the next one is built.
        _subtitleMenu?.Dispose();
        // A new menu is built for each right-click and kept in the field until the next
        // right-click replaces and disposes it.
        ContextMenuStrip subtitleMenu = _subtitleMenu = new ContextMenuStrip();
        
        // Get available subtitle tracks
        object? spuDescriptions = _mediaPlayer.SpuDescription;
        
        // Handle null or empty array
        if (spuDescriptions == null || (spuDescriptions as Array)?.Length == 0)
        {
            // A missing or empty track list produces a single disabled entry.
            subtitleMenu.Items.Add(new ToolStripMenuItem("No subtitles") { Enabled = false });
        }
        else if (spuDescriptions is Array spuArray)
        {
            var currentSpu = _mediaPlayer.Spu;
            
            // Each element is read dynamically for Name and Id, and a null name becomes 'Track
            // <id>'. The entry that matches the player's current Spu is shown checked.
            foreach (dynamic track in spuArray)
            {
                string trackName = track.Name ?? $"Track {track.Id}";
                int trackId = track.Id;
                
                ToolStripMenuItem trackItem = new ToolStripMenuItem(trackName)
                {
                    Checked = trackId == currentSpu
                };
                
                // trackId is declared inside the loop, so each item's handler selects its own
                // track.
                trackItem.Click += (s, e) => SetSubtitleTrack(trackId);
                subtitleMenu.Items.Add(trackItem);
            }
        }

        subtitleMenu.Show(VideoOverlay, location);
    }

    private void SetSubtitleTrack(int trackId)
    {
        if (_mediaPlayer != null)
        {
            _mediaPlayer.SetSpu(trackId);
        }
    }

    /// <summary>
    /// The first click of a double click has already started the single-click delay. Clearing the
    /// flag and stopping the timer keeps that click from also toggling playback.
    /// </summary>
    private void VideoOverlay_DoubleClick(object? sender, EventArgs e)
    {
        // Cancel any pending single-click toggle from the VLC overlay.
        _pendingVideoClick = false;
        _videoClickTimer?.Stop();
        ToggleFullscreen();
    }

    /// <summary>
    /// One wheel notch (Delta 120) changes the volume by 5. Integer division drops smaller deltas,
    /// so 60 gives 0 and -240 gives -10. The bar's ValueChanged handler applies the result to the
    /// player.
    /// </summary>
    private void VideoOverlay_MouseWheel(object? sender, MouseEventArgs e)
    {
        if (_mediaPlayer != null)
        {
            int delta = e.Delta / 120 * 5; // Each scroll click = 5%
            int newVolume = Math.Clamp(TrackBarVolume.Value + delta, 0, 100);
            TrackBarVolume.Value = newVolume;
        }
    }

    /// <summary>
    /// Toggles mute without touching the volume bar. Raising the bar above 0 also unmutes.
    /// </summary>
    private void BtnMute_Click(object? sender, EventArgs e)
    {
        if (_mediaPlayer != null)
        {
            _mediaPlayer.Mute = !_mediaPlayer.Mute;
            BtnMute.Text = _mediaPlayer.Mute ? "🔇" : "🔊";
        }
    }

    /// <summary>
    /// Fires for slider drags, arrow keys, the mouse wheel and the constructor's reset. It does
    /// nothing before the player exists.
    /// </summary>
    private void TrackBarVolume_ValueChanged(object? sender, EventArgs e)
    {
        if (_mediaPlayer != null)
        {
            _mediaPlayer.Volume = TrackBarVolume.Value;
            LabelVolume.Text = $"{TrackBarVolume.Value}%";
            
            // Unmute if volume is raised
            if (_mediaPlayer.Mute && TrackBarVolume.Value > 0)
            {
                _mediaPlayer.Mute = false;
                BtnMute.Text = "🔊";
            }
        }
    }

    /// <summary>
    /// In GIF mode the seek bar is hidden and unused. For videos, the bar's 0..1000 range maps to a
    /// fraction of the player's position, so a value of 250 seeks to 0.25 of the length.
    /// </summary>
    private void TrackBarSeek_ValueChanged(object? sender, EventArgs e)
    {
        if (_isGifProgressMode)
        {
            return;
        }
        
        if (_mediaPlayer != null && _mediaPlayer.IsSeekable)
        {
            _mediaPlayer.Position = (float)TrackBarSeek.Value / TrackBarSeek.Maximum;
        }
    }

    /// <summary>
    /// Runs every 10 ms. In GIF mode it draws the loop progress; otherwise, while a video plays, it
    /// copies the player position to the seek bar and writes the time label.
    /// </summary>
    private void VideoUpdateTimer_Tick(object? sender, EventArgs e)
    {
        if (_isGifProgressMode)
        {
            UpdateGifProgressDisplay();
            return;
        }
        
        if (_mediaPlayer != null && _mediaPlayer.IsPlaying)
        {
            // Update seek bar without triggering value changed event
            TrackBarSeek.ValueChanged -= TrackBarSeek_ValueChanged;
            // The handler is detached around this assignment because setting the bar would
            // otherwise seek the player to the position it just reported. A position of 0.4 gives
            // a bar value of 400.
            TrackBarSeek.Value = (int)(_mediaPlayer.Position * TrackBarSeek.Maximum);
            TrackBarSeek.ValueChanged += TrackBarSeek_ValueChanged;

            // Update time label
            var current = _mediaPlayer.Time;
            var total = _mediaPlayer.Length;
            var currentTime = TimeSpan.FromMilliseconds(current);
            var totalTime = TimeSpan.FromMilliseconds(total);
            // The mm\:ss format prints only the minutes and seconds components of each TimeSpan.
            LabelVideoTime.Text = $"{currentTime:mm\\:ss} / {totalTime:mm\\:ss}";
        }
    }

    /// <summary>
    /// Adds each ready drive as a root node tagged with its root path; drives that are not ready
    /// are left out. A 'Loading...' child is added when the root has sub-folders, so the expand
    /// glyph appears and BeforeExpand knows the node still needs filling.
    /// </summary>
    private void PopulateTreeView(string rootPath)
    {
        try
        {
            FolderTreeView.Nodes.Clear();

            // Add all available drives as root nodes
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (var drive in drives)
            {
                if (drive.IsReady)
                {
                    var driveNode = new TreeNode(drive.Name + " (" + drive.DriveType + ")")
                    {
                        Tag = drive.RootDirectory.FullName
                    };

                    try
                    {
                        // Check if drive has subdirectories
                        if (drive.RootDirectory.GetDirectories().Length > 0)
                        {
                            driveNode.Nodes.Add(new TreeNode("Loading...")); // Placeholder
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Skip drives we don't have access to
                    }

                    FolderTreeView.Nodes.Add(driveNode);
                }
            }
        }
        catch (Exception ex)
        {
            BetterMessageBox.Show("Error loading folder tree: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Creates a node tagged with the full path, with the same placeholder child when the folder
    /// has sub-folders. A folder that refuses listing gets no placeholder and therefore no expand
    /// glyph.
    /// </summary>
    private TreeNode CreateDirectoryNode(DirectoryInfo directory)
    {
        var directoryNode = new TreeNode(directory.Name)
        {
            Tag = directory.FullName
        };

        try
        {
            // Check if directory has subdirectories
            if (directory.GetDirectories().Length > 0)
            {
                directoryNode.Nodes.Add(new TreeNode("Loading...")); // Placeholder
            }
        }
        catch (UnauthorizedAccessException)
        {
            // Skip directories we don't have access to
        }

        return directoryNode;
    }

    /// <summary>
    /// Fills a node the first time it expands. A lone 'Loading...' child marks an unfilled node; it
    /// is removed and replaced by the sub-folders sorted by name. A failure becomes a single text
    /// node whose text is not the marker, so the node is not loaded again.
    /// </summary>
    private void FolderTreeView_BeforeExpand(object? sender, TreeViewCancelEventArgs e)
    {
        if (e.Node != null && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "Loading...")
        {
            e.Node.Nodes.Clear();

            try
            {
                string nodeTag = e.Node.Tag?.ToString() ?? "";
                if (!string.IsNullOrEmpty(nodeTag))
                {
                    var directory = new DirectoryInfo(nodeTag);
                    foreach (var subDir in directory.GetDirectories().OrderBy(d => d.Name))
                    {
                        e.Node.Nodes.Add(CreateDirectoryNode(subDir));
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                e.Node.Nodes.Add(new TreeNode("[Access Denied]"));
            }
            catch (Exception ex)
            {
                e.Node.Nodes.Add(new TreeNode("[Error: " + ex.Message + "]"));
            }
        }
    }

    /// <summary>
    /// Draws node text in the dark palette: selected nodes in blue, hot-tracked nodes in lighter
    /// grey, and all others on the tree's background colour.
    /// </summary>
    private void FolderTreeView_DrawNode(object? sender, DrawTreeNodeEventArgs e)
    {
        if (e.Node == null) return;

        // Define colors
        var selectedBackColor = Color.FromArgb(0, 120, 215); // Blue
        var selectedForeColor = Color.White;
        var normalBackColor = Color.FromArgb(55, 55, 55);
        var normalForeColor = Color.White;
        var hoveredBackColor = Color.FromArgb(70, 70, 70);

        Color backColor;
        Color foreColor;

        // Determine colors based on node state
        if ((e.State & TreeNodeStates.Selected) != 0)
        {
            backColor = selectedBackColor;
            foreColor = selectedForeColor;
        }
        else if ((e.State & TreeNodeStates.Hot) != 0)
        {
            backColor = hoveredBackColor;
            foreColor = normalForeColor;
        }
        else
        {
            backColor = normalBackColor;
            foreColor = normalForeColor;
        }

        // Fill background
        using (var brush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(brush, e.Bounds);
        }

        // Draw text
        TextRenderer.DrawText(e.Graphics, e.Node.Text, FolderTreeView.Font, e.Bounds, foreColor, TextFormatFlags.VerticalCenter);
    }

    /// <summary>
    /// Loads the folder picked in the tree. If the node's path string equals _currentFolder, the
    /// handler returns at once, which also covers selections made by SyncTreeViewSelection.
    /// Otherwise playback is stopped and the viewer cleared before the switch, which the save
    /// prompt or the listing may still refuse.
    /// </summary>
    private async void FolderTreeView_AfterSelect(object? sender, TreeViewEventArgs e)
    {
        if (e.Node?.Tag is string selectedPath && !string.IsNullOrEmpty(selectedPath))
        {
            if (_currentFolder == selectedPath)
            {
                return;
            }

            // Pause and clear any HTML video in WebView2
            try
            {
                if (WebViewRandom != null && WebViewRandom.CoreWebView2 != null)
                {
                    // Pauses and unloads any HTML video element in the current page before that
                    // page is replaced.
                    await WebViewRandom.CoreWebView2.ExecuteScriptAsync(@"
                        document.querySelectorAll('video').forEach(v => { v.pause(); v.src = ''; v.load(); });
                    ");
                }
            }
            catch { }
            WebViewRandom.Source = new Uri("about:blank");
            WebViewRandom.Visible = false;

            // Then stop the media player
            _mediaPlayer?.Stop();
            _videoUpdateTimer?.Stop();

            // Hide video controls and VLC renderer
            VideoViewVLC.Visible = false;
            VideoControlPanel.Visible = false;
            StopGifProgressMode(true);

            TextBoxFolder.Text = selectedPath;
            if (await LoadFilesAsync() == false)
            {
                // Moves the tree selection back to the folder that is still loaded.
                SyncTreeViewSelection(_currentFolder);
                // The viewer was cleared above, so a folder still loaded shows its current entry
                // again. A failed listing leaves no folder loaded.
                if (!string.IsNullOrEmpty(_currentFolder))
                {
                    OpenImage();
                }
                return;
            }
            PopulateInsertTypeMenu();
            // This path opens the restored queue at its first entry, unlike the saved-folder menu,
            // which keeps the random position chosen during the restore.
            await LoadFileListFromDatabaseAsync();
            if (_fileList.Count > 0)
            {
                _filePlace = 0;
                OpenImage();
            }
            else
            {
                UpdateLabels();
            }
        }
    }

    /// <summary>
    /// Selects the tree node for a folder by walking its path down from the matching drive root,
    /// expanding each level so that placeholder children are replaced with real ones. It stops
    /// silently when a path part has no matching node. Setting SelectedNode raises AfterSelect,
    /// which returns early when the node's path equals _currentFolder.
    /// </summary>
    private void SyncTreeViewSelection(string folderPath)
    {
        if (string.IsNullOrEmpty(folderPath) || FolderTreeView.Nodes.Count == 0)
            return;

        folderPath = Path.GetFullPath(folderPath);

        // Find which drive root contains this path
        TreeNode? driveNode = null;
        foreach (TreeNode node in FolderTreeView.Nodes)
        {
            if (node.Tag is string rootPath &&
                folderPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                driveNode = node;
                break;
            }
        }

        if (driveNode == null) return;

        // Expand the path step-by-step, finding matching child nodes
        TreeNode currentNode = driveNode;
        string currentDriveRoot = driveNode.Tag as string ?? "";
        // For example, 'D:\Photos\Cats' under the root 'D:\' leaves 'Photos\Cats', which is split
        // into two parts and matched against node text without regard to case.
        string remainingPath = folderPath.Substring(currentDriveRoot.Length).TrimStart(Path.DirectorySeparatorChar);

        if (string.IsNullOrEmpty(remainingPath))
        {
            FolderTreeView.SelectedNode = driveNode;
            driveNode.EnsureVisible();
            return;
        }

        string[] parts = remainingPath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string part in parts)
        {
            // Force expansion so lazy-loaded child nodes are materialized
            if (currentNode.Nodes.Count == 1 && currentNode.Nodes[0].Text == "Loading...")
            {
                // Expand raises BeforeExpand, which swaps the placeholder for real child nodes
                // before the search below.
                currentNode.Expand();
            }

            TreeNode? matchingChild = null;
            foreach (TreeNode child in currentNode.Nodes)
            {
                if (child.Text.Equals(part, StringComparison.OrdinalIgnoreCase))
                {
                    matchingChild = child;
                    break;
                }
            }

            if (matchingChild == null)
                return; // folder not yet materialized / doesn't exist in tree

            currentNode = matchingChild;
        }

        FolderTreeView.SelectedNode = currentNode;
        currentNode.EnsureVisible();
    }

    private TreeNode? FindNodeByPath(TreeNode node, string path)
    {
        if (node.Tag is string nodePath && nodePath.Equals(path, StringComparison.OrdinalIgnoreCase))
        {
            return node;
        }

        foreach (TreeNode child in node.Nodes)
        {
            TreeNode? foundNode = FindNodeByPath(child, path);
            if (foundNode != null)
            {
                return foundNode;
            }
        }

        return null;
    }

    /// <summary>
    /// Makes the text-box folder current. When it differs from _currentFolder, it first asks
    /// whether to save the old queue; Cancel restores the text and returns false. It then lists the
    /// top-level files, clears the queue, and passes the listing to
    /// FileIndexManager.UpdateFileNamesAsync. A failed listing empties both the folder and the text
    /// box. The result is true whenever some folder is loaded afterwards, including when the text
    /// box was empty but a folder was already current.
    /// </summary>
    private async Task<bool> LoadFilesAsync()
    {
        if (string.IsNullOrEmpty(TextBoxFolder.Text) == false)
        {
            if (_currentFolder != TextBoxFolder.Text)
            {
                // Prompt to save changes of the CURRENT folder before switching
                if (!await PromptToSaveCurrentFolderChangesAsync("You have unsaved changes in '" + _currentFolder + "'.\n\nDo you want to save before switching folders?", "Unsaved Changes"))
                {
                    TextBoxFolder.Text = _currentFolder; // revert the text box folder refresh
                    UpdateLabels();
                    return false;
                }

                _currentFolder = TextBoxFolder.Text;
                DirectoryInfo directory = new DirectoryInfo(_currentFolder);
                try
                {
                    _files = directory.GetFiles("*", SearchOption.TopDirectoryOnly);
                }
                catch (UnauthorizedAccessException)
                {
                    LabelCurrent.Text = "Access denied: " + _currentFolder;
                    _files = Array.Empty<System.IO.FileInfo>();
                    _currentFolder = string.Empty;
                    TextBoxFolder.Text = string.Empty;
                    return false;
                }
                catch (Exception ex)
                {
                    LabelCurrent.Text = "Error: " + ex.Message;
                    _files = Array.Empty<System.IO.FileInfo>();
                    _currentFolder = string.Empty;
                    TextBoxFolder.Text = string.Empty;
                    return false;
                }

                // The queue is emptied here. Callers that want the saved queue restore it
                // afterwards with LoadFileListFromDatabaseAsync.
                _fileList.Clear();
                _filePlace = 0;
                LabelCurrent.Text = string.Empty;
                LabelPosition.Text = string.Empty;

                using (AppDbContext dbContext = _dbContextFactory.CreateDbContext())
                {
                    FileIndexManager fileManager = new FileIndexManager(dbContext);
                    await fileManager.UpdateFileNamesAsync(_currentFolder, _files);
                }
            }
            // Also runs when the folder is unchanged, which keeps the tree on the current folder.
            SyncTreeViewSelection(_currentFolder);
        }

        UpdateLabels();

        return !string.IsNullOrEmpty(_currentFolder);
    }

    /// <summary>
    /// Gets a random file without a specific type.
    /// </summary>
    private void GetRandomFile()
    {
        GetRandomFile("");
    }
    /// <summary>
    /// Gets a random file of the specific type.
    /// </summary>
    /// <param name="fileType">The type of the file, such as "jpg". If left blank, all viewable file types will be considered.</param>
    private void GetRandomFile(string fileType = "")
    {
        // Draws from the listing with replacement and rejects names already queued, unsupported
        // extensions, names not ending in fileType, and files no longer on disk. fileType is a
        // suffix test: 'jpg' accepts 'a.jpg' but not 'a.jpeg', and the empty string accepts every
        // name.
        if (_files == null || _files.Length == 0)
        {
            UpdateLabels("No files available in this folder");
            return;
        }

        int fileNumber = -1;
        string fileName = "";
        string imagePath = "";
        int attemptCount = 0;
        // The loop gives up after twice the listing size, for example 40 draws for 20 files.
        // Because draws can repeat, the cap counts draws; reaching it does not prove that no match
        // remains.
        int maxPossibleAttempts = _files.Length * 2; // Max attempts = double the file count

        do
        {
            fileNumber = _random.Next(0, _files.Length);
            fileName = _files[fileNumber].Name;
            imagePath = Path.Combine(_currentFolder, fileName);
            attemptCount++;

            // Prevent infinite loop for extension filters with no valid files remaining
            if (attemptCount > maxPossibleAttempts)
            {
                UpdateLabels("Could not find a valid random file");
                return;
            }

        } while (_fileList.Contains(fileName) || !IsSupportedMediaFile(Path.GetExtension(fileName)) || !fileName.EndsWith(fileType, StringComparison.OrdinalIgnoreCase) || !File.Exists(imagePath));

        // The pick is appended and becomes current, so the queue grows in the order files were
        // picked.
        _fileList.Add(fileName);
        _filePlace = _fileList.Count - 1;

        OpenImage();
    }

    /// <summary>
    /// Removes the current file from the file list.
    /// </summary>
    private void RemoveCurrentFile()
    {
        // For example, removing index 1 from [a, b, c] leaves [a, c]. The index is reset to 0 and
        // then stepped back, which wraps to the last entry, so c is shown. If the queue is now
        // empty, OpenImage clears the viewer.
        if (_files != null && _fileList.Count > 0)
        {
            _fileList.RemoveAt(_filePlace);
            _filePlace = 0;

            if (_fileList.Count > 0)
            {
                _filePlace--;
                if (_filePlace < 0)
                {
                    _filePlace = _fileList.Count - 1;
                }
            }
        }
        OpenImage();
    }

    /// <summary>Opens the current file.</summary>
    private void OpenImage()
    {
        // With a queue, shows _fileList[_filePlace] through LoadMediaFile. Without one, it blanks
        // the web page, stops VLC, hides every media surface and resets the GIF state. The labels
        // are refreshed in both cases.
        if (_files != null && _fileList.Count > 0)
        {
            // The queue stores names only, so the path is rebuilt from the current folder.
            string imagePath = System.IO.Path.Combine(_currentFolder, _fileList[_filePlace]);
            LoadMediaFile(imagePath);
            UpdateQueueStatus();
        }
        else
        {
            WebViewRandom.Source = new Uri("about:blank");
            WebViewRandom.Visible = false;
            _mediaPlayer?.Stop();
            VideoViewVLC.Visible = false;
            VideoOverlay.Visible = false;
            VideoControlPanel.Visible = false;
            StopGifProgressMode(true);
            UpdateQueueStatus();
        }
        UpdateLabels();
    }

    /// <summary>
    /// Loads a video or image file and displays it appropriately.
    /// </summary>
    private void LoadMediaFile(string filePath)
    {
        // Chooses the renderer by extension. Video extensions go to VLC with the full control
        // panel; everything else goes to WebView2, where a GIF gets the progress panel and other
        // images hide the panel. In both cases the overlay is shown and brought to the front of
        // the media area so its mouse handlers stay on top.
        if (IsVideoFile(filePath))
        {
            // Clears the GIF state without resetting the display, and the panel returns to the
            // video layout before VLC starts.
            StopGifProgressMode(false);
            SetVideoControlsForGifMode(isGifMode: false);
            WebViewRandom.Source = new Uri("about:blank");
            WebViewRandom.Visible = false;
            LoadVideoInVLC(filePath);
            VideoViewVLC.Visible = true;
            VideoOverlay.Visible = true;
            VideoOverlay.BringToFront();
            VideoControlPanel.Visible = true;
        }
        else
        {
            _mediaPlayer?.Stop();
            VideoViewVLC.Visible = false;
            // LoadImageInWebView returns at its first await, so the lines below run before the new
            // page has been navigated to.
            LoadImageInWebView(filePath);
            WebViewRandom.Visible = true;
            VideoOverlay.Visible = true;
            VideoOverlay.BringToFront();

            if (IsGifFile(filePath))
            {
                StartGifProgressMode(filePath);
            }
            else
            {
                StopGifProgressMode();
                VideoControlPanel.Visible = false;
            }
        }
    }

    /// <summary>
    /// Switches the control panel between the video layout and a GIF layout in which only the
    /// progress bar (column 2) and the time label (column 3) keep any width. The restored values
    /// match the designer's column styles: auto-size everywhere except 100 px for the volume bar.
    /// </summary>
    private void SetVideoControlsForGifMode(bool isGifMode)
    {
        BtnPlayPause.Visible = !isGifMode;
        BtnStop.Visible = !isGifMode;
        BtnMute.Visible = !isGifMode;
        TrackBarVolume.Visible = !isGifMode;
        LabelVolume.Visible = !isGifMode;
        TrackBarSeek.Visible = !isGifMode;
        ProgressBarGif.Visible = isGifMode;

        if (isGifMode)
        {
            // Give the progress bar the full panel width by collapsing the
            // other columns to zero width so no gap appears on the right.
            VideoControlPanel.ColumnStyles[0].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[0].Width = 0;
            VideoControlPanel.ColumnStyles[1].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[1].Width = 0;
            VideoControlPanel.ColumnStyles[4].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[4].Width = 0;
            VideoControlPanel.ColumnStyles[5].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[5].Width = 0;
            VideoControlPanel.ColumnStyles[6].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[6].Width = 0;
        }
        else
        {
            // Restore original column layout
            VideoControlPanel.ColumnStyles[0].SizeType = SizeType.AutoSize;
            VideoControlPanel.ColumnStyles[1].SizeType = SizeType.AutoSize;
            VideoControlPanel.ColumnStyles[4].SizeType = SizeType.AutoSize;
            VideoControlPanel.ColumnStyles[5].SizeType = SizeType.Absolute;
            VideoControlPanel.ColumnStyles[5].Width = 100;
            VideoControlPanel.ColumnStyles[6].SizeType = SizeType.AutoSize;
        }

        ApplyVideoControlPanelHeight(isGifMode);
    }

    /// <summary>
    /// Uses the captured designer height; if that is 0, the current height is used as the default.
    /// </summary>
    private void ApplyVideoControlPanelHeight(bool isGifMode)
    {
        int defaultHeight = _videoControlPanelDefaultHeight > 0 ? _videoControlPanelDefaultHeight : VideoControlPanel.Height;
        int targetHeight = isGifMode ? GifControlPanelHeight : defaultHeight;
        if (VideoControlPanel.Height != targetHeight)
        {
            VideoControlPanel.Height = targetHeight;
        }
    }

    /// <summary>
    /// Enters GIF progress mode when the loop length can be read and is at least 150 ms. Otherwise
    /// GIF mode ends, and a loop that is too short also hides the panel. The shared timer is
    /// started and the bar is drawn once straight away.
    /// </summary>
    private void StartGifProgressMode(string filePath)
    {
        if (TryGetGifSingleLoopDurationMs(filePath, out long durationMs) == false)
        {
            StopGifProgressMode();
            return;
        }

        if (durationMs < MinGifProgressDurationForDisplayMs)
        {
            // A single loop that is nearly instantaneous (e.g., 23 ms) makes this
            // progress display meaningless and unreadable. Hide the panel rather than
            // show a transient, flickering bar with a broken timestamp.
            StopGifProgressMode();
            VideoControlPanel.Visible = false;
            return;
        }

        _isGifProgressMode = true;
        _gifSingleLoopDurationMs = durationMs;
        _gifProgressStartedUtc = DateTime.UtcNow;
        _gifCurrentTimeMs = 0;
        SetVideoControlsForGifMode(isGifMode: true);
        VideoControlPanel.Visible = true;
        EnsureMediaProgressTimer();
        UpdateGifProgressDisplay();
    }

    /// <summary>
    /// Clears the GIF state. The shared timer stops only when no video is shown, because the same
    /// timer drives the video seek bar; when a video then starts, LoadVideoInVLC restarts it.
    /// Passing resetDisplay as false leaves the bar and label unchanged, which is what happens when
    /// a video is about to take over.
    /// </summary>
    private void StopGifProgressMode(bool resetDisplay = true)
    {
        _isGifProgressMode = false;
        _gifSingleLoopDurationMs = 0;
        _gifProgressStartedUtc = DateTime.MinValue;
        if (VideoViewVLC.Visible == false)
        {
            _videoUpdateTimer?.Stop();
        }
        if (resetDisplay)
        {
            ProgressBarGif.Value = 0;
            LabelVideoTime.Text = "0.00 / 0.00";
        }
    }

    /// <summary>
    /// Reads the loop length of an animated image. It returns false when the file is missing or
    /// unreadable, when its first frame dimension is not Time, or when it has no frames. Delays of
    /// 0 or 1 count as 10, and the sum is multiplied by 10 ms with a floor of 100 ms.
    /// </summary>
    private bool TryGetGifSingleLoopDurationMs(string filePath, out long durationMs)
    {
        durationMs = 0;
        if (File.Exists(filePath) == false)
        {
            return false;
        }

        try
        {
            // Disposing the Image at the end of the using block releases the file that
            // Image.FromFile keeps open while the image is alive.
            using (var image = Image.FromFile(filePath))
            {
                var timeDimension = new FrameDimension(image.FrameDimensionsList[0]);
                if (timeDimension.Guid != FrameDimension.Time.Guid)
                {
                    return false;
                }

                int frameCount = image.GetFrameCount(FrameDimension.Time);
                if (frameCount <= 0)
                {
                    return false;
                }

                int[] frameDelays = GetGifFrameDelayValues(image, frameCount);
                long delaySum = 0;
                foreach (int delay in frameDelays)
                {
                    // Example: delays of 5, 0 and 20 become 5, 10 and 20, which sum to 35, so one
                    // loop lasts 350 ms.
                    int adjustedDelay = delay <= 1 ? 10 : delay;
                    delaySum += adjustedDelay;
                }

                // A single frame with a delay of 3 gives 30 ms, which is raised to the 100 ms
                // floor.
                durationMs = Math.Max(100, delaySum * 10L);
                return true;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Reads one 4-byte integer per frame from the image's property item with this id. When the
    /// item is absent or too short, every frame defaults to 10.
    /// </summary>
    private int[] GetGifFrameDelayValues(Image image, int frameCount)
    {
        var delays = Enumerable.Repeat(10, frameCount).ToArray();
        try
        {
            var propertyItem = image.GetPropertyItem(0x5100);
            // Bytes beyond frameCount entries are ignored; for example, 10 frames with 24 bytes
            // give 6 parsed delays.
            int parsedCount = Math.Min(frameCount, propertyItem.Value.Length / 4);
            if (parsedCount <= 0)
            {
                return delays;
            }

            var parsed = new int[frameCount];
            for (int i = 0; i < parsedCount; i++)
            {
                parsed[i] = BitConverter.ToInt32(propertyItem.Value, i * 4);
            }

            // Frames without a stored delay reuse the last parsed one: with 4 frames and values
            // for only 2, frames 2 and 3 copy the delay of frame 1.
            if (parsedCount < frameCount)
            {
                for (int i = parsedCount; i < frameCount; i++)
                {
                    parsed[i] = parsed[parsedCount - 1];
                }
            }

            return parsed;
        }
        catch
        {
            return delays;
        }
    }

    /// <summary>
    /// The position within the current loop comes from wall-clock time since StartGifProgressMode,
    /// not from the browser's playback.
    /// </summary>
    private void UpdateGifProgressDisplay()
    {
        if (_isGifProgressMode == false || _gifSingleLoopDurationMs <= 0)
        {
            return;
        }

        // For very short loops (< 750 ms), the value changes are imperceptible due to
        // the 10 ms timer granularity. Simply park the bar at the end instead of jittering it.
        bool isVeryShortLoop = false;
        if (_gifSingleLoopDurationMs < 750)
        {
            isVeryShortLoop = true;
            ProgressBarGif.Value = ProgressBarGif.Maximum;
        }

        // Example: a 2,000 ms loop at 5,300 ms elapsed is 1,300 ms into its third pass. With the
        // 15 ms lead the fraction is 1,315 / 2,000 = 0.6575, which is a bar value of 32,875 out of
        // 50,000.
        var elapsedMs = (long)(DateTime.UtcNow - _gifProgressStartedUtc).TotalMilliseconds;
        var loopElapsedMs = elapsedMs % _gifSingleLoopDurationMs;
        // The 15 ms lead, capped at the loop length, lets the fraction reach 1 in the last tick or
        // two before the loop ends.
        double fractionFinal = (double)Math.Min(loopElapsedMs + 15, _gifSingleLoopDurationMs) / _gifSingleLoopDurationMs;

        if (isVeryShortLoop == false)
        {
            int valueFinal = (int)Math.Clamp(fractionFinal * ProgressBarGif.Maximum, 0, ProgressBarGif.Maximum);
            // Writing one above the target and then the target makes each update a decrease. With
            // visual styles, a Windows progress bar animates increases but draws decreases at
            // once, so the bar keeps up with the timer. At the maximum there is no higher value to
            // write, so the maximum is set directly.
            if (valueFinal < ProgressBarGif.Maximum)
            {
                ProgressBarGif.Value = valueFinal + 1;
                ProgressBarGif.Value = valueFinal;
            }
            else
            {
                ProgressBarGif.Value = ProgressBarGif.Maximum;
            }
        }

        var currentSeconds = loopElapsedMs / 1000.0;
        var totalSeconds = _gifSingleLoopDurationMs / 1000.0;

        // Only redraw the label when the time has moved on noticeably (avoid per-frame invalidation).
        if (Math.Abs(_gifCurrentTimeMs - loopElapsedMs) > 51)
        {
            // The label changes only after the time has moved by more than 51 ms, which also
            // happens at a loop wrap, where the difference is large.
            _gifCurrentTimeMs = loopElapsedMs;
            // InvariantCulture keeps a dot as the decimal separator in every locale, for example
            // '1.300 / 2.000'.
            LabelVideoTime.Text = $"{currentSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)} / {totalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)}";
        }
    }

    /// <summary>
    /// Creates the shared 10 ms timer on first use and starts it; calling Start on a running timer
    /// leaves it running.
    /// </summary>
    private void EnsureMediaProgressTimer()
    {
        if (_videoUpdateTimer == null)
        {
            _videoUpdateTimer = new System.Windows.Forms.Timer();
            _videoUpdateTimer.Interval = 10; // update every 10 ms
            _videoUpdateTimer.Tick += VideoUpdateTimer_Tick;
        }

        _videoUpdateTimer.Start();
    }

    private bool IsGifFile(string filePath)
    {
        string extension = Path.GetExtension(filePath);
        return extension.Equals(".gif", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Loads a video file into VLC media player.
    /// </summary>
    private void LoadVideoInVLC(string filePath)
    {
        // Starts playback only for a file path that exists; a missing file leaves the player as it
        // was and shows no message. Exceptions from the LibVLC calls are reported in a message
        // box.
        try
        {
            if (_mediaPlayer != null && _libVLC != null && File.Exists(filePath))
            {
                using (var media = new Media(_libVLC, filePath, FromType.FromPath))
                {
                    _mediaPlayer.Play(media);
                    BtnPlayPause.Text = "⏸ Pause";

                    // Start timer to update time label
                    EnsureMediaProgressTimer();
                }
            }
        }
        catch (Exception ex)
        {
            BetterMessageBox.Show("Error loading video: " + filePath + "\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Loads an image file into WebView2.
    /// </summary>
    private async void LoadImageInWebView(string filePath)
    {
        try
        {
            if (File.Exists(filePath) == false)
            {
                BetterMessageBox.Show("File not found: " + filePath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The first call initializes the browser core. The key hook is attached next, before
            // any page is navigated, so even the first image forwards arrow keys.
            await WebViewRandom.EnsureCoreWebView2Async();
            await EnsureWebViewKeyHookAsync();

            string fileDirectory = Path.GetDirectoryName(filePath) ?? "";
            string fileName = Path.GetFileName(filePath);

            try
            {
                // The mapping is set again for each load, pointing at the folder of the file being
                // shown; failures are ignored.
                WebViewRandom.CoreWebView2.SetVirtualHostNameToFolderMapping(
                    "images.local", fileDirectory,
                    CoreWebView2HostResourceAccessKind.Allow);
            }
            catch
            {
            }

            // Determine MIME type based on file extension
            string mimeType = GetMimeType(filePath);

            string content;
            if (IsVideoFile(filePath))
            {
                // Use video element for video files
                content = $@"<video controls autoplay loop style=""width:100%;height:100%;object-fit:contain;"">
                            <source src=""https://images.local/{Uri.EscapeDataString(fileName)}"" type=""{mimeType}"">
                            Your browser does not support the video tag.
                        </video>";
            }
            else
            {
                // Use img element for image files
                content = @"<img src=""https://images.local/" + Uri.EscapeDataString(fileName) + @""" />";
            }

            var html = @"
                    <!DOCTYPE html>
                    <html>
                    <head>
                        <style>
                            html, body { 
                                margin: 0; 
                                padding: 0; 
                                width: 100%; 
                                height: 100%; 
                                background-color: #1a1a1a;
                            }
                            img { 
                                width: 100%; 
                                height: 100%; 
                                object-fit: contain;
                                display: block;
                            }
                        </style>
                    </head>
                    <body>
                        " + content + @"
                    </body>
                    </html>";

            
            WebViewRandom.NavigateToString(html);
        }
        catch (FileNotFoundException ex)
        {
            BetterMessageBox.Show("File not found: " + filePath + "\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (UnauthorizedAccessException ex)
        {
            BetterMessageBox.Show("Access denied loading image: " + filePath + "\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (IOException ex)
        {
            BetterMessageBox.Show("IO error loading image: " + filePath + "\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            BetterMessageBox.Show("Error loading image: " + filePath + "\n\nException: " + ex.GetType().Name + "\nMessage: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Gets the MIME type based on file extension.
    /// </summary>
    private string GetMimeType(string filePath)
    {
        // Maps an extension to a MIME type for the video element's source; unknown extensions fall
        // back to image/jpeg.
        string extension = Path.GetExtension(filePath).ToLower();
        return extension switch
        {
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".gif" => "image/gif",
            ".webp" => "image/webp",
            ".bmp" => "image/bmp",
            ".svg" => "image/svg+xml",
            ".tif" or ".tiff" => "image/tiff",
            ".ico" => "image/x-icon",
            ".mp4" => "video/mp4",
            ".webm" => "video/webm",
            ".avi" => "video/x-msvideo",
            ".wmv" => "video/x-ms-wmv",
            ".mov" => "video/quicktime",
            ".mkv" => "video/x-matroska",
            ".flv" => "video/x-flv",
            ".m4v" => "video/x-m4v",
            ".mpg" or ".mpeg" => "video/mpeg",
            _ => "image/jpeg"
        };
    }

    /// <summary>
    /// Extensions listed here go to VLC. The list is the same as the video group in
    /// IsSupportedMediaFile.
    /// </summary>
    private bool IsVideoFile(string filePath)
    {
        string extension = Path.GetExtension(filePath).ToLower();
        return extension switch
        {
            ".mp4" or ".mpg" or ".avi" or ".wmv" or ".mov" or ".mkv" or ".flv" or ".m4v" or ".webm" or ".mpeg" => true,
            _ => false
        };
    }

    /// <summary>
    /// Accepts an extension with or without its dot and in any case: 'JPG' becomes '.jpg' and
    /// passes, while an empty string becomes '.' and fails.
    /// </summary>
    private bool IsSupportedMediaFile(string extension)
    {
        extension = extension.ToLower();
        if (!extension.StartsWith("."))
        {
            extension = "." + extension;
        }

        return extension switch
        {
            // Images
            ".jpg" or ".png" or ".gif" or ".bmp" or ".svg" or ".tif" or ".ico" or
            ".jpeg" or ".webp" or ".tiff" => true,

            // Videos
            ".mp4" or ".mov" or ".mkv" or ".m4v" or ".mpg" or ".avi" or ".wmv" or
            ".flv" or ".webm" or ".mpeg" => true,

            _ => false
        };
    }

    /// <summary>
    /// Returns the extensions of supported files in the listing that are not yet queued,
    /// lowercased, without duplicates and sorted. An extension drops out once all of its files are
    /// queued. For example, a.JPG, b.jpg and c.png with b queued give ['.jpg', '.png'].
    /// </summary>
    private List<string> GetAvailableExtensions()
    {
        if (_files == null || _files.Length == 0)
        {
            return new List<string>();
        }

        var extensions = _files
            .Where(f => !_fileList.Contains(f.Name))
            .Select(f => Path.GetExtension(f.Name).ToLower())
            .Where(ext => !string.IsNullOrEmpty(ext) && IsSupportedMediaFile(ext))
            .Distinct()
            .OrderBy(ext => ext)
            .ToList();

        return extensions;
    }

    /// <summary>Moves the current file to an Archive folder.</summary>
    private void ArchiveImage()
    {
        // fileName stays null when there is no entry, and that suppresses the 'Archived!' status
        // below.
        string? fileName = null;
        if (_files != null && _fileList.Count > 0)
        {
            FileInfo file = new FileInfo(Path.Combine(_currentFolder, _fileList[_filePlace]));
            fileName = file.Name;

            // The file is moved before its entry leaves the list, so a failed move keeps both and
            // shows the current entry again. VLC holds the playing file open, so playback stops
            // first. Archive is created on first use, and CreateDirectory does nothing when it
            // already exists. FileInfo.MoveTo throws if Archive already holds a file with this name.
            try
            {
                _mediaPlayer?.Stop();
                // The paths are built by appending to the file's directory, so 'D:\Pics\a.jpg'
                // moves to 'D:\Pics\Archive\a.jpg'.
                Directory.CreateDirectory(file.DirectoryName + @"\Archive");
                file.MoveTo(file.DirectoryName + @"\Archive\" + fileName);
            }
            catch (IOException ex)
            {
                // Only IOException is caught here. The entry is shown again and the status names
                // the failure.
                OpenImage();
                UpdateLabels(fileName + " could not be archived: " + ex.Message);
                return;
            }

            // This uses the same repositioning as RemoveCurrentFile.
            _fileList.RemoveAt(_filePlace);
            _filePlace = 0;

            if (_fileList.Count > 0)
            {
                _filePlace--;
                if (_filePlace < 0)
                {
                    _filePlace = _fileList.Count - 1;
                }
            }
        }
        OpenImage();

        if (string.IsNullOrEmpty(fileName) == false)
        {
            // Set after OpenImage, because OpenImage's own UpdateLabels call clears the status.
            UpdateLabels(fileName + " Archived!");
        }
    }

    /// <summary>
    /// Writes the status message and the count of supported files in the folder listing (not the
    /// queue), and hides the status label when there is no message. Any non-empty status also plays
    /// a notification sound.
    /// </summary>
    private void UpdateLabels(string status = "")
    {
        LabelStatus.Text = status;
        int totalImages = _files?.Count(f => IsSupportedMediaFile(Path.GetExtension(f.Name))) ?? 0;
        LabelTotal.Text = $"Total Files: {totalImages}";

        // LabelStatus shrinks to 0 when empty, LabelCurrent expands (DockStyle.Fill), LabelTotal ("Total Files") sticks right via Anchor.
        LabelStatus.Visible = !string.IsNullOrEmpty(status);
        LabelCurrent.Visible = true;
        LabelTotal.Visible = true;

        // Only clear LabelCurrent text when there are no files; OpenImage handles setting it when files exist
        if (totalImages == 0)
        {
            LabelCurrent.Text = string.Empty;
        }

        // Play sound notification if a status message is provided
        if (!string.IsNullOrEmpty(status))
        {
            try
            {
                using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(@"C:\Windows\Media\Windows Balloon.wav"))
                {
                    // Mono loads and plays on another thread, where a missing file would end the
                    // program; it is found missing here instead, so the beep below plays.
                    if (!File.Exists(player.SoundLocation))
                    {
                        throw new FileNotFoundException(null, player.SoundLocation);
                    }
                    player.Play();
                }
            }
            catch
            {
                // Fallback to system beep if sound file not found
                System.Media.SystemSounds.Beep.Play();
            }
        }
    }

    /// <summary>
    /// Enables the navigation buttons only when the queue has entries, and shows the current name
    /// with a 1-based position: index 2 of 7 entries reads 'File: 3/7'.
    /// </summary>
    private void UpdateQueueStatus()
    {
        bool hasItems = _fileList.Count > 0;
        BtnBeginning.Enabled = hasItems;
        BtnPrevious.Enabled = hasItems;
        BtnRandomImage.Enabled = hasItems;
        BtnNext.Enabled = hasItems;
        BtnEnd.Enabled = hasItems;

        if (hasItems && _filePlace >= 0 && _filePlace < _fileList.Count)
        {
            var currentFile = _fileList[_filePlace];
            var filePosition = _filePlace + 1;
            var totalFiles = _fileList.Count;
            LabelCurrent.Text = currentFile;
            LabelPosition.Text = $"File: {filePosition}/{totalFiles}";
        }
        else
        {
            LabelCurrent.Text = string.Empty;
            LabelPosition.Text = string.Empty;
        }
    }

    /// <summary>
    /// Rebuilds the saved-folder menu from the paths FileIndexManager returns, trimming each and
    /// skipping blank ones. Each item's text is the folder path that CMSPaths_ItemClicked loads.
    /// </summary>
    private async Task LoadContextMenuAsync()
    {
        CMSPaths.Items.Clear();
        using (AppDbContext dbContext = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager fileManager = new FileIndexManager(dbContext);
            var paths = await fileManager.GetFilePathsAsync();
            foreach (var path in paths)
            {
                string visiblePath = path.Trim();
                if (string.IsNullOrWhiteSpace(visiblePath))
                {
                    continue;
                }
                this.CMSPaths.Items.Add(visiblePath);
            }
        }
    }

    /// <summary>
    /// Saves the queue for the current folder together with the folder listing, or an empty array
    /// before any listing, then reports the save in the status bar.
    /// </summary>
    private async Task StoreFileListInDatabaseAsync()
    {
        using (AppDbContext context = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager manager = new FileIndexManager(context);
            await manager.StoreRandomIndicesAsync(_currentFolder, _fileList, _files == null ? Array.Empty<FileInfo>() : _files);
        }
        UpdateLabels("Files Saved!");
    }

    /// <summary>
    /// Replaces the queue with the one saved for the current folder, keeping only names that still
    /// exist. Existence is checked case-insensitively against the listing, or on disk when the
    /// listing is empty. If any names were dropped, the pruned queue is saved back. A non-empty
    /// queue gets a random current index.
    /// </summary>
    private async Task LoadFileListFromDatabaseAsync()
    {
        _fileList = new List<string>();
        using (AppDbContext context = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager manager = new FileIndexManager(context);
            var savedFiles = await manager.GetRandomFilesAsync(_currentFolder);

            HashSet<string>? currentFiles = null;
            if (_files != null && _files.Length > 0)
            {
                currentFiles = new HashSet<string>(_files.Select(f => f.Name), System.StringComparer.OrdinalIgnoreCase);
            }

            int missingCount = 0;
            foreach (string file in savedFiles)
            {
                bool existsCheck;
                if (currentFiles != null)
                {
                    existsCheck = currentFiles.Contains(file);
                }
                else
                {
                    existsCheck = File.Exists(Path.Combine(_currentFolder, file));
                }

                if (existsCheck)
                {
                    _fileList.Add(file);
                }
                else
                {
                    missingCount++;
                }
            }

            if (missingCount > 0)
            {
                // Save updated list without the missing files to the database so the UI and DB stay in sync
                await manager.StoreRandomIndicesAsync(_currentFolder, _fileList, _files == null ? Array.Empty<FileInfo>() : _files);
                // Example: a saved list [a, b, c] with b deleted gives the queue [a, c] and the
                // message 'Removed 1 missing file from database'; two missing files give 'files'.
                UpdateLabels($"Removed {missingCount} missing file{(missingCount > 1 ? "s" : "")} from database");
            }
        }

        if (_fileList.Count > 0)
        {
            _filePlace = _random.Next(0, _fileList.Count);
        }
    }

    /// <summary>
    /// Asks first. On Yes, the saved queue is cleared in the database and in memory, and one random
    /// file starts a new queue.
    /// </summary>
    private async Task ClearFileListFromDatabaseAsync()
    {
        if (BetterMessageBox.Show("Are you sure you want to clear the saved image list?", "Clear Images", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
        {
            return;
        }
        using (AppDbContext context = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager manager = new FileIndexManager(context);
            await manager.ClearRandomIndicesAsync(_currentFolder);
        }
        _fileList = new List<string>();
        GetRandomFile();
        // Runs after GetRandomFile, because its OpenImage call would otherwise overwrite this
        // status.
        UpdateLabels("Files Cleared!");
    }

    /// <summary>
    /// True when the in-memory queue differs from the stored one in content or order, using
    /// ordinal, case-sensitive string equality: a stored [a, b] and a queue [b, a] count as
    /// unsaved.
    /// </summary>
    private async Task<bool> ShouldSaveAsync()
    {
        bool save = false;
        using (AppDbContext context = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager manager = new FileIndexManager(context);
            var storedList = await manager.GetRandomFilesAsync(_currentFolder);
            save = _fileList.SequenceEqual(storedList) == false;
        }
        return save;
    }

    /// <summary>
    /// Returns false only when the user cancels. Nothing is asked when no folder is loaded, the
    /// queue is empty, or the queue matches the database. Yes saves before returning true; No
    /// returns true without saving.
    /// </summary>
    private async Task<bool> PromptToSaveCurrentFolderChangesAsync(string promptMessage, string title)
    {
        if (string.IsNullOrEmpty(_currentFolder) || _fileList.Count == 0)
        {
            return true;
        }

        if (!await ShouldSaveAsync())
        {
            return true;
        }

        DialogResult result = BetterMessageBox.Show(promptMessage, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (result == DialogResult.Cancel)
        {
            return false;
        }

        if (result == DialogResult.Yes)
        {
            await StoreFileListInDatabaseAsync();
        }

        return true;
    }

    /// <summary>
    /// Asks whether to save before closing and records the answer in _skipNextCloseSavePrompt. No
    /// sets the flag, so FormClosing does not ask again. Yes saves and clears it, after which
    /// FormClosing finds the queue matching the database. Cancel clears it.
    /// </summary>
    private async Task<DialogResult> PromptToSaveBeforeCloseAsync()
    {
        if (string.IsNullOrEmpty(_currentFolder) || _fileList.Count == 0)
        {
            _skipNextCloseSavePrompt = false;
            return DialogResult.No;
        }

        if (!await ShouldSaveAsync())
        {
            _skipNextCloseSavePrompt = false;
            return DialogResult.No;
        }

        DialogResult result = BetterMessageBox.Show("There are images you did not save, would you like to save before closing?", "Save Images", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
            await StoreFileListInDatabaseAsync();
            _skipNextCloseSavePrompt = false;
            return DialogResult.Yes;
        }

        if (result == DialogResult.No)
        {
            _skipNextCloseSavePrompt = true;
            return DialogResult.No;
        }

        _skipNextCloseSavePrompt = false;
        return DialogResult.Cancel;
    }

    /// <summary>
    /// Decides whether Escape may close the form. With nothing unsaved it shows a plain Yes/No
    /// confirmation; otherwise it shows the save prompt, where Yes and No both allow closing and
    /// Cancel does not.
    /// </summary>
    private async Task<bool> PromptToCloseApplicationAsync()
    {
        bool hasUnsavedWork = !(string.IsNullOrEmpty(_currentFolder) || _fileList.Count == 0);
        if (hasUnsavedWork)
        {
            hasUnsavedWork = await ShouldSaveAsync();
        }

        if (!hasUnsavedWork)
        {
            _skipNextCloseSavePrompt = false;
            return BetterMessageBox.Show("Are you sure you want to close the application?", "Close Application", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        DialogResult result = await PromptToSaveBeforeCloseAsync();
        return result != DialogResult.Cancel;
    }

    private async Task<DialogResult> PromptToCloseApplicationOldAsync()
    {
        bool hasUnsavedWork = !(string.IsNullOrEmpty(_currentFolder) || _fileList.Count == 0);
        if (hasUnsavedWork)
        {
            hasUnsavedWork = await ShouldSaveAsync();
        }

        if (!hasUnsavedWork)
        {
            _skipNextCloseSavePrompt = false;
            return BetterMessageBox.Show("Are you sure you want to close the application?", "Close Application", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        return await PromptToSaveBeforeCloseAsync();
    }
    /// <summary>
    /// Entering full screen saves the window state, border, size, location and tree visibility,
    /// then makes the form borderless and top-most over the screen it is on. Leaving restores those
    /// values and shows the panels again.
    /// </summary>
    private void ToggleFullscreen()
    {
        if (_isFullscreen == false)
        {
            // Enter fullscreen
            _previousWindowState = WindowState;
            _previousBorderStyle = FormBorderStyle;
            _previousSize = Size;
            _previousLocation = Location;
            _previousPanel1Collapsed = SplitterMain.Panel1Collapsed;

            FormBorderStyle = FormBorderStyle.None;
            // The form leaves the maximized state first so that the screen-sized Bounds set below
            // take effect.
            WindowState = FormWindowState.Normal;

            var currentScreen = Screen.FromControl(this);
            Bounds = currentScreen.Bounds;
            TopMost = true;

            FolderBarPanel.Visible = false;

            var isVideoMode = VideoViewVLC.Visible && _mediaPlayer != null;
            PanelStatusBar.Visible = !isVideoMode; // in fullscreen hide status bar to save permanent space
            ButtonsPanel.Visible = false;

            SplitterMain.Panel1Collapsed = true;
            
            // The panel is hidden on entry; ControlsHideTimer_Tick reveals it near the bottom
            // edge.
            VideoControlPanel.Visible = false;
            _isFullscreen = true;
            _cursorHideTimer?.Start();
            _controlsHideTimer?.Start();
            // Seeds the position so the first cursor tick compares against where the mouse was on
            // entry.
            _lastMousePosition = Cursor.Position;
        }
        else
        {
            // Exit fullscreen
            FormBorderStyle = _previousBorderStyle;
            WindowState = _previousWindowState;
            Size = _previousSize;
            Location = _previousLocation;
            TopMost = false;

            FolderBarPanel.Visible = true;
            PanelStatusBar.Visible = true;
            ButtonsPanel.Visible = true;
            SplitterMain.Panel1Collapsed = _previousPanel1Collapsed;
            
            // On leaving full screen, the panel is shown for a video or an active GIF progress
            // display.
            VideoControlPanel.Visible = (VideoViewVLC.Visible || _isGifProgressMode);
            _isFullscreen = false;
            _cursorHideTimer?.Stop();
            _controlsHideTimer?.Stop();
            
            // Show cursor when exiting fullscreen
            if (!_cursorVisible)
            {
                Cursor.Show();
                _cursorVisible = true;
            }
        }
    }


    private void WebViewRandom_DoubleClick(object? sender, EventArgs e)
    {
        ToggleFullscreen();
    }

    /// <summary>
    /// Marks Escape as not an input key for the browser control, so it goes to the form's key
    /// handling instead.
    /// </summary>
    private void WebViewRandom_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            e.IsInputKey = false;
        }
    }

    /// <summary>Forwards Left/Right arrow presses inside the web page to the form for navigation.</summary>
    private async Task EnsureWebViewKeyHookAsync()
    {
        // Runs once. The script is registered to run on every document created from now on,
        // including pages loaded by NavigateToString. In each page it swallows Left and Right
        // keydowns and posts them as 'key:ArrowLeft' or 'key:ArrowRight'.
        if (_webViewAcceleratorKeyHooked || WebViewRandom.CoreWebView2 == null)
        {
            return;
        }

        await WebViewRandom.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(
            "window.addEventListener('keydown', function(e) {" +
            "  if (e.key === 'ArrowLeft' || e.key === 'ArrowRight') {" +
            "    e.preventDefault();" +
            "    window.chrome.webview.postMessage('key:' + e.key);" +
            "  }" +
            "});");
        WebViewRandom.WebMessageReceived += WebViewRandom_WebMessageReceived;
        _webViewAcceleratorKeyHooked = true;
    }

    /// <summary>
    /// Steps through the queue with wrap-around, like PageUp and PageDown, for arrow keys pressed
    /// inside the page. Messages are ignored while a video is shown or the queue is empty.
    /// </summary>
    private void WebViewRandom_WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        if (_fileList.Count == 0 || VideoViewVLC.Visible)
        {
            return;
        }

        string message = e.TryGetWebMessageAsString();
        if (message == "key:ArrowLeft")
        {
            _filePlace--;
            if (_filePlace < 0)
            {
                _filePlace = _fileList.Count - 1;
            }
            OpenImage();
        }
        else if (message == "key:ArrowRight")
        {
            _filePlace++;
            if (_filePlace > _fileList.Count - 1)
            {
                _filePlace = 0;
            }
            OpenImage();
        }
    }

    /// <summary>
    /// Opens the gallery over the queue saved in the database, not the in-memory one. The folder is
    /// the current one or, failing that, the text-box path, and it is loaded first if it differs or
    /// has no listing yet. Only supported names that still exist are passed, and the current entry
    /// is offered as the initial selection.
    /// </summary>
    private async Task OpenGalleryForCurrentFolderAsync()
    {
        string folderPath = !string.IsNullOrWhiteSpace(_currentFolder)
            ? _currentFolder
            : TextBoxFolder.Text.Trim();

        if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
        {
            BetterMessageBox.Show("Please select a valid folder before opening Gallery.", "Gallery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        if (!_currentFolder.Equals(folderPath, StringComparison.OrdinalIgnoreCase) || _files == null)
        {
            TextBoxFolder.Text = folderPath;
            if (!await LoadFilesAsync())
            {
                return;
            }
        }

        var databaseFileNames = await GetSavedFileListForFolderAsync(_currentFolder);
        var mediaPaths = databaseFileNames
            .Where(fileName => IsSupportedMediaFile(Path.GetExtension(fileName)))
            .Select(fileName => Path.Combine(_currentFolder, fileName))
            .Where(File.Exists)
            .ToList();

        if (mediaPaths.Count == 0)
        {
            BetterMessageBox.Show("No saved media files found in the database for the current folder.", "Gallery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Only one gallery is kept open, so any existing one is closed before the new one is
        // built.
        if (_galleryForm != null && !_galleryForm.IsDisposed)
        {
            _galleryForm.Close();
        }

        var supportedFileExtensions = new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp", ".bmp", ".svg", ".tiff", ".tif", ".ico", ".mp4", ".webm", ".avi", ".wmv", ".mov", ".mkv", ".flv", ".m4v", ".mpg", ".mpeg" };
        string? selectedMediaPath = (_filePlace >= 0 && _filePlace < _fileList.Count)
            ? Path.Combine(_currentFolder, _fileList[_filePlace])
            : null;

        var request = new GalleryFormRequest(folderPath, mediaPaths, supportedFileExtensions, selectedMediaPath);
        _galleryForm = new GalleryForm(request);
        _galleryForm.FormClosed += GalleryForm_FormClosed;
        _galleryForm.Show(this);
    }

    private async Task<List<string>> GetSavedFileListForFolderAsync(string folderPath)
    {
        using (AppDbContext context = _dbContextFactory.CreateDbContext())
        {
            FileIndexManager manager = new FileIndexManager(context);
            return await manager.GetRandomFilesAsync(folderPath);
        }
    }

    /// <summary>
    /// An OK result with a selected path jumps the main viewer to that file. Either way the field
    /// is cleared and focus returns to this form.
    /// </summary>
    private void GalleryForm_FormClosed(object? sender, FormClosedEventArgs e)
    {
        var galleryForm = sender as GalleryForm;
        if (galleryForm != null && galleryForm.DialogResult == DialogResult.OK && !string.IsNullOrWhiteSpace(galleryForm.SelectedMediaPath))
        {
            OpenGallerySelectionInMainViewer(galleryForm.SelectedMediaPath);
        }

        _galleryForm = null;
        Activate();
        RandomButton.Focus();
    }

    /// <summary>
    /// Looks up the chosen file by name, case-insensitively, in the in-memory queue. The gallery
    /// lists the saved queue, so a name that was saved but has since left the queue gets a message
    /// instead.
    /// </summary>
    private void OpenGallerySelectionInMainViewer(string selectedMediaPath)
    {
        string selectedFileName = Path.GetFileName(selectedMediaPath);
        if (string.IsNullOrWhiteSpace(selectedFileName))
        {
            return;
        }

        int selectedIndex = _fileList.FindIndex(fileName => fileName.Equals(selectedFileName, StringComparison.OrdinalIgnoreCase));
        if (selectedIndex < 0)
        {
            BetterMessageBox.Show("The selected gallery item is no longer in the saved list for this folder.", "Gallery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        _filePlace = selectedIndex;
        OpenImage();
        Activate();
    }
}
