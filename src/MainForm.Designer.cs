namespace MifareDemo
{
    partial class MainForm
    {
        private System.Windows.Forms.MainMenu mainMenu;

        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.MenuItem menuItemFile;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonCheck;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.ComboBox comboBoxKeyType;
        private System.Windows.Forms.TextBox textBoxKeyValue;
        private System.Windows.Forms.Label labelMaxBlocks;
        private System.Windows.Forms.NumericUpDown numericUpDownBlocks;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.labelCaption = new System.Windows.Forms.Label();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.labelKey = new System.Windows.Forms.Label();
            this.comboBoxKeyType = new System.Windows.Forms.ComboBox();
            this.textBoxKeyValue = new System.Windows.Forms.TextBox();
            this.labelMaxBlocks = new System.Windows.Forms.Label();
            this.numericUpDownBlocks = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            // 
            // textBoxLog
            // 
            this.textBoxLog.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxLog.Location = new System.Drawing.Point(3, 80);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(234, 159);
            this.textBoxLog.TabIndex = 3;
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemFile);
            // 
            // menuItemFile
            // 
            this.menuItemFile.MenuItems.Add(this.menuItemExit);
            this.menuItemFile.Text = "File";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.labelCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelCaption.Location = new System.Drawing.Point(3, 57);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(234, 20);
            this.labelCaption.Text = "Log result";
            // 
            // buttonClear
            // 
            this.buttonClear.BackColor = System.Drawing.Color.SandyBrown;
            this.buttonClear.Location = new System.Drawing.Point(3, 245);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(100, 20);
            this.buttonClear.TabIndex = 4;
            this.buttonClear.Text = "Clear log";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.BackColor = System.Drawing.Color.SandyBrown;
            this.buttonCheck.Location = new System.Drawing.Point(137, 245);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(100, 20);
            this.buttonCheck.TabIndex = 5;
            this.buttonCheck.Text = "Check card";
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // labelKey
            // 
            this.labelKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.labelKey.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelKey.Location = new System.Drawing.Point(3, 3);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(88, 22);
            this.labelKey.Text = "Auth Key";
            // 
            // comboBoxKeyType
            // 
            this.comboBoxKeyType.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular);
            this.comboBoxKeyType.Items.Add("A");
            this.comboBoxKeyType.Items.Add("B");
            this.comboBoxKeyType.Location = new System.Drawing.Point(97, 3);
            this.comboBoxKeyType.Name = "comboBoxKeyType";
            this.comboBoxKeyType.Size = new System.Drawing.Size(28, 23);
            this.comboBoxKeyType.TabIndex = 0;
            // 
            // textBoxKeyValue
            // 
            this.textBoxKeyValue.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular);
            this.textBoxKeyValue.Location = new System.Drawing.Point(131, 3);
            this.textBoxKeyValue.MaxLength = 12;
            this.textBoxKeyValue.Name = "textBoxKeyValue";
            this.textBoxKeyValue.Size = new System.Drawing.Size(106, 22);
            this.textBoxKeyValue.TabIndex = 1;
            this.textBoxKeyValue.Text = "FFFFFFFFFFFF";
            this.textBoxKeyValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxKeyValue_KeyPress);
            // 
            // labelMaxBlocks
            // 
            this.labelMaxBlocks.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.labelMaxBlocks.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelMaxBlocks.Location = new System.Drawing.Point(3, 30);
            this.labelMaxBlocks.Name = "labelMaxBlocks";
            this.labelMaxBlocks.Size = new System.Drawing.Size(88, 22);
            this.labelMaxBlocks.Text = "Max Blocks";
            // 
            // numericUpDownBlocks
            // 
            this.numericUpDownBlocks.Location = new System.Drawing.Point(97, 30);
            this.numericUpDownBlocks.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.numericUpDownBlocks.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownBlocks.Name = "numericUpDownBlocks";
            this.numericUpDownBlocks.Size = new System.Drawing.Size(58, 22);
            this.numericUpDownBlocks.TabIndex = 2;
            this.numericUpDownBlocks.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.numericUpDownBlocks);
            this.Controls.Add(this.labelMaxBlocks);
            this.Controls.Add(this.textBoxKeyValue);
            this.Controls.Add(this.comboBoxKeyType);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.labelCaption);
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "Mifare Demo";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
