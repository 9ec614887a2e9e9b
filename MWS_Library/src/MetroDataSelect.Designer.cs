namespace MWS_Library
{
    partial class MetroDataSelect
    {
        private System.ComponentModel.IContainer components = null;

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
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.metroComboBox1 = new MetroFramework.Controls.MetroComboBox();
            this.metroTile1 = new MetroFramework.Controls.MetroTile();
            this.metroTile2 = new MetroFramework.Controls.MetroTile();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.metroTile3 = new MetroFramework.Controls.MetroTile();
            this.txtZaikokunMail = new MetroFramework.Controls.MetroTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.metroLabel3 = new MetroFramework.Controls.MetroLabel();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.tileSave = new MetroFramework.Controls.MetroTile();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.tileModify = new MetroFramework.Controls.MetroTile();
            this.metroTile4 = new MetroFramework.Controls.MetroTile();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel1.Location = new System.Drawing.Point(23, 76);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(447, 25);
            this.metroLabel1.TabIndex = 19;
            this.metroLabel1.Text = "①自動実行設定を行いたいデータ種別を指定して下さい。";
            // 
            // metroComboBox1
            // 
            this.metroComboBox1.FontSize = MetroFramework.MetroComboBoxSize.Tall;
            this.metroComboBox1.FormattingEnabled = true;
            this.metroComboBox1.ItemHeight = 29;
            this.metroComboBox1.Location = new System.Drawing.Point(23, 104);
            this.metroComboBox1.Name = "metroComboBox1";
            this.metroComboBox1.Size = new System.Drawing.Size(572, 35);
            this.metroComboBox1.TabIndex = 18;
            this.metroComboBox1.UseSelectable = true;
            this.metroComboBox1.SelectedIndexChanged += new System.EventHandler(this.metroComboBox1_SelectedIndexChanged);
            // 
            // metroTile1
            // 
            this.metroTile1.ActiveControl = null;
            this.metroTile1.Location = new System.Drawing.Point(23, 161);
            this.metroTile1.Name = "metroTile1";
            this.metroTile1.Size = new System.Drawing.Size(283, 68);
            this.metroTile1.TabIndex = 20;
            this.metroTile1.Text = "②出力＆タスクスケジューラ起動";
            this.metroTile1.TileTextFontSize = MetroFramework.MetroTileTextSize.Tall;
            this.metroTile1.UseSelectable = true;
            this.metroTile1.Click += new System.EventHandler(this.metroTile1_Click);
            // 
            // metroTile2
            // 
            this.metroTile2.ActiveControl = null;
            this.metroTile2.Location = new System.Drawing.Point(312, 161);
            this.metroTile2.Name = "metroTile2";
            this.metroTile2.Size = new System.Drawing.Size(283, 68);
            this.metroTile2.Style = MetroFramework.MetroColorStyle.Silver;
            this.metroTile2.TabIndex = 20;
            this.metroTile2.Text = "閉じる";
            this.metroTile2.TileTextFontSize = MetroFramework.MetroTileTextSize.Tall;
            this.metroTile2.UseSelectable = true;
            this.metroTile2.Click += new System.EventHandler(this.metroTile2_Click);
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.Location = new System.Drawing.Point(11, 15);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(144, 19);
            this.metroLabel2.TabIndex = 21;
            this.metroLabel2.Text = "データ転送メールアドレス";
            // 
            // metroTile3
            // 
            this.metroTile3.ActiveControl = null;
            this.metroTile3.Enabled = false;
            this.metroTile3.Location = new System.Drawing.Point(11, 80);
            this.metroTile3.Name = "metroTile3";
            this.metroTile3.Size = new System.Drawing.Size(156, 40);
            this.metroTile3.Style = MetroFramework.MetroColorStyle.Silver;
            this.metroTile3.TabIndex = 23;
            this.metroTile3.Text = "メールアドレス保存";
            this.metroTile3.UseSelectable = true;
            this.metroTile3.Click += new System.EventHandler(this.metroTile3_Click);
            // 
            // txtZaikokunMail
            // 
            this.txtZaikokunMail.CustomButton.Image = null;
            this.txtZaikokunMail.CustomButton.Location = new System.Drawing.Point(323, 1);
            this.txtZaikokunMail.CustomButton.Name = "";
            this.txtZaikokunMail.CustomButton.Size = new System.Drawing.Size(33, 33);
            this.txtZaikokunMail.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtZaikokunMail.CustomButton.TabIndex = 1;
            this.txtZaikokunMail.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtZaikokunMail.CustomButton.UseSelectable = true;
            this.txtZaikokunMail.CustomButton.Visible = false;
            this.txtZaikokunMail.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtZaikokunMail.Lines = new string[0];
            this.txtZaikokunMail.Location = new System.Drawing.Point(11, 37);
            this.txtZaikokunMail.MaxLength = 32767;
            this.txtZaikokunMail.Name = "txtZaikokunMail";
            this.txtZaikokunMail.PasswordChar = '\0';
            this.txtZaikokunMail.PromptText = "データ転送メールアドレス";
            this.txtZaikokunMail.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtZaikokunMail.SelectedText = "";
            this.txtZaikokunMail.SelectionLength = 0;
            this.txtZaikokunMail.SelectionStart = 0;
            this.txtZaikokunMail.ShortcutsEnabled = true;
            this.txtZaikokunMail.Size = new System.Drawing.Size(352, 35);
            this.txtZaikokunMail.TabIndex = 24;
            this.txtZaikokunMail.UseSelectable = true;
            this.txtZaikokunMail.WaterMark = "データ転送メールアドレス";
            this.txtZaikokunMail.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtZaikokunMail.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtZaikokunMail.TextChanged += new System.EventHandler(this.txtZaikokunMail_TextChanged);
            this.txtZaikokunMail.Click += new System.EventHandler(this.txtZaikokunMail_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.metroLabel3);
            this.groupBox2.Controls.Add(this.dtpStartDate);
            this.groupBox2.Controls.Add(this.tileSave);
            this.groupBox2.Controls.Add(this.dtpStartTime);
            this.groupBox2.Controls.Add(this.tileModify);
            this.groupBox2.Controls.Add(this.metroTile4);
            this.groupBox2.Enabled = false;
            this.groupBox2.Location = new System.Drawing.Point(624, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(307, 126);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            // 
            // metroLabel3
            // 
            this.metroLabel3.AutoSize = true;
            this.metroLabel3.Location = new System.Drawing.Point(10, 15);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(132, 19);
            this.metroLabel3.TabIndex = 5;
            this.metroLabel3.Text = "現在の取得開始日時";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Enabled = false;
            this.dtpStartDate.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dtpStartDate.Location = new System.Drawing.Point(10, 40);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(181, 26);
            this.dtpStartDate.TabIndex = 9;
            // 
            // tileSave
            // 
            this.tileSave.ActiveControl = null;
            this.tileSave.Enabled = false;
            this.tileSave.Location = new System.Drawing.Point(127, 80);
            this.tileSave.Name = "tileSave";
            this.tileSave.Size = new System.Drawing.Size(111, 40);
            this.tileSave.Style = MetroFramework.MetroColorStyle.Silver;
            this.tileSave.TabIndex = 10;
            this.tileSave.Text = "保存";
            this.tileSave.UseSelectable = true;
            this.tileSave.Click += new System.EventHandler(this.tileSave_Click);
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Enabled = false;
            this.dtpStartTime.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(197, 40);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(98, 26);
            this.dtpStartTime.TabIndex = 8;
            // 
            // tileModify
            // 
            this.tileModify.ActiveControl = null;
            this.tileModify.Location = new System.Drawing.Point(10, 80);
            this.tileModify.Name = "tileModify";
            this.tileModify.Size = new System.Drawing.Size(111, 40);
            this.tileModify.TabIndex = 10;
            this.tileModify.Text = "ロック解除";
            this.tileModify.UseSelectable = true;
            this.tileModify.Click += new System.EventHandler(this.tileModify_Click);
            // 
            // metroTile4
            // 
            this.metroTile4.ActiveControl = null;
            this.metroTile4.Location = new System.Drawing.Point(11, 80);
            this.metroTile4.Name = "metroTile4";
            this.metroTile4.Size = new System.Drawing.Size(111, 40);
            this.metroTile4.TabIndex = 10;
            this.metroTile4.Text = "変更";
            this.metroTile4.UseSelectable = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.metroLabel2);
            this.groupBox1.Controls.Add(this.metroTile3);
            this.groupBox1.Controls.Add(this.txtZaikokunMail);
            this.groupBox1.Location = new System.Drawing.Point(962, 103);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(379, 126);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            // 
            // MetroDataSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1358, 270);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.metroTile2);
            this.Controls.Add(this.metroTile1);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.metroComboBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MetroDataSelect";
            this.Resizable = false;
            this.Style = MetroFramework.MetroColorStyle.Yellow;
            this.Text = "自動実行設定";
            this.Load += new System.EventHandler(this.MetroDataSelect_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroComboBox metroComboBox1;
        private MetroFramework.Controls.MetroTile metroTile1;
        private MetroFramework.Controls.MetroTile metroTile2;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroTile metroTile3;
        private MetroFramework.Controls.MetroTextBox txtZaikokunMail;
        private System.Windows.Forms.GroupBox groupBox2;
        private MetroFramework.Controls.MetroLabel metroLabel3;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private MetroFramework.Controls.MetroTile tileSave;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private MetroFramework.Controls.MetroTile tileModify;
        private MetroFramework.Controls.MetroTile metroTile4;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
