/*
 * Shows a list of media files as a scrollable grid of tiles and lets the user pick one.
 * Double-clicking a tile sets SelectedMediaPath and closes with DialogResult.OK. BindGallery
 * filters the request's files, rebuilds tiles that start with placeholder images, and restarts a
 * debounce timer; scrolling and resizing also restart that timer. When the timer fires, thumbnail
 * loads are scheduled for tiles in a buffered view area. Loads run on the thread pool through the
 * thumbnail cache, at most three at a time, and the images are applied on the UI thread.
 * Case-insensitive path sets keep a path from being requested again while it is scheduled, loaded
 * or failed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RandomFileWatch
{
    public class GalleryForm : Form
    {
        private const int TileWidth = 180;
        private const int TileHeight = 150;
        private static readonly Size ThumbnailSize = new Size(160, 100);

        private readonly GalleryFormRequest _request;
        private readonly List<string> _displayFiles = new List<string>();
        /// <summary>
        /// Supplies thumbnails, and its hit, miss, generation and failure counters feed the status
        /// label. Each bind resets its stats and cleans it for the current folder.
        /// </summary>
        private readonly ThumbnailCacheService _thumbnailCache = new ThumbnailCacheService(null, 3000);
        /// <summary>
        /// Lets a finished load find the PictureBox for its path. The tile's Disposed handler
        /// removes the entry, so a result that arrives after a refresh finds nothing and is
        /// dropped.
        /// </summary>
        private readonly Dictionary<string, PictureBox> _previewByPath = new Dictionary<string, PictureBox>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Paths with a load in flight; the entry is removed in the load's finally block whatever
        /// the outcome.
        /// </summary>
        private readonly HashSet<string> _scheduledPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Paths whose load threw. They are skipped by scheduling until the next bind clears the
        /// set.
        /// </summary>
        private readonly HashSet<string> _failedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _loadedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Caps concurrent thumbnail generations at three; extra loads wait here on the bind's
        /// cancellation token.
        /// </summary>
        private readonly SemaphoreSlim _thumbnailConcurrency = new SemaphoreSlim(3);

        /// <summary>
        /// Replaced on every bind. Cancelling the old source stops queued loads and makes finished
        /// ones discard their image.
        /// </summary>
        private CancellationTokenSource _thumbnailLoadCts;
        private System.Windows.Forms.Timer _viewportScheduleTimer;
        /// <summary>
        /// Kept so the previous tile's highlight can be reset when another is selected.
        /// </summary>
        private Panel _selectedTile;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel TopPanel;
        private Label LabelFolderPath;
        private Button BtnRefresh;
        private Button BtnClose;
        private FlowLayoutPanel FlowThumbnails;
        private TableLayoutPanel StatusPanel;
        private Label LabelItemCount;
        private Label LabelCacheStatus;

        public string SelectedMediaPath { get; private set; }

        /// <summary>
        /// Builds a request with no extension filter and no initial selection.
        /// </summary>
        public GalleryForm(string folderPath, IReadOnlyList<string> mediaFiles)
            : this(new GalleryFormRequest(folderPath, mediaFiles, null, null))
        {
        }

        /// <summary>
        /// InitializeComponent must run before the event hooks and BindGallery, because both use
        /// FlowThumbnails and the labels it creates.
        /// </summary>
        public GalleryForm(GalleryFormRequest request)
        {
            _request = request;

            InitializeComponent();

            // A 120 ms one-shot debounce: bursts of scroll or resize events collapse into one
            // scheduling pass.
            _viewportScheduleTimer = new System.Windows.Forms.Timer { Interval = 120 };
            _viewportScheduleTimer.Tick += ViewportScheduleTimer_Tick;
            FlowThumbnails.Scroll += FlowThumbnails_ViewChanged;
            FlowThumbnails.Resize += FlowThumbnails_ViewChanged;

            BindGallery();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _thumbnailLoadCts?.Cancel();
            _thumbnailLoadCts?.Dispose();
            _viewportScheduleTimer?.Stop();
            _viewportScheduleTimer?.Dispose();
            _thumbnailConcurrency.Dispose();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Cancel and replace the token first, so loads from the previous bind cannot write into
        /// the new tiles. Then clear the tracking state and rebuild everything.
        /// </summary>
        private void BindGallery()
        {
            _thumbnailLoadCts?.Cancel();
            _thumbnailLoadCts?.Dispose();
            _thumbnailLoadCts = new CancellationTokenSource();
            _previewByPath.Clear();
            _scheduledPaths.Clear();
            _failedPaths.Clear();
            _loadedPaths.Clear();
            LabelFolderPath.Text = _request.FolderPath;

            // The query is deferred, so File.Exists runs when AddRange enumerates it. Missing
            // files are dropped at every bind, including a refresh.
            var filtered = _request.SavedMediaFiles.Where(File.Exists);
            if (_request.SupportedExtensions != null && _request.SupportedExtensions.Count > 0)
            {
                // Path.GetExtension keeps the leading dot, for example ".jpg". Whether case
                // matters depends on the comparer of the supplied collection.
                filtered = filtered.Where(path => _request.SupportedExtensions.Contains(Path.GetExtension(path)));
            }

            _displayFiles.Clear();
            // Removes case-insensitive duplicates and keeps the first occurrence in its original
            // order.
            _displayFiles.AddRange(filtered.Distinct(StringComparer.OrdinalIgnoreCase));
            _thumbnailCache.ResetStats();
            _thumbnailCache.CleanupForSourceFolder(_request.FolderPath);
            RenderTiles();

            if (!string.IsNullOrWhiteSpace(_request.InitialSelectedFile))
            {
                // Must follow RenderTiles, since it searches the tiles it created. A path that was
                // filtered out selects nothing.
                SelectTileByPath(_request.InitialSelectedFile);
            }

            // Loads do not start here; they start only when the debounce timer fires.
            RequestVisibleThumbnailSchedule();
        }

        private void RenderTiles()
        {
            // The list is copied first because disposing a child removes it from Controls during
            // enumeration. Each dispose also runs the tile's Disposed handler.
            foreach (Control control in FlowThumbnails.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            FlowThumbnails.Controls.Clear();

            foreach (var filePath in _displayFiles)
            {
                var tile = CreateTile(filePath);
                FlowThumbnails.Controls.Add(tile);
            }

            LabelItemCount.Text = $"Items: {_displayFiles.Count}";
            UpdateCacheStatusText();
        }

        private Panel CreateTile(string filePath)
        {
            var tile = new Panel
            {
                Width = TileWidth,
                Height = TileHeight,
                Margin = new Padding(8),
                BackColor = Color.FromArgb(55, 55, 55),
                BorderStyle = BorderStyle.FixedSingle,
                Tag = filePath
            };

            var preview = new PictureBox
            {
                Dock = DockStyle.Top,
                Height = 108,
                BackColor = Color.FromArgb(45, 45, 45),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = CreatePlaceholderThumbnail(),
                Tag = filePath
            };

            var caption = new Label
            {
                Dock = DockStyle.Fill,
                AutoEllipsis = true,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                Text = Path.GetFileName(filePath),
                Tag = filePath
            };
            // Registered for ApplyThumbnail. With duplicates removed in BindGallery, each path
            // maps to one preview.
            _previewByPath[filePath] = preview;

            tile.Click += Tile_Click;
            tile.DoubleClick += Tile_DoubleClick;
            preview.Click += Tile_Click;
            preview.DoubleClick += Tile_DoubleClick;
            caption.Click += Tile_Click;
            caption.DoubleClick += Tile_DoubleClick;

            // Caption is added before preview. Docking runs in reverse order of addition, so the
            // Top preview takes its 108 px first and the Fill caption gets the rest.
            tile.Controls.Add(caption);
            tile.Controls.Add(preview);
            // Removes the tile's map and loaded entries and disposes whichever image the preview
            // holds, placeholder or thumbnail.
            tile.Disposed += (_, _) =>
            {
                if (tile.Tag is string path)
                {
                    _previewByPath.Remove(path);
                    _loadedPaths.Remove(path);
                }

                preview.Image?.Dispose();
            };
            return tile;
        }

        /// <summary>
        /// Creates a new bitmap for every tile because each tile disposes its own image.
        /// </summary>
        private Image CreatePlaceholderThumbnail()
        {
            var bitmap = new Bitmap(ThumbnailSize.Width, ThumbnailSize.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.FromArgb(40, 40, 40));
                using var brush = new SolidBrush(Color.WhiteSmoke);
                using var font = new Font("Segoe UI", 9f, FontStyle.Bold, GraphicsUnit.Point);
                var text = "...";
                var size = graphics.MeasureString(text, font);
                // Centers the text. For example, a 20 px wide measurement gives x = (160 - 20) / 2
                // = 70.
                graphics.DrawString(text, font, brush, (ThumbnailSize.Width - size.Width) / 2f, (ThumbnailSize.Height - size.Height) / 2f);
            }

            return bitmap;
        }

        private void FlowThumbnails_ViewChanged(object sender, EventArgs e)
        {
            RequestVisibleThumbnailSchedule();
        }

        /// <summary>
        /// Stop then Start restarts the interval, so each view change pushes the scheduling pass
        /// 120 ms further out.
        /// </summary>
        private void RequestVisibleThumbnailSchedule()
        {
            _viewportScheduleTimer?.Stop();
            _viewportScheduleTimer?.Start();
        }

        private void ViewportScheduleTimer_Tick(object sender, EventArgs e)
        {
            // Stopped at once so the timer acts as a single delayed call.
            _viewportScheduleTimer?.Stop();
            ScheduleVisibleThumbnailLoads();
        }

        private void ScheduleVisibleThumbnailLoads()
        {
            // A 220 px margin on every side also loads tiles just outside the visible area.
            var visibleBounds = GetVisibleBoundsWithBuffer(220);
            // Nullable copy of the token; if there is no source, nothing is scheduled.
            var token = _thumbnailLoadCts?.Token;
            if (token == null)
            {
                return;
            }

            foreach (var panel in FlowThumbnails.Controls.OfType<Panel>())
            {
                if (!panel.Bounds.IntersectsWith(visibleBounds))
                {
                    continue;
                }

                // Skips tiles with no path and paths already scheduled, loaded or failed.
                if (panel.Tag is not string filePath || _failedPaths.Contains(filePath) || _scheduledPaths.Contains(filePath) || _loadedPaths.Contains(filePath))
                {
                    continue;
                }

                _scheduledPaths.Add(filePath);
                // Runs without being awaited; LoadThumbnailAsync catches its own failures.
                _ = LoadThumbnailAsync(filePath, token.Value);
            }
        }

        private Rectangle GetVisibleBoundsWithBuffer(int buffer)
        {
            // AutoScrollPosition is negative when scrolled. Scrolled down 300 px, Y is -300 and
            // visibleTop is 300; with a 220 buffer the rectangle starts at 80 and is client height
            // + 440 tall.
            var visibleLeft = -FlowThumbnails.AutoScrollPosition.X;
            var visibleTop = -FlowThumbnails.AutoScrollPosition.Y;
            return new Rectangle(
                visibleLeft - buffer,
                visibleTop - buffer,
                FlowThumbnails.ClientSize.Width + (buffer * 2),
                FlowThumbnails.ClientSize.Height + (buffer * 2));
        }

        private async Task LoadThumbnailAsync(string filePath, CancellationToken cancellationToken)
        {
            // WaitAsync can throw on cancellation before the slot is taken, so the slot is
            // released only when it was acquired.
            bool acquired = false;
            try
            {
                await _thumbnailConcurrency.WaitAsync(cancellationToken);
                acquired = true;
                // The cache generates the thumbnail on the thread pool. The token only prevents
                // the work from starting; it does not abort generation already running.
                var image = await Task.Run(() => _thumbnailCache.GetOrCreateThumbnail(filePath, ThumbnailSize), cancellationToken);

                // Cancelled during generation (a refresh or close), so the image is disposed
                // instead of shown.
                if (cancellationToken.IsCancellationRequested)
                {
                    image.Dispose();
                    return;
                }

                // Control updates must happen on the UI thread. BeginInvoke queues ApplyThumbnail
                // when this code runs on another thread.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() => ApplyThumbnail(filePath, image)));
                    return;
                }

                ApplyThumbnail(filePath, image);
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            catch
            {
                // Any other exception, from the cache or from applying the image, marks the path
                // failed.
                _failedPaths.Add(filePath);
            }
            finally
            {
                _scheduledPaths.Remove(filePath);
                if (acquired)
                {
                    _thumbnailConcurrency.Release();
                }

                // The status label is refreshed after every attempt, unless the form is already
                // disposed.
                if (!IsDisposed)
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new Action(UpdateCacheStatusText));
                    }
                    else
                    {
                        UpdateCacheStatusText();
                    }
                }
            }
        }

        /// <summary>
        /// If the tile is gone or disposed, the new image is disposed so it is not leaked.
        /// Otherwise it replaces the placeholder, the old image is disposed, and the path is marked
        /// loaded.
        /// </summary>
        private void ApplyThumbnail(string filePath, Image image)
        {
            if (!_previewByPath.TryGetValue(filePath, out var preview) || preview.IsDisposed)
            {
                image.Dispose();
                return;
            }

            image.Tag = filePath;
            var old = preview.Image;
            preview.Image = image;
            old?.Dispose();
            _loadedPaths.Add(filePath);
        }

        private void UpdateCacheStatusText()
        {
            // HitRatio is shown as a whole percentage, and the average generation time with one
            // decimal.
            LabelCacheStatus.Text =
                $"Cache H:{_thumbnailCache.HitCount} M:{_thumbnailCache.MissCount} G:{_thumbnailCache.GeneratedCount} F:{_thumbnailCache.FailedCount} " +
                $"Hit%:{_thumbnailCache.HitRatio:P0} AvgGen:{_thumbnailCache.AverageGenerationDurationMs:F1}ms";
        }

        /// <summary>
        /// Tile, preview and caption all carry the path in Tag, so a click on any of them selects
        /// the same tile.
        /// </summary>
        private void Tile_Click(object sender, EventArgs e)
        {
            if (sender is not Control control || control.Tag is not string filePath)
            {
                return;
            }

            SelectTileByPath(filePath);
        }

        /// <summary>
        /// Selects the tile, records the path as the result, and closes with OK.
        /// </summary>
        private void Tile_DoubleClick(object sender, EventArgs e)
        {
            if (sender is not Control control || control.Tag is not string filePath)
            {
                return;
            }

            SelectTileByPath(filePath);
            SelectedMediaPath = filePath;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Linear, case-insensitive search over the tiles. An unknown path leaves the current
        /// selection and SelectedMediaPath unchanged.
        /// </summary>
        private void SelectTileByPath(string filePath)
        {
            var panel = FlowThumbnails.Controls
                .OfType<Panel>()
                .FirstOrDefault(panel => string.Equals(panel.Tag as string, filePath, StringComparison.OrdinalIgnoreCase));

            if (panel == null)
            {
                return;
            }

            if (_selectedTile != null)
            {
                // Restores the default tile color set in CreateTile.
                _selectedTile.BackColor = Color.FromArgb(55, 55, 55);
            }

            _selectedTile = panel;
            _selectedTile.BackColor = Color.FromArgb(80, 80, 80);
            SelectedMediaPath = filePath;
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            BindGallery();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before its child controls. Ctrl+X (without
        /// Shift) opens the shortcuts dialog, Escape closes, and Ctrl+Shift+Up maximizes.
        /// </summary>
        private void GalleryForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && e.KeyCode == Keys.X)
            {
                e.Handled = true;
                using var shortcutsForm = new KeyboardCommandsForm();
                shortcutsForm.ShowDialog(this);
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
                return;
            }

            if (e.Control && e.Shift && e.KeyCode == Keys.Up)
            {
                WindowState = FormWindowState.Maximized;
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Fill panel is added before the status and top panels, so the Bottom and Top panels
        /// are docked first and the thumbnails fill the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            TopPanel = new TableLayoutPanel();
            LabelFolderPath = new Label();
            BtnRefresh = new Button();
            BtnClose = new Button();
            FlowThumbnails = new FlowLayoutPanel();
            StatusPanel = new TableLayoutPanel();
            LabelItemCount = new Label();
            LabelCacheStatus = new Label();
            TopPanel.SuspendLayout();
            StatusPanel.SuspendLayout();
            SuspendLayout();
            // 
            // TopPanel
            // 
            TopPanel.BackColor = Color.FromArgb(32, 32, 32);
            TopPanel.ColumnCount = 3;
            TopPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            TopPanel.ColumnStyles.Add(new ColumnStyle());
            TopPanel.ColumnStyles.Add(new ColumnStyle());
            TopPanel.Controls.Add(LabelFolderPath, 0, 0);
            TopPanel.Controls.Add(BtnRefresh, 1, 0);
            TopPanel.Controls.Add(BtnClose, 2, 0);
            TopPanel.Dock = DockStyle.Top;
            TopPanel.Location = new Point(0, 0);
            TopPanel.Name = "TopPanel";
            TopPanel.RowCount = 1;
            TopPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            TopPanel.Size = new Size(1100, 48);
            TopPanel.TabIndex = 0;
            // 
            // LabelFolderPath
            // 
            LabelFolderPath.Anchor = AnchorStyles.Left;
            LabelFolderPath.AutoEllipsis = true;
            LabelFolderPath.AutoSize = true;
            LabelFolderPath.ForeColor = Color.White;
            LabelFolderPath.Location = new Point(10, 13);
            LabelFolderPath.Margin = new Padding(10, 0, 10, 0);
            LabelFolderPath.Name = "LabelFolderPath";
            LabelFolderPath.Size = new Size(97, 20);
            LabelFolderPath.TabIndex = 0;
            LabelFolderPath.Text = "Folder Path...";
            // 
            // BtnRefresh
            // 
            BtnRefresh.Anchor = AnchorStyles.Right;
            BtnRefresh.BackColor = Color.FromArgb(55, 55, 55);
            BtnRefresh.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
            BtnRefresh.FlatStyle = FlatStyle.Flat;
            BtnRefresh.ForeColor = Color.White;
            BtnRefresh.Location = new Point(900, 9);
            BtnRefresh.Margin = new Padding(3, 3, 8, 3);
            BtnRefresh.Name = "BtnRefresh";
            BtnRefresh.Size = new Size(95, 30);
            BtnRefresh.TabIndex = 1;
            BtnRefresh.Text = "?? Refresh";
            BtnRefresh.UseVisualStyleBackColor = false;
            BtnRefresh.Click += BtnRefresh_Click;
            // 
            // BtnClose
            // 
            BtnClose.Anchor = AnchorStyles.Right;
            BtnClose.BackColor = Color.FromArgb(55, 55, 55);
            BtnClose.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
            BtnClose.FlatStyle = FlatStyle.Flat;
            BtnClose.ForeColor = Color.White;
            BtnClose.Location = new Point(1003, 9);
            BtnClose.Margin = new Padding(0, 3, 10, 3);
            BtnClose.Name = "BtnClose";
            BtnClose.Size = new Size(87, 30);
            BtnClose.TabIndex = 2;
            BtnClose.Text = "? Close";
            BtnClose.UseVisualStyleBackColor = false;
            BtnClose.Click += BtnClose_Click;
            // 
            // FlowThumbnails
            // 
            FlowThumbnails.AutoScroll = true;
            FlowThumbnails.BackColor = Color.FromArgb(32, 32, 32);
            FlowThumbnails.Dock = DockStyle.Fill;
            FlowThumbnails.Location = new Point(0, 48);
            FlowThumbnails.Name = "FlowThumbnails";
            FlowThumbnails.Padding = new Padding(8);
            FlowThumbnails.Size = new Size(1100, 614);
            FlowThumbnails.TabIndex = 1;
            // 
            // StatusPanel
            // 
            StatusPanel.BackColor = Color.FromArgb(32, 32, 32);
            StatusPanel.ColumnCount = 2;
            StatusPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            StatusPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            StatusPanel.Controls.Add(LabelItemCount, 0, 0);
            StatusPanel.Controls.Add(LabelCacheStatus, 1, 0);
            StatusPanel.Dock = DockStyle.Bottom;
            StatusPanel.Location = new Point(0, 662);
            StatusPanel.Name = "StatusPanel";
            StatusPanel.RowCount = 1;
            StatusPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            StatusPanel.Size = new Size(1100, 38);
            StatusPanel.TabIndex = 2;
            // 
            // LabelItemCount
            // 
            LabelItemCount.Anchor = AnchorStyles.Left;
            LabelItemCount.AutoSize = true;
            LabelItemCount.ForeColor = Color.White;
            LabelItemCount.Location = new Point(10, 9);
            LabelItemCount.Margin = new Padding(10, 0, 3, 0);
            LabelItemCount.Name = "LabelItemCount";
            LabelItemCount.Size = new Size(61, 20);
            LabelItemCount.TabIndex = 0;
            LabelItemCount.Text = "Items: 0";
            // 
            // LabelCacheStatus
            // 
            LabelCacheStatus.Anchor = AnchorStyles.Right;
            LabelCacheStatus.AutoSize = true;
            LabelCacheStatus.ForeColor = Color.White;
            LabelCacheStatus.Location = new Point(984, 9);
            LabelCacheStatus.Margin = new Padding(3, 0, 10, 0);
            LabelCacheStatus.Name = "LabelCacheStatus";
            LabelCacheStatus.Size = new Size(106, 20);
            LabelCacheStatus.TabIndex = 1;
            LabelCacheStatus.Text = "Cache: pending";
            // 
            // GalleryForm
            // 
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(32, 32, 32);
            ClientSize = new Size(1100, 700);
            Controls.Add(FlowThumbnails);
            Controls.Add(StatusPanel);
            Controls.Add(TopPanel);
            ForeColor = Color.White;
            KeyPreview = true;
            MinimumSize = new Size(900, 600);
            Name = "GalleryForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Gallery";
            KeyDown += GalleryForm_KeyDown;
            TopPanel.ResumeLayout(false);
            TopPanel.PerformLayout();
            StatusPanel.ResumeLayout(false);
            StatusPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
