namespace RandomFileWatch
{
    partial class KeyboardCommandsForm
    {
        private System.ComponentModel.IContainer components = null;
        private ListView ListViewCommands;
        private ColumnHeader ColumnHeaderKeys;
        private ColumnHeader ColumnHeaderDescription;
        private ColumnHeader ColumnHeaderScreen;
        private Button ButtonClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ListViewCommands = new ListView();
            ColumnHeaderKeys = new ColumnHeader();
            ColumnHeaderDescription = new ColumnHeader();
            ColumnHeaderScreen = new ColumnHeader();
            ButtonClose = new Button();
            SuspendLayout();
            // 
            // ListViewCommands
            // 
            ListViewCommands.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ListViewCommands.Columns.AddRange(new ColumnHeader[] { ColumnHeaderKeys, ColumnHeaderDescription, ColumnHeaderScreen });
            ListViewCommands.FullRowSelect = true;
            ListViewCommands.Location = new Point(12, 12);
            ListViewCommands.Name = "ListViewCommands";
            ListViewCommands.Size = new Size(700, 300);
            ListViewCommands.TabIndex = 0;
            ListViewCommands.UseCompatibleStateImageBehavior = false;
            ListViewCommands.View = View.Details;
            // 
            // ColumnHeaderKeys
            // 
            ColumnHeaderKeys.Text = "Keys";
            ColumnHeaderKeys.Width = 150;
            // 
            // ColumnHeaderDescription
            // 
            ColumnHeaderDescription.Text = "Description";
            ColumnHeaderDescription.Width = 400;
            // 
            // ColumnHeaderScreen
            // 
            ColumnHeaderScreen.Text = "Screen/Object";
            ColumnHeaderScreen.Width = 100;
            // 
            // ButtonClose
            // 
            ButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ButtonClose.Location = new Point(637, 318);
            ButtonClose.Name = "ButtonClose";
            ButtonClose.Size = new Size(75, 23);
            ButtonClose.TabIndex = 1;
            ButtonClose.Text = "Close";
            ButtonClose.UseVisualStyleBackColor = true;
            ButtonClose.Click += ButtonClose_Click;
            // 
            // KeyboardCommandsForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(724, 353);
            Controls.Add(ButtonClose);
            Controls.Add(ListViewCommands);
            Name = "KeyboardCommandsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Keyboard Commands";
            Load += KeyboardCommandsForm_Load;
            ResumeLayout(false);
        }
    }
}
