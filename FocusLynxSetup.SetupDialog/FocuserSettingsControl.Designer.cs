namespace FocusLynxSetup.SetupDialog
{
    partial class FocuserSettingsControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.NicknameTB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.DeviceTypeCB = new System.Windows.Forms.ComboBox();
            this.BacklashEnabledCB = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.BacklashStepsNUD = new System.Windows.Forms.NumericUpDown();
            this.TempCompCB = new System.Windows.Forms.CheckBox();
            this.TempCompAtStartCB = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TempOffsetNUD = new System.Windows.Forms.NumericUpDown();
            this.TempCompSetupBTN = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.BacklashStepsNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TempOffsetNUD)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Text = "Nickname:";
            // 
            // NicknameTB
            // 
            this.NicknameTB.Location = new System.Drawing.Point(150, 15);
            this.NicknameTB.MaxLength = 16;
            this.NicknameTB.Name = "NicknameTB";
            this.NicknameTB.Size = new System.Drawing.Size(160, 20);
            this.NicknameTB.TabIndex = 0;
            this.NicknameTB.Leave += new System.EventHandler(this.NicknameTB_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Text = "Device Type:";
            // 
            // DeviceTypeCB
            // 
            this.DeviceTypeCB.DisplayMember = "Name";
            this.DeviceTypeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DeviceTypeCB.Location = new System.Drawing.Point(150, 45);
            this.DeviceTypeCB.Name = "DeviceTypeCB";
            this.DeviceTypeCB.Size = new System.Drawing.Size(250, 21);
            this.DeviceTypeCB.TabIndex = 1;
            this.DeviceTypeCB.SelectedIndexChanged += new System.EventHandler(this.DeviceTypeCB_SelectedIndexChanged);
            // 
            // BacklashEnabledCB
            // 
            this.BacklashEnabledCB.AutoSize = true;
            this.BacklashEnabledCB.Location = new System.Drawing.Point(15, 80);
            this.BacklashEnabledCB.Name = "BacklashEnabledCB";
            this.BacklashEnabledCB.TabIndex = 2;
            this.BacklashEnabledCB.Text = "Backlash compensation";
            this.BacklashEnabledCB.CheckedChanged += new System.EventHandler(this.BacklashEnabledCB_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(200, 82);
            this.label3.Text = "Steps:";
            // 
            // BacklashStepsNUD
            // 
            this.BacklashStepsNUD.Location = new System.Drawing.Point(250, 80);
            this.BacklashStepsNUD.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.BacklashStepsNUD.Name = "BacklashStepsNUD";
            this.BacklashStepsNUD.Size = new System.Drawing.Size(60, 20);
            this.BacklashStepsNUD.TabIndex = 3;
            this.BacklashStepsNUD.ValueChanged += new System.EventHandler(this.BacklashStepsNUD_ValueChanged);
            // 
            // TempCompCB
            // 
            this.TempCompCB.AutoSize = true;
            this.TempCompCB.Location = new System.Drawing.Point(15, 112);
            this.TempCompCB.Name = "TempCompCB";
            this.TempCompCB.TabIndex = 4;
            this.TempCompCB.Text = "Temperature compensation";
            this.TempCompCB.CheckedChanged += new System.EventHandler(this.TempCompCB_CheckedChanged);
            // 
            // TempCompAtStartCB
            // 
            this.TempCompAtStartCB.AutoSize = true;
            this.TempCompAtStartCB.Location = new System.Drawing.Point(200, 112);
            this.TempCompAtStartCB.Name = "TempCompAtStartCB";
            this.TempCompAtStartCB.TabIndex = 5;
            this.TempCompAtStartCB.Text = "Turn on at start";
            this.TempCompAtStartCB.CheckedChanged += new System.EventHandler(this.TempCompAtStartCB_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 146);
            this.label4.Text = "Temperature offset (°C):";
            // 
            // TempOffsetNUD
            // 
            this.TempOffsetNUD.DecimalPlaces = 1;
            this.TempOffsetNUD.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.TempOffsetNUD.Location = new System.Drawing.Point(150, 144);
            this.TempOffsetNUD.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.TempOffsetNUD.Minimum = new decimal(new int[] { 10, 0, 0, -2147483648 });
            this.TempOffsetNUD.Name = "TempOffsetNUD";
            this.TempOffsetNUD.Size = new System.Drawing.Size(60, 20);
            this.TempOffsetNUD.TabIndex = 6;
            this.TempOffsetNUD.ValueChanged += new System.EventHandler(this.TempOffsetNUD_ValueChanged);
            // 
            // TempCompSetupBTN
            // 
            this.TempCompSetupBTN.Location = new System.Drawing.Point(15, 180);
            this.TempCompSetupBTN.Name = "TempCompSetupBTN";
            this.TempCompSetupBTN.Size = new System.Drawing.Size(180, 23);
            this.TempCompSetupBTN.TabIndex = 7;
            this.TempCompSetupBTN.Text = "Temp Comp Setup...";
            this.TempCompSetupBTN.UseVisualStyleBackColor = true;
            this.TempCompSetupBTN.Click += new System.EventHandler(this.TempCompSetupBTN_Click);
            // 
            // FocuserSettingsControl
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.NicknameTB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DeviceTypeCB);
            this.Controls.Add(this.BacklashEnabledCB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.BacklashStepsNUD);
            this.Controls.Add(this.TempCompCB);
            this.Controls.Add(this.TempCompAtStartCB);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TempOffsetNUD);
            this.Controls.Add(this.TempCompSetupBTN);
            this.Enabled = false;
            this.Name = "FocuserSettingsControl";
            this.Size = new System.Drawing.Size(521, 420);
            ((System.ComponentModel.ISupportInitialize)(this.BacklashStepsNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TempOffsetNUD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox NicknameTB;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox DeviceTypeCB;
        private System.Windows.Forms.CheckBox BacklashEnabledCB;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown BacklashStepsNUD;
        private System.Windows.Forms.CheckBox TempCompCB;
        private System.Windows.Forms.CheckBox TempCompAtStartCB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown TempOffsetNUD;
        private System.Windows.Forms.Button TempCompSetupBTN;
    }
}
