/*
 * Shows a read-only reference dialog listing keyboard and mouse shortcuts as rows of keys,
 * description and screen. The constructor builds the designer controls, fills an in-memory list of
 * command entries, then copies each entry into the list view. On load the columns are resized to
 * their text, and the Close button dismisses the form. The entries are fixed strings only; nothing
 * here binds or handles any of the keys listed.
 */
using DarkModeForms;

namespace RandomFileWatch
{
    public partial class KeyboardCommandsForm : ColorForm
    {
        /// <summary>
        /// Filled once by the constructor; list order is the row order shown, so entries appear in
        /// the order they are added.
        /// </summary>
        private List<KeyboardCommand> _commands = new List<KeyboardCommand>();

        public KeyboardCommandsForm()
        {
            // Must run first, because it creates ListViewCommands, which LoadCommandsIntoListView
            // writes into.
            InitializeComponent();
            // PopulateCommands appends without clearing, so calling it a second time would
            // duplicate every row.
            PopulateCommands();
            LoadCommandsIntoListView();
        }

        /// <summary>
        /// The third argument groups each entry by where it applies; "All" marks global entries,
        /// others name a screen or a button.
        /// </summary>
        private void PopulateCommands()
        {
            // Global commands (work on all screens)
            _commands.Add(new KeyboardCommand("Ctrl+Shift+F or Alt+Enter", "Toggle Fullscreen mode", "All"));
            _commands.Add(new KeyboardCommand("Esc", "Close application (with confirmation) or exit fullscreen", "All"));
            _commands.Add(new KeyboardCommand("Ctrl+X", "Show this keyboard commands list", "All"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+Up", "Maximize window", "All"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+Down", "Restore window to normal", "All"));

            // Main screen commands
            _commands.Add(new KeyboardCommand("Ctrl+Home", "Open folder paths context menu (CMSPaths)", "Main"));
            _commands.Add(new KeyboardCommand("Right-click", "Open folder paths context menu (CMSPaths)", "Random button"));
            _commands.Add(new KeyboardCommand("Right-click", "Open insert-type context menu (CMSInsertRandom)", "Insert Random button"));
            _commands.Add(new KeyboardCommand("Ctrl+G", "Open Gallery for current folder", "Main"));
            _commands.Add(new KeyboardCommand("Shift+Insert", "Get random GIF file", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Insert", "Get random JPG file", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+Insert", "Get random WEBP file", "Main"));
            _commands.Add(new KeyboardCommand("/ or Insert", "Get random file (any type)", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+Left", "Toggle folder panel visibility", "Main"));
            _commands.Add(new KeyboardCommand("PageUp", "Go to previous file", "Main"));
            _commands.Add(new KeyboardCommand("PageDown", "Go to next file", "Main"));
            _commands.Add(new KeyboardCommand("Left", "Go to previous file (or seek video backward 5 seconds)", "Main"));
            _commands.Add(new KeyboardCommand("Right", "Go to next file (or seek video forward 5 seconds)", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Left / Ctrl+Right", "Seek video backward/forward 15 seconds", "Main"));
            _commands.Add(new KeyboardCommand("Shift+Left / Shift+Right", "Seek video backward/forward 30 seconds", "Main"));
            _commands.Add(new KeyboardCommand("Up / Down", "Adjust video volume ±5%", "Main"));
            _commands.Add(new KeyboardCommand("Delete", "Archive current image", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+Delete", "Remove current file completely", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+S", "Store file list in database", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+C", "Clear file list from database", "Main"));
            _commands.Add(new KeyboardCommand("Ctrl+Shift+R or Ctrl+\\", "Get random file from current list", "Main"));
        }

        private void LoadCommandsIntoListView()
        {
            // Clearing first means a repeat call rebuilds the rows from _commands rather than
            // appending a second copy.
            ListViewCommands.Items.Clear();

            foreach (var command in _commands)
            {
                // The string order becomes the subitem order, so it must match the designer's
                // column order: Keys, Description, Screen/Object.
                var item = new ListViewItem(new string[]
                {
                    command.Keys,
                    command.Description,
                    command.Screen
                });
                ListViewCommands.Items.Add(item);
            }
        }

        /// <summary>
        /// Runs on Load, after the constructor has added the rows, so content-based sizing sees the
        /// full text.
        /// </summary>
        private void KeyboardCommandsForm_Load(object? sender, EventArgs e)
        {
            // Auto-size columns after items are loaded
            ListViewCommands.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // This call runs last, so its header-based widths replace both the content-based
            // widths and the designer's 150/400/100.
            ListViewCommands.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void ButtonClose_Click(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Plain holder for one row's three strings; it is private and used only to feed the list
        /// view.
        /// </summary>
        private class KeyboardCommand
        {
            public string Keys { get; set; }
            public string Description { get; set; }
            public string Screen { get; set; }

            public KeyboardCommand(string keys, string description, string screen)
            {
                Keys = keys;
                Description = description;
                Screen = screen;
            }
        }
    }
}
