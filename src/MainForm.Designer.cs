using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms;
namespace RandomFileWatch;
partial class MainForm
{
    private TableLayoutPanel FolderBarPanel;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        SplitterMain = new SplitContainer();
        FolderTreeView = new TreeView();
        MediaContainer = new Panel();
        WebViewRandom = new Microsoft.Web.WebView2.WinForms.WebView2();
        VideoOverlay = new TransparentPanel();
        VideoViewVLC = new VideoView();
        VideoControlPanel = new TableLayoutPanel();
        BtnPlayPause = new Button();
        LabelVideoTime = new Label();
        BtnStop = new Button();
        TrackBarSeek = new TrackBar();
        ProgressBarGif = new ProgressBar();
        BtnMute = new Button();
        TrackBarVolume = new TrackBar();
        LabelVolume = new Label();
        ButtonHide = new Button();
        CMSPaths = new ContextMenuStrip(components);
        TextBoxFolder = new TextBox();
        RandomButton = new Button();
        LabelStatus = new Label();
        LabelCurrent = new Label();
        LabelPosition = new Label();
        LabelTotal = new Label();
        ButtonsPanel = new TableLayoutPanel();
        BtnSave = new Button();
        BtnShortcuts = new Button();
        BtnBeginning = new Button();
        BtnPrevious = new Button();
        BtnRandomImage = new Button();
        BtnNext = new Button();
        BtnEnd = new Button();
        BtnInsertRandom = new Button();
        CMSInsertRandom = new ContextMenuStrip(components);
        BtnGallery = new Button();
        BtnSkip = new Button();
        BtnArchive = new Button();
        PanelStatusBar = new TableLayoutPanel();
        FolderBarPanel = new TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)SplitterMain).BeginInit();
        SplitterMain.Panel1.SuspendLayout();
        SplitterMain.Panel2.SuspendLayout();
        SplitterMain.SuspendLayout();
        MediaContainer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)WebViewRandom).BeginInit();
        ((System.ComponentModel.ISupportInitialize)VideoViewVLC).BeginInit();
        VideoControlPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)TrackBarSeek).BeginInit();
        ((System.ComponentModel.ISupportInitialize)TrackBarVolume).BeginInit();
        ButtonsPanel.SuspendLayout();
        PanelStatusBar.SuspendLayout();
        FolderBarPanel.SuspendLayout();
        SuspendLayout();
        //
        // SplitterMain
        //
        SplitterMain.BackColor = Color.FromArgb(55, 55, 55);
        SplitterMain.Dock = DockStyle.Fill;
        SplitterMain.ForeColor = Color.White;
        SplitterMain.Location = new Point(0, 52); // Below title bar
        SplitterMain.Name = "SplitterMain";
        // Panel 1 (TreeView)
        SplitterMain.Panel1.BackColor = Color.FromArgb(32, 32, 32);
        SplitterMain.Panel1.Controls.Add(FolderTreeView);
        SplitterMain.Panel1.ForeColor = Color.White;
        // Panel 2 (Media)
        SplitterMain.Panel2.BackColor = Color.FromArgb(32, 32, 32);
        SplitterMain.Panel2.Controls.Add(MediaContainer);
        SplitterMain.Panel2.ForeColor = Color.White;
        SplitterMain.Panel1Collapsed = true;
        SplitterMain.Size = new Size(1284, 868);
        SplitterMain.SplitterDistance = 200;
        SplitterMain.TabIndex = 1;
        //
        // FolderTreeView
        //
        FolderTreeView.BackColor = Color.FromArgb(55, 55, 55);
        FolderTreeView.BorderStyle = BorderStyle.None;
        FolderTreeView.Dock = DockStyle.Fill;
        FolderTreeView.Font = new Font("Segoe UI", 9F);
        FolderTreeView.ForeColor = Color.White;
        FolderTreeView.LineColor = Color.FromArgb(55, 55, 55);
        FolderTreeView.Location = new Point(0, 0);
        FolderTreeView.Name = "FolderTreeView";
        FolderTreeView.FullRowSelect = true;
        FolderTreeView.HideSelection = false;
        FolderTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
        FolderTreeView.Size = new Size(200, 100);
        FolderTreeView.TabIndex = 10;
        FolderTreeView.BeforeExpand += FolderTreeView_BeforeExpand;
        FolderTreeView.DrawNode += FolderTreeView_DrawNode;
        FolderTreeView.AfterSelect += FolderTreeView_AfterSelect;
        //
        // MediaContainer
        //
        MediaContainer.BackColor = Color.FromArgb(32, 32, 32);
        MediaContainer.Dock = DockStyle.Fill;
        MediaContainer.ForeColor = Color.White;
        MediaContainer.Location = new Point(0, 0);
        MediaContainer.Name = "MediaContainer";
        MediaContainer.Size = new Size(1284, 868);
        MediaContainer.TabIndex = 12;
        MediaContainer.Controls.Add(WebViewRandom);
        MediaContainer.Controls.Add(VideoOverlay);
        MediaContainer.Controls.Add(VideoViewVLC);
        MediaContainer.Controls.Add(VideoControlPanel);
        //
        // WebViewRandom
        //
        WebViewRandom.AllowExternalDrop = true;
        WebViewRandom.BackColor = Color.FromArgb(55, 55, 55);
        WebViewRandom.CreationProperties = null;
        WebViewRandom.DefaultBackgroundColor = Color.White;
        WebViewRandom.Dock = DockStyle.Fill;
        WebViewRandom.ForeColor = Color.White;
        WebViewRandom.Location = new Point(0, 0);
        WebViewRandom.Name = "WebViewRandom";
        WebViewRandom.Size = new Size(1284, 814);
        WebViewRandom.TabIndex = 9;
        WebViewRandom.ZoomFactor = 1D;
        WebViewRandom.Visible = false;
        WebViewRandom.PreviewKeyDown += WebViewRandom_PreviewKeyDown;
        //
        // VideoOverlay
        //
        VideoOverlay.BackColor = Color.FromArgb(32, 32, 32);
        VideoOverlay.Dock = DockStyle.Fill;
        VideoOverlay.ForeColor = Color.White;
        VideoOverlay.Location = new Point(0, 0);
        VideoOverlay.Name = "VideoOverlay";
        VideoOverlay.Size = new Size(1284, 814);
        VideoOverlay.TabIndex = 14;
        VideoOverlay.Visible = false;
        VideoOverlay.MouseClick += VideoOverlay_MouseClick;
        VideoOverlay.DoubleClick += VideoOverlay_DoubleClick;
        VideoOverlay.MouseWheel += VideoOverlay_MouseWheel;
        VideoOverlay.MouseMove += VideoOverlay_MouseMove;
        //
        // VideoViewVLC
        //
        VideoViewVLC.BackColor = Color.FromArgb(55, 55, 55);
        VideoViewVLC.Dock = DockStyle.Fill;
        VideoViewVLC.ForeColor = Color.White;
        VideoViewVLC.Location = new Point(0, 0);
        VideoViewVLC.Name = "VideoViewVLC";
        VideoViewVLC.Size = new Size(1284, 814);
        VideoViewVLC.TabIndex = 10;
        VideoViewVLC.Visible = false;
        VideoViewVLC.MediaPlayer = null;
        //
        // VideoControlPanel
        //
        VideoControlPanel.BackColor = Color.FromArgb(32, 32, 32);
        VideoControlPanel.ColumnCount = 7;
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle());
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle());
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle());
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle());
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
        VideoControlPanel.ColumnStyles.Add(new ColumnStyle());
        VideoControlPanel.Controls.Add(BtnPlayPause, 0, 0);
        VideoControlPanel.Controls.Add(LabelVideoTime, 3, 0);
        VideoControlPanel.Controls.Add(BtnStop, 1, 0);
        VideoControlPanel.Controls.Add(TrackBarSeek, 2, 0);
        VideoControlPanel.Controls.Add(ProgressBarGif, 2, 0);
        VideoControlPanel.Controls.Add(BtnMute, 4, 0);
        VideoControlPanel.Controls.Add(TrackBarVolume, 5, 0);
        VideoControlPanel.Controls.Add(LabelVolume, 6, 0);
        VideoControlPanel.Dock = DockStyle.Bottom;
        VideoControlPanel.ForeColor = Color.FromArgb(176, 176, 176);
        VideoControlPanel.Location = new Point(0, 814);
        VideoControlPanel.Name = "VideoControlPanel";
        VideoControlPanel.RowCount = 1;
        VideoControlPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        VideoControlPanel.Size = new Size(1284, 54);
        VideoControlPanel.TabIndex = 13;
        VideoControlPanel.Visible = false;
        //
        // BtnPlayPause
        //
        BtnPlayPause.Anchor = AnchorStyles.Left;
        BtnPlayPause.BackColor = Color.FromArgb(55, 55, 55);
        BtnPlayPause.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnPlayPause.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnPlayPause.FlatStyle = FlatStyle.Flat;
        BtnPlayPause.ForeColor = Color.White;
        BtnPlayPause.Location = new Point(3, 8);
        BtnPlayPause.Margin = new Padding(3);
        BtnPlayPause.Name = "BtnPlayPause";
        BtnPlayPause.Size = new Size(75, 38);
        BtnPlayPause.TabIndex = 0;
        BtnPlayPause.Text = "⏸ Pause";
        BtnPlayPause.UseVisualStyleBackColor = false;
        BtnPlayPause.Click += BtnPlayPause_Click;
        //
        // LabelVideoTime
        //
        LabelVideoTime.Anchor = AnchorStyles.Left;
        LabelVideoTime.AutoSize = true;
        LabelVideoTime.BackColor = Color.FromArgb(32, 32, 32);
        LabelVideoTime.ForeColor = Color.White;
        LabelVideoTime.Location = new Point(1004, 20);
        LabelVideoTime.Margin = new Padding(3, 0, 3, 0);
        LabelVideoTime.Name = "LabelVideoTime";
        LabelVideoTime.Size = new Size(93, 20);
        LabelVideoTime.TabIndex = 3;
        LabelVideoTime.Text = "00:00 / 00:00";
        //
        // BtnStop
        //
        BtnStop.Anchor = AnchorStyles.Left;
        BtnStop.BackColor = Color.FromArgb(55, 55, 55);
        BtnStop.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnStop.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnStop.FlatStyle = FlatStyle.Flat;
        BtnStop.ForeColor = Color.White;
        BtnStop.Location = new Point(84, 8);
        BtnStop.Margin = new Padding(3);
        BtnStop.Name = "BtnStop";
        BtnStop.Size = new Size(75, 38);
        BtnStop.TabIndex = 1;
        BtnStop.Text = "⏹ Stop";
        BtnStop.UseVisualStyleBackColor = false;
        BtnStop.Click += BtnStop_Click;
        //
        // TrackBarSeek
        //
        TrackBarSeek.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        TrackBarSeek.AutoSize = false;
        TrackBarSeek.BackColor = Color.FromArgb(55, 55, 55);
        TrackBarSeek.Location = new Point(165, 12);
        TrackBarSeek.Margin = new Padding(3);
        TrackBarSeek.ValueChanged += TrackBarSeek_ValueChanged;
        TrackBarSeek.TickStyle = TickStyle.None;
        TrackBarSeek.Name = "TrackBarSeek";
        TrackBarSeek.Size = new Size(833, 30);
        TrackBarSeek.Maximum = 1000;
        TrackBarSeek.TabIndex = 2;
        //
        // ProgressBarGif
        //
        ProgressBarGif.BackColor = Color.FromArgb(55, 55, 55);
        ProgressBarGif.Dock = DockStyle.Fill;
        ProgressBarGif.ForeColor = Color.White;
        ProgressBarGif.Location = new Point(165, 3);
        ProgressBarGif.Margin = new Padding(3);
        ProgressBarGif.Maximum = 50000;
        ProgressBarGif.Style = ProgressBarStyle.Continuous;
        ProgressBarGif.Name = "ProgressBarGif";
        ProgressBarGif.Size = new Size(833, 48);
        ProgressBarGif.TabIndex = 6;
        ProgressBarGif.Visible = false;
        //
        // BtnMute
        //
        BtnMute.Anchor = AnchorStyles.Left;
        BtnMute.BackColor = Color.FromArgb(55, 55, 55);
        BtnMute.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnMute.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnMute.FlatStyle = FlatStyle.Flat;
        BtnMute.ForeColor = Color.White;
        BtnMute.Location = new Point(1103, 8);
        BtnMute.Margin = new Padding(3);
        BtnMute.Name = "BtnMute";
        BtnMute.Size = new Size(35, 38);
        BtnMute.TabIndex = 4;
        BtnMute.Text = "🔊";
        BtnMute.UseVisualStyleBackColor = false;
        BtnMute.Click += BtnMute_Click;
        //
        // TrackBarVolume
        //
        TrackBarVolume.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        TrackBarVolume.AutoSize = false;
        TrackBarVolume.BackColor = Color.FromArgb(55, 55, 55);
        TrackBarVolume.Location = new Point(1144, 12);
        TrackBarVolume.Margin = new Padding(3);
        TrackBarVolume.Maximum = 100;
        TrackBarVolume.TickFrequency = 10;
        TrackBarVolume.Value = 50;
        TrackBarVolume.ValueChanged += TrackBarVolume_ValueChanged;
        TrackBarVolume.TickStyle = TickStyle.None;
        TrackBarVolume.Name = "TrackBarVolume";
        TrackBarVolume.Size = new Size(94, 30);
        TrackBarVolume.TabIndex = 5;
        //
        // LabelVolume
        //
        LabelVolume.Anchor = AnchorStyles.Left;
        LabelVolume.AutoSize = true;
        LabelVolume.BackColor = Color.FromArgb(32, 32, 32);
        LabelVolume.ForeColor = Color.White;
        LabelVolume.Location = new Point(1244, 20);
        LabelVolume.Margin = new Padding(3, 8, 3, 0);
        LabelVolume.Name = "LabelVolume";
        LabelVolume.Size = new Size(37, 20);
        LabelVolume.TabIndex = 6;
        LabelVolume.Text = "50%";
        //
        // ButtonHide
        //
        ButtonHide.BackColor = Color.FromArgb(55, 55, 55);
        ButtonHide.BackgroundImage = RandomFileWatch.Properties.Resources.shrink;
        ButtonHide.BackgroundImageLayout = ImageLayout.Zoom;
        ButtonHide.ContextMenuStrip = CMSPaths;
        ButtonHide.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        ButtonHide.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        ButtonHide.FlatStyle = FlatStyle.Flat;
        ButtonHide.ForeColor = Color.White;
        ButtonHide.Location = new Point(10, 10);
        ButtonHide.Margin = new Padding(10);
        ButtonHide.Name = "ButtonHide";
        ButtonHide.Size = new Size(28, 28);
        ButtonHide.TabIndex = 7;
        ButtonHide.UseVisualStyleBackColor = false;
        ButtonHide.Click += ButtonHide_Click;
        //
        // CMSPaths
        //
        CMSPaths.Name = "ContextMenuStrip1";
        CMSPaths.Size = new Size(61, 4);
        CMSPaths.Opening += CMSPaths_Opening;
        CMSPaths.ItemClicked += CMSPaths_ItemClicked;
        //
        // TextBoxFolder
        //
        TextBoxFolder.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        TextBoxFolder.BackColor = Color.FromArgb(55, 55, 55);
        TextBoxFolder.BorderStyle = BorderStyle.FixedSingle;
        TextBoxFolder.ForeColor = Color.White;
        TextBoxFolder.Location = new Point(58, 10);
        TextBoxFolder.Margin = new Padding(10);
        TextBoxFolder.Name = "TextBoxFolder";
        TextBoxFolder.ReadOnly = true;
        TextBoxFolder.Size = new Size(1119, 27);
        TextBoxFolder.TabIndex = 0;
        //
        // RandomButton
        //
        RandomButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        RandomButton.AutoSize = true;
        RandomButton.BackColor = Color.FromArgb(55, 55, 55);
        RandomButton.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        RandomButton.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        RandomButton.FlatStyle = FlatStyle.Flat;
        RandomButton.ForeColor = Color.White;
        RandomButton.Location = new Point(1197, 10);
        RandomButton.Margin = new Padding(10);
        RandomButton.Name = "RandomButton";
        RandomButton.Size = new Size(77, 32);
        RandomButton.TabIndex = 1;
        RandomButton.Text = "Random";
        RandomButton.UseVisualStyleBackColor = false;
        RandomButton.Click += RandomButton_Click;
        RandomButton.MouseDown += RandomButton_MouseDown;
        //
        // LabelStatus
        //
        LabelStatus.Anchor = AnchorStyles.Left;
        LabelStatus.AutoSize = true;
        LabelStatus.BackColor = Color.FromArgb(32, 32, 32);
        LabelStatus.ForeColor = Color.White;
        LabelStatus.Location = new Point(3, 0);
        LabelStatus.Name = "LabelStatus";
        LabelStatus.Size = new Size(0, 20);
        LabelStatus.TabIndex = 0;
        //
        // LabelCurrent
        //
        LabelCurrent.BackColor = Color.FromArgb(32, 32, 32);
        LabelCurrent.Dock = DockStyle.Fill;
        LabelCurrent.ForeColor = Color.White;
        LabelCurrent.Location = new Point(9, 0);
        LabelCurrent.Name = "LabelCurrent";
        LabelCurrent.Size = new Size(1157, 20);
        LabelCurrent.TabIndex = 1;
        LabelCurrent.TextAlign = ContentAlignment.MiddleCenter;
        //
        // LabelPosition
        //
        LabelPosition.Anchor = AnchorStyles.Left;
        LabelPosition.AutoSize = true;
        LabelPosition.BackColor = Color.FromArgb(32, 32, 32);
        LabelPosition.ForeColor = Color.White;
        LabelPosition.Location = new Point(1172, 0);
        LabelPosition.Name = "LabelPosition";
        LabelPosition.Size = new Size(0, 20);
        LabelPosition.TabIndex = 2;
        //
        // LabelTotal
        //
        LabelTotal.Anchor = AnchorStyles.Right;
        LabelTotal.AutoSize = true;
        LabelTotal.BackColor = Color.FromArgb(32, 32, 32);
        LabelTotal.ForeColor = Color.White;
        LabelTotal.Location = new Point(1178, 0);
        LabelTotal.Name = "LabelTotal";
        LabelTotal.Size = new Size(103, 20);
        LabelTotal.TabIndex = 3;
        LabelTotal.Text = "Total Files: xxx";
        LabelTotal.TextAlign = ContentAlignment.MiddleRight;
        //
        // ButtonsPanel
        //
        ButtonsPanel.BackColor = Color.FromArgb(32, 32, 32);
        ButtonsPanel.ColumnCount = 11;
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.090909F));
        ButtonsPanel.Controls.Add(BtnSave, 0, 0);
        ButtonsPanel.Controls.Add(BtnShortcuts, 1, 0);
        ButtonsPanel.Controls.Add(BtnBeginning, 2, 0);
        ButtonsPanel.Controls.Add(BtnPrevious, 3, 0);
        ButtonsPanel.Controls.Add(BtnRandomImage, 4, 0);
        ButtonsPanel.Controls.Add(BtnNext, 5, 0);
        ButtonsPanel.Controls.Add(BtnEnd, 6, 0);
        ButtonsPanel.Controls.Add(BtnInsertRandom, 7, 0);
        ButtonsPanel.Controls.Add(BtnGallery, 8, 0);
        ButtonsPanel.Controls.Add(BtnSkip, 9, 0);
        ButtonsPanel.Controls.Add(BtnArchive, 10, 0);
        ButtonsPanel.Dock = DockStyle.Bottom;
        ButtonsPanel.Font = new Font("Segoe UI", 10.8F);
        ButtonsPanel.ForeColor = Color.FromArgb(176, 176, 176);
        ButtonsPanel.Location = new Point(0, 920);
        ButtonsPanel.Name = "ButtonsPanel";
        ButtonsPanel.RowCount = 1;
        ButtonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        ButtonsPanel.Size = new Size(1284, 41);
        ButtonsPanel.TabIndex = 14;
        //
        // BtnSave
        //
        BtnSave.BackColor = Color.FromArgb(55, 55, 55);
        BtnSave.Dock = DockStyle.Fill;
        BtnSave.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnSave.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnSave.FlatStyle = FlatStyle.Flat;
        BtnSave.ForeColor = Color.White;
        BtnSave.Location = new Point(3, 3);
        BtnSave.Name = "BtnSave";
        BtnSave.Size = new Size(122, 35);
        BtnSave.TabIndex = 0;
        BtnSave.Text = "💾 Save";
        BtnSave.UseVisualStyleBackColor = false;
        BtnSave.Click += BtnSave_Click;
        //
        // BtnShortcuts
        //
        BtnShortcuts.BackColor = Color.FromArgb(55, 55, 55);
        BtnShortcuts.Dock = DockStyle.Fill;
        BtnShortcuts.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnShortcuts.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnShortcuts.FlatStyle = FlatStyle.Flat;
        BtnShortcuts.ForeColor = Color.White;
        BtnShortcuts.Location = new Point(119, 3);
        BtnShortcuts.Name = "BtnShortcuts";
        BtnShortcuts.Size = new Size(110, 35);
        BtnShortcuts.TabIndex = 1;
        BtnShortcuts.Text = "⌨️ Shortcuts";
        BtnShortcuts.UseVisualStyleBackColor = false;
        BtnShortcuts.Click += BtnShortcuts_Click;
        //
        // BtnBeginning
        //
        BtnBeginning.BackColor = Color.FromArgb(55, 55, 55);
        BtnBeginning.Dock = DockStyle.Fill;
        BtnBeginning.Enabled = false;
        BtnBeginning.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnBeginning.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnBeginning.FlatStyle = FlatStyle.Flat;
        BtnBeginning.ForeColor = Color.White;
        BtnBeginning.Location = new Point(235, 3);
        BtnBeginning.Name = "BtnBeginning";
        BtnBeginning.Size = new Size(122, 35);
        BtnBeginning.TabIndex = 1;
        BtnBeginning.Text = "≪ Beginning";
        BtnBeginning.UseVisualStyleBackColor = false;
        BtnBeginning.Click += BtnBeginning_Click;
        //
        // BtnPrevious
        //
        BtnPrevious.BackColor = Color.FromArgb(55, 55, 55);
        BtnPrevious.Dock = DockStyle.Fill;
        BtnPrevious.Enabled = false;
        BtnPrevious.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnPrevious.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnPrevious.FlatStyle = FlatStyle.Flat;
        BtnPrevious.ForeColor = Color.White;
        BtnPrevious.Location = new Point(363, 3);
        BtnPrevious.Name = "BtnPrevious";
        BtnPrevious.Size = new Size(122, 35);
        BtnPrevious.TabIndex = 2;
        BtnPrevious.Text = "< Back";
        BtnPrevious.UseVisualStyleBackColor = false;
        BtnPrevious.Click += BtnPrevious_Click;
        //
        // BtnRandomImage
        //
        BtnRandomImage.BackColor = Color.FromArgb(55, 55, 55);
        BtnRandomImage.Dock = DockStyle.Fill;
        BtnRandomImage.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnRandomImage.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnRandomImage.FlatStyle = FlatStyle.Flat;
        BtnRandomImage.ForeColor = Color.White;
        BtnRandomImage.Location = new Point(491, 3);
        BtnRandomImage.Name = "BtnRandomImage";
        BtnRandomImage.Size = new Size(122, 35);
        BtnRandomImage.TabIndex = 3;
        BtnRandomImage.Text = "🎲 Random";
        BtnRandomImage.UseVisualStyleBackColor = false;
        BtnRandomImage.Click += BtnRandomImage_Click;
        //
        // BtnNext
        //
        BtnNext.BackColor = Color.FromArgb(55, 55, 55);
        BtnNext.Dock = DockStyle.Fill;
        BtnNext.Enabled = false;
        BtnNext.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnNext.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnNext.FlatStyle = FlatStyle.Flat;
        BtnNext.ForeColor = Color.White;
        BtnNext.Location = new Point(619, 3);
        BtnNext.Name = "BtnNext";
        BtnNext.Size = new Size(122, 35);
        BtnNext.TabIndex = 4;
        BtnNext.Text = "Forward >";
        BtnNext.UseVisualStyleBackColor = false;
        BtnNext.Click += BtnNext_Click;
        //
        // BtnEnd
        //
        BtnEnd.BackColor = Color.FromArgb(55, 55, 55);
        BtnEnd.Dock = DockStyle.Fill;
        BtnEnd.Enabled = false;
        BtnEnd.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnEnd.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnEnd.FlatStyle = FlatStyle.Flat;
        BtnEnd.ForeColor = Color.White;
        BtnEnd.Location = new Point(747, 3);
        BtnEnd.Name = "BtnEnd";
        BtnEnd.Size = new Size(122, 35);
        BtnEnd.TabIndex = 5;
        BtnEnd.Text = "End ≫";
        BtnEnd.UseVisualStyleBackColor = false;
        BtnEnd.Click += BtnEnd_Click;
        //
        // BtnInsertRandom
        //
        BtnInsertRandom.BackColor = Color.FromArgb(55, 55, 55);
        BtnInsertRandom.ContextMenuStrip = CMSInsertRandom;
        BtnInsertRandom.Dock = DockStyle.Fill;
        BtnInsertRandom.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnInsertRandom.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnInsertRandom.FlatStyle = FlatStyle.Flat;
        BtnInsertRandom.ForeColor = Color.White;
        BtnInsertRandom.Location = new Point(875, 3);
        BtnInsertRandom.Name = "BtnInsertRandom";
        BtnInsertRandom.Size = new Size(122, 35);
        BtnInsertRandom.TabIndex = 6;
        BtnInsertRandom.Text = "🔱 Insert Random";
        BtnInsertRandom.UseVisualStyleBackColor = false;
        BtnInsertRandom.Click += BtnInsertRandom_Click;
        //
        // CMSInsertRandom
        //
        CMSInsertRandom.Name = "CMSInsertRandom";
        CMSInsertRandom.Size = new Size(61, 4);
        //
        // BtnGallery
        //
        BtnGallery.BackColor = Color.FromArgb(55, 55, 55);
        BtnGallery.Dock = DockStyle.Fill;
        BtnGallery.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnGallery.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnGallery.FlatStyle = FlatStyle.Flat;
        BtnGallery.ForeColor = Color.White;
        BtnGallery.Location = new Point(999, 3);
        BtnGallery.Name = "BtnGallery";
        BtnGallery.Size = new Size(122, 35);
        BtnGallery.TabIndex = 7;
        BtnGallery.Text = "🖼 Gallery";
        BtnGallery.UseVisualStyleBackColor = false;
        BtnGallery.Click += BtnGallery_Click;
        //
        // BtnSkip
        //
        BtnSkip.BackColor = Color.FromArgb(55, 55, 55);
        BtnSkip.Dock = DockStyle.Fill;
        BtnSkip.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnSkip.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnSkip.FlatStyle = FlatStyle.Flat;
        BtnSkip.ForeColor = Color.White;
        BtnSkip.Location = new Point(1127, 3);
        BtnSkip.Name = "BtnSkip";
        BtnSkip.Size = new Size(122, 35);
        BtnSkip.TabIndex = 8;
        BtnSkip.Text = "⏩ Skip";
        BtnSkip.UseVisualStyleBackColor = false;
        BtnSkip.Click += BtnSkip_Click;
        //
        // BtnArchive
        //
        BtnArchive.BackColor = Color.FromArgb(55, 55, 55);
        BtnArchive.Dock = DockStyle.Fill;
        BtnArchive.FlatAppearance.BorderColor = Color.FromArgb(55, 55, 55);
        BtnArchive.FlatAppearance.CheckedBackColor = Color.FromArgb(147, 101, 100, 55);
        BtnArchive.FlatStyle = FlatStyle.Flat;
        BtnArchive.ForeColor = Color.White;
        BtnArchive.Location = new Point(1155, 3);
        BtnArchive.Name = "BtnArchive";
        BtnArchive.Size = new Size(126, 35);
        BtnArchive.TabIndex = 9;
        BtnArchive.Text = "📦 Archive";
        BtnArchive.UseVisualStyleBackColor = false;
        BtnArchive.Click += BtnArchive_Click;
        //
        // PanelStatusBar
        //
        PanelStatusBar.AutoSize = true;
        PanelStatusBar.BackColor = Color.FromArgb(32, 32, 32);
        PanelStatusBar.ColumnCount = 4;
        PanelStatusBar.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        PanelStatusBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        PanelStatusBar.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        PanelStatusBar.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        PanelStatusBar.Controls.Add(LabelStatus, 0, 0);
        PanelStatusBar.Controls.Add(LabelCurrent, 1, 0);
        PanelStatusBar.Controls.Add(LabelPosition, 2, 0);
        PanelStatusBar.Controls.Add(LabelTotal, 3, 0);
        PanelStatusBar.Dock = DockStyle.Bottom;
        PanelStatusBar.ForeColor = Color.FromArgb(176, 176, 176);
        PanelStatusBar.Location = new Point(0, 961);
        PanelStatusBar.Name = "PanelStatusBar";
        PanelStatusBar.RowCount = 1;
        PanelStatusBar.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        PanelStatusBar.Size = new Size(1284, 20);
        PanelStatusBar.TabIndex = 14;
        //
        // FolderBarPanel
        //
        FolderBarPanel.AutoSize = true;
        FolderBarPanel.BackColor = Color.FromArgb(32, 32, 32);
        FolderBarPanel.ColumnCount = 3;
        FolderBarPanel.ColumnStyles.Add(new ColumnStyle());
        FolderBarPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        FolderBarPanel.ColumnStyles.Add(new ColumnStyle());
        FolderBarPanel.Controls.Add(ButtonHide, 0, 0);
        FolderBarPanel.Controls.Add(TextBoxFolder, 1, 0);
        FolderBarPanel.Controls.Add(RandomButton, 2, 0);
        FolderBarPanel.Dock = DockStyle.Top;
        FolderBarPanel.ForeColor = Color.FromArgb(176, 176, 176);
        FolderBarPanel.Location = new Point(0, 0);
        FolderBarPanel.Name = "FolderBarPanel";
        FolderBarPanel.RowCount = 1;
        FolderBarPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        FolderBarPanel.Size = new Size(1284, 52);
        FolderBarPanel.TabIndex = 15;
        //
        // MainForm
        //
    AutoScaleDimensions = new SizeF(8F, 19F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(1284, 981);
    Controls.Add(SplitterMain);
    Controls.Add(ButtonsPanel);
    Controls.Add(PanelStatusBar);
    Controls.Add(FolderBarPanel);
    Font = new Font("Segoe UI", 10.8F);
    ForeColor = Color.FromArgb(176, 176, 176);
    Icon = (Icon)resources.GetObject("$this.Icon");
    KeyPreview = true;
    Name = "MainForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Random File Watcher";
    WindowState = FormWindowState.Maximized;
    FormClosing += MainForm_FormClosing;
    KeyDown += MainForm_KeyDown;
        //
    SplitterMain.Panel1.ResumeLayout(false);
    SplitterMain.Panel2.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)SplitterMain).EndInit();
    SplitterMain.ResumeLayout(false);
    MediaContainer.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)WebViewRandom).EndInit();
    ((System.ComponentModel.ISupportInitialize)VideoViewVLC).EndInit();
    VideoControlPanel.ResumeLayout(false);
    VideoControlPanel.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)TrackBarSeek).EndInit();
    ((System.ComponentModel.ISupportInitialize)TrackBarVolume).EndInit();
    ButtonsPanel.ResumeLayout(false);
    PanelStatusBar.ResumeLayout(false);
    PanelStatusBar.PerformLayout();
    FolderBarPanel.ResumeLayout(false);
    FolderBarPanel.PerformLayout();
    ResumeLayout(false);
    PerformLayout();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }

            // Dispose timers
            try
            {
                _videoUpdateTimer?.Stop();
                _videoUpdateTimer?.Dispose();
            }
            catch { }
            try
            {
                _videoClickTimer?.Stop();
                _videoClickTimer?.Dispose();
            }
            catch { }
            try
            {
                _cursorHideTimer?.Stop();
                _cursorHideTimer?.Dispose();
            }
            catch { }
            try
            {
                _controlsHideTimer?.Stop();
                _controlsHideTimer?.Dispose();
            }
            catch { }
            try
            {
                _insertMenuClickEnableTimer?.Stop();
                _insertMenuClickEnableTimer?.Dispose();
            }
            catch { }

            // Dispose LibVLC
            try
            {
                _mediaPlayer?.Stop();      // Stop before disposing
                _mediaPlayer?.Dispose();  // Dispose before LibVLC
            }
            catch { }
            try
            {
                _libVLC?.Dispose();
            }
            catch { }

            _dbContextFactory?.Dispose();
        }
        base.Dispose(disposing);
    }

    private WebView2 WebViewRandom;
    private VideoView VideoViewVLC;
    private TransparentPanel VideoOverlay;

    // Media controls
    private TableLayoutPanel VideoControlPanel;
    private Button BtnPlayPause;
    private Button BtnStop;
    private TrackBar TrackBarSeek;
    private Label LabelVideoTime;
    private Button BtnMute;
    private TrackBar TrackBarVolume;
    private Label LabelVolume;

    private SplitContainer SplitterMain;
    private ContextMenuStrip CMSPaths;
    private ContextMenuStrip CMSInsertRandom;
    private TextBox TextBoxFolder;
    private Button RandomButton;
    private Label LabelStatus;
    private Label LabelCurrent;
    private Label LabelPosition;
    private Label LabelTotal;
    private Button ButtonHide;
    private TreeView FolderTreeView;
    private Panel MediaContainer;
    private TableLayoutPanel PanelStatusBar;
    
    #region Designer
    // These are the private fields from the designer:
    // ReSharper disable InconsistentNaming
    private TableLayoutPanel ButtonsPanel;
    private Button BtnSave;
    private Button BtnShortcuts;
    private Button BtnBeginning;
    private Button BtnPrevious;
    private Button BtnRandomImage;
    private Button BtnNext;
    private Button BtnEnd;
    private Button BtnInsertRandom;
    private Button BtnGallery;
    private Button BtnSkip;
    private Button BtnArchive;
    /// <summary>GIF progress bar (values updated in code).</summary>
    private ProgressBar ProgressBarGif;

    // ReSharper restore InconsistentNaming
    #endregion
}
