namespace RandomFileWatch
{
    partial class BetterMessageBoxDialog : DarkModeForms.ColorForm
    {

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        override protected void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The icon bitmap made on Load is not released by the PictureBox.
            if (disposing)
            {
                picIcon.Image?.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            picIcon = new System.Windows.Forms.PictureBox();
            lblHeader = new System.Windows.Forms.Label();
            tblpnlLayout = new System.Windows.Forms.TableLayoutPanel();
            lblFooter = new System.Windows.Forms.Label();
            flwpnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            btnNo = new System.Windows.Forms.Button();
            btnYes = new System.Windows.Forms.Button();
            btnIgnore = new System.Windows.Forms.Button();
            btnRetry = new System.Windows.Forms.Button();
            btnAbort = new System.Windows.Forms.Button();
            lblMessages = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
            tblpnlLayout.SuspendLayout();
            flwpnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // picIcon
            // 
            picIcon.Location = new System.Drawing.Point(23, 23);
            picIcon.Name = "picIcon";
            tblpnlLayout.SetRowSpan(picIcon, 2);
            picIcon.Size = new System.Drawing.Size(50, 50);
            picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            picIcon.TabIndex = 0;
            picIcon.TabStop = false;
            // 
            // lblHeader
            // 
            lblHeader.AutoSize = true;
            lblHeader.Location = new System.Drawing.Point(79, 20);
            lblHeader.Name = "lblHeader";
            lblHeader.Size = new System.Drawing.Size(42, 15);
            lblHeader.TabIndex = 1;
            lblHeader.Text = "Header";
            // 
            // tblpnlLayout
            // 
            tblpnlLayout.AutoSize = true;
            tblpnlLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tblpnlLayout.BackColor = System.Drawing.SystemColors.Window;
            tblpnlLayout.ColumnCount = 4;
            tblpnlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblpnlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblpnlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblpnlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblpnlLayout.Controls.Add(lblFooter, 2, 3);
            tblpnlLayout.Controls.Add(picIcon, 1, 1);
            tblpnlLayout.Controls.Add(lblHeader, 2, 1);
            tblpnlLayout.Controls.Add(flwpnlButtons, 0, 4);
            tblpnlLayout.Controls.Add(lblMessages, 2, 2);
            tblpnlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            tblpnlLayout.Location = new System.Drawing.Point(0, 0);
            tblpnlLayout.Name = "tblpnlLayout";
            tblpnlLayout.RowCount = 5;
            tblpnlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblpnlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblpnlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblpnlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblpnlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblpnlLayout.Size = new System.Drawing.Size(640, 264);
            tblpnlLayout.TabIndex = 3;
            // 
            // lblFooter
            // 
            lblFooter.AutoSize = true;
            lblFooter.Location = new System.Drawing.Point(79, 179);
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new System.Drawing.Size(37, 15);
            lblFooter.TabIndex = 3;
            lblFooter.Text = "Footer";
            // 
            // flwpnlButtons
            // 
            flwpnlButtons.AutoSize = true;
            flwpnlButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flwpnlButtons.BackColor = System.Drawing.SystemColors.Control;
            tblpnlLayout.SetColumnSpan(flwpnlButtons, 4);
            flwpnlButtons.Controls.Add(btnCancel);
            flwpnlButtons.Controls.Add(btnOK);
            flwpnlButtons.Controls.Add(btnNo);
            flwpnlButtons.Controls.Add(btnYes);
            flwpnlButtons.Controls.Add(btnIgnore);
            flwpnlButtons.Controls.Add(btnRetry);
            flwpnlButtons.Controls.Add(btnAbort);
            flwpnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            flwpnlButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flwpnlButtons.Location = new System.Drawing.Point(3, 202);
            flwpnlButtons.Name = "flwpnlButtons";
            flwpnlButtons.Size = new System.Drawing.Size(634, 59);
            flwpnlButtons.TabIndex = 5;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(556, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(475, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            btnNo.Location = new System.Drawing.Point(394, 3);
            btnNo.Name = "btnNo";
            btnNo.Size = new System.Drawing.Size(75, 23);
            btnNo.TabIndex = 5;
            btnNo.Text = "No";
            btnNo.UseVisualStyleBackColor = true;
            // 
            // btnYes
            // 
            btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            btnYes.Location = new System.Drawing.Point(313, 3);
            btnYes.Name = "btnYes";
            btnYes.Size = new System.Drawing.Size(75, 23);
            btnYes.TabIndex = 6;
            btnYes.Text = "Yes";
            btnYes.UseVisualStyleBackColor = true;
            // 
            // btnIgnore
            // 
            btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            btnIgnore.Location = new System.Drawing.Point(232, 3);
            btnIgnore.Name = "btnIgnore";
            btnIgnore.Size = new System.Drawing.Size(75, 23);
            btnIgnore.TabIndex = 8;
            btnIgnore.Text = "Ignore";
            btnIgnore.UseVisualStyleBackColor = true;
            // 
            // btnRetry
            // 
            btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            btnRetry.Location = new System.Drawing.Point(151, 3);
            btnRetry.Name = "btnRetry";
            btnRetry.Size = new System.Drawing.Size(75, 23);
            btnRetry.TabIndex = 9;
            btnRetry.Text = "Retry";
            btnRetry.UseVisualStyleBackColor = true;
            // 
            // btnAbort
            // 
            btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            btnAbort.Location = new System.Drawing.Point(70, 3);
            btnAbort.Name = "btnAbort";
            btnAbort.Size = new System.Drawing.Size(75, 23);
            btnAbort.TabIndex = 10;
            btnAbort.Text = "Abort";
            btnAbort.UseVisualStyleBackColor = true;
            // 
            // lblMessages
            // 
            lblMessages.AutoSize = true;
            lblMessages.MaximumSize = new System.Drawing.Size(520, 0);
            lblMessages.MinimumSize = new System.Drawing.Size(220, 40);
            lblMessages.Name = "lblMessages";
            lblMessages.Location = new System.Drawing.Point(79, 43);
            lblMessages.TabIndex = 6;
            lblMessages.Text = "Message";
            // 
            // BetterMessageBoxDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(640, 264);
            Controls.Add(tblpnlLayout);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BetterMessageBoxDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Title";
            ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
            tblpnlLayout.ResumeLayout(false);
            tblpnlLayout.PerformLayout();
            flwpnlButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        internal System.Windows.Forms.PictureBox picIcon;
        internal System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.TableLayoutPanel tblpnlLayout;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Label lblFooter;
        internal System.Windows.Forms.FlowLayoutPanel flwpnlButtons;
        internal System.Windows.Forms.Button btnNo;
        internal System.Windows.Forms.Button btnYes;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnIgnore;
        internal System.Windows.Forms.Button btnRetry;
        internal System.Windows.Forms.Button btnAbort;
        internal System.Windows.Forms.Label lblMessages;
    }
}
