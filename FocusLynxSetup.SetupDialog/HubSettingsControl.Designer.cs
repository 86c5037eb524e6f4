namespace FocusLynxSetup.SetupDialog
{
    partial class HubSettingsControl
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
            this.components = new System.ComponentModel.Container();
            this.panelConnectionControls = new System.Windows.Forms.Panel();
            this.WiFi_RB = new System.Windows.Forms.RadioButton();
            this.EthernetRB = new System.Windows.Forms.RadioButton();
            this.SerialRB = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.ComPortNameCB = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ConnectionSetupGB = new System.Windows.Forms.GroupBox();
            this.IPAddrCB = new System.Windows.Forms.ComboBox();
            this.RefreshDeviceListBTN = new System.Windows.Forms.Button();
            this.DisconnectBTN = new System.Windows.Forms.Button();
            this.PowerLight = new System.Windows.Forms.PictureBox();
            this.ConnectBTN = new System.Windows.Forms.Button();
            this.ConnectionMonitor = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.focuserSettingsControl1 = new FocuserSettingsControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.focuserSettingsControl2 = new FocuserSettingsControl();
            this.groupBoxHubSettings = new System.Windows.Forms.GroupBox();
            this.LEDTrackbar = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.firmVerLbl = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.buttonWiredSetup = new System.Windows.Forms.Button();
            this.WiFiSetupBTN = new System.Windows.Forms.Button();
            this.panelConnectionControls.SuspendLayout();
            this.ConnectionSetupGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PowerLight)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBoxHubSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LEDTrackbar)).BeginInit();
            this.SuspendLayout();
            // 
            // panelConnectionControls
            // 
            this.panelConnectionControls.Controls.Add(this.WiFi_RB);
            this.panelConnectionControls.Controls.Add(this.EthernetRB);
            this.panelConnectionControls.Controls.Add(this.SerialRB);
            this.panelConnectionControls.Location = new System.Drawing.Point(239, 17);
            this.panelConnectionControls.Name = "panelConnectionControls";
            this.panelConnectionControls.Size = new System.Drawing.Size(110, 69);
            this.panelConnectionControls.TabIndex = 7;
            // 
            // WiFi_RB
            // 
            this.WiFi_RB.AutoSize = true;
            this.WiFi_RB.Location = new System.Drawing.Point(7, 48);
            this.WiFi_RB.Name = "WiFi_RB";
            this.WiFi_RB.Size = new System.Drawing.Size(46, 17);
            this.WiFi_RB.TabIndex = 0;
            this.WiFi_RB.TabStop = true;
            this.WiFi_RB.Text = "WiFi";
            this.toolTip.SetToolTip(this.WiFi_RB, "Connect via wireless Ethernet");
            this.WiFi_RB.UseVisualStyleBackColor = true;
            this.WiFi_RB.CheckedChanged += new System.EventHandler(this.WiFiRB_CheckedChanged);
            // 
            // EthernetRB
            // 
            this.EthernetRB.AutoSize = true;
            this.EthernetRB.Location = new System.Drawing.Point(7, 26);
            this.EthernetRB.Name = "EthernetRB";
            this.EthernetRB.Size = new System.Drawing.Size(96, 17);
            this.EthernetRB.TabIndex = 0;
            this.EthernetRB.TabStop = true;
            this.EthernetRB.Text = "Wired Ethernet";
            this.toolTip.SetToolTip(this.EthernetRB, "Connect via wired Ethernet");
            this.EthernetRB.UseVisualStyleBackColor = true;
            this.EthernetRB.CheckedChanged += new System.EventHandler(this.EthernetRB_CheckedChanged);
            // 
            // SerialRB
            // 
            this.SerialRB.AutoSize = true;
            this.SerialRB.Location = new System.Drawing.Point(7, 4);
            this.SerialRB.Name = "SerialRB";
            this.SerialRB.Size = new System.Drawing.Size(51, 17);
            this.SerialRB.TabIndex = 0;
            this.SerialRB.TabStop = true;
            this.SerialRB.Text = "Serial";
            this.toolTip.SetToolTip(this.SerialRB, "Connect via serial port");
            this.SerialRB.UseVisualStyleBackColor = true;
            this.SerialRB.CheckedChanged += new System.EventHandler(this.SerialRB_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(352, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Com Port:";
            // 
            // ComPortNameCB
            // 
            this.ComPortNameCB.Enabled = false;
            this.ComPortNameCB.FormattingEnabled = true;
            this.ComPortNameCB.Location = new System.Drawing.Point(411, 17);
            this.ComPortNameCB.Name = "ComPortNameCB";
            this.ComPortNameCB.Size = new System.Drawing.Size(114, 21);
            this.ComPortNameCB.TabIndex = 9;
            this.toolTip.SetToolTip(this.ComPortNameCB, "The COM port to be used for the Serial connection.");
            this.ComPortNameCB.SelectionChangeCommitted += new System.EventHandler(this.ComPortNameCB_SelectionChangeCommitted);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(348, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "IP Address:";
            // 
            // ConnectionSetupGB
            // 
            this.ConnectionSetupGB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConnectionSetupGB.Controls.Add(this.IPAddrCB);
            this.ConnectionSetupGB.Controls.Add(this.RefreshDeviceListBTN);
            this.ConnectionSetupGB.Controls.Add(this.DisconnectBTN);
            this.ConnectionSetupGB.Controls.Add(this.panelConnectionControls);
            this.ConnectionSetupGB.Controls.Add(this.PowerLight);
            this.ConnectionSetupGB.Controls.Add(this.label3);
            this.ConnectionSetupGB.Controls.Add(this.ConnectBTN);
            this.ConnectionSetupGB.Controls.Add(this.ComPortNameCB);
            this.ConnectionSetupGB.Controls.Add(this.label4);
            this.ConnectionSetupGB.Location = new System.Drawing.Point(10, 10);
            this.ConnectionSetupGB.Name = "ConnectionSetupGB";
            this.ConnectionSetupGB.Size = new System.Drawing.Size(531, 102);
            this.ConnectionSetupGB.TabIndex = 12;
            this.ConnectionSetupGB.TabStop = false;
            this.ConnectionSetupGB.Text = "Connection Setup";
            // 
            // IPAddrCB
            // 
            this.IPAddrCB.FormattingEnabled = true;
            this.IPAddrCB.Location = new System.Drawing.Point(411, 43);
            this.IPAddrCB.Name = "IPAddrCB";
            this.IPAddrCB.Size = new System.Drawing.Size(114, 21);
            this.IPAddrCB.TabIndex = 15;
            this.toolTip.SetToolTip(this.IPAddrCB, "The network address to be used for Wired and Wireless connections");
            // 
            // RefreshDeviceListBTN
            // 
            this.RefreshDeviceListBTN.Location = new System.Drawing.Point(411, 70);
            this.RefreshDeviceListBTN.Name = "RefreshDeviceListBTN";
            this.RefreshDeviceListBTN.Size = new System.Drawing.Size(114, 23);
            this.RefreshDeviceListBTN.TabIndex = 14;
            this.RefreshDeviceListBTN.Text = "Refresh IP's";
            this.toolTip.SetToolTip(this.RefreshDeviceListBTN, "Search for FocusLynx devices on the network");
            this.RefreshDeviceListBTN.UseVisualStyleBackColor = true;
            this.RefreshDeviceListBTN.Click += new System.EventHandler(this.GetIPBTN_Click);
            // 
            // DisconnectBTN
            // 
            this.DisconnectBTN.Location = new System.Drawing.Point(34, 42);
            this.DisconnectBTN.Name = "DisconnectBTN";
            this.DisconnectBTN.Size = new System.Drawing.Size(75, 23);
            this.DisconnectBTN.TabIndex = 12;
            this.DisconnectBTN.Text = "Disconnect";
            this.toolTip.SetToolTip(this.DisconnectBTN, "Disconnect from the currently used network");
            this.DisconnectBTN.UseVisualStyleBackColor = true;
            this.DisconnectBTN.Click += new System.EventHandler(this.DisconnectBTN_Click);
            // 
            // PowerLight
            // 
            this.PowerLight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PowerLight.Location = new System.Drawing.Point(6, 19);
            this.PowerLight.MaximumSize = new System.Drawing.Size(22, 22);
            this.PowerLight.Name = "PowerLight";
            this.PowerLight.Size = new System.Drawing.Size(22, 22);
            this.PowerLight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PowerLight.TabIndex = 22;
            this.PowerLight.TabStop = false;
            this.toolTip.SetToolTip(this.PowerLight, "Indicates whether connection is established");
            // 
            // ConnectBTN
            // 
            this.ConnectBTN.Location = new System.Drawing.Point(34, 17);
            this.ConnectBTN.Name = "ConnectBTN";
            this.ConnectBTN.Size = new System.Drawing.Size(75, 23);
            this.ConnectBTN.TabIndex = 12;
            this.ConnectBTN.Text = "Connect";
            this.toolTip.SetToolTip(this.ConnectBTN, "Connect using the settings specified below");
            this.ConnectBTN.UseVisualStyleBackColor = true;
            this.ConnectBTN.Click += new System.EventHandler(this.ConnectBTN_Click);
            // 
            // ConnectionMonitor
            // 
            this.ConnectionMonitor.Interval = 250;
            this.ConnectionMonitor.Tick += new System.EventHandler(this.ConnectionMonitor_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 3000;
            this.toolTip1.InitialDelay = 0;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 1000;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(10, 206);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(535, 452);
            this.tabControl1.TabIndex = 23;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.focuserSettingsControl1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(527, 426);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Focuser 1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // focuserSettingsControl1
            // 
            this.focuserSettingsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.focuserSettingsControl1.Location = new System.Drawing.Point(3, 3);
            this.focuserSettingsControl1.Name = "focuserSettingsControl1";
            this.focuserSettingsControl1.Size = new System.Drawing.Size(521, 420);
            this.focuserSettingsControl1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.focuserSettingsControl2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(527, 426);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Focuser 2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // focuserSettingsControl2
            // 
            this.focuserSettingsControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.focuserSettingsControl2.Location = new System.Drawing.Point(3, 3);
            this.focuserSettingsControl2.Name = "focuserSettingsControl2";
            this.focuserSettingsControl2.Size = new System.Drawing.Size(521, 420);
            this.focuserSettingsControl2.TabIndex = 1;
            // 
            // groupBoxHubSettings
            // 
            this.groupBoxHubSettings.Controls.Add(this.LEDTrackbar);
            this.groupBoxHubSettings.Controls.Add(this.label7);
            this.groupBoxHubSettings.Controls.Add(this.firmVerLbl);
            this.groupBoxHubSettings.Controls.Add(this.label13);
            this.groupBoxHubSettings.Controls.Add(this.buttonWiredSetup);
            this.groupBoxHubSettings.Controls.Add(this.WiFiSetupBTN);
            this.groupBoxHubSettings.Location = new System.Drawing.Point(10, 118);
            this.groupBoxHubSettings.Name = "groupBoxHubSettings";
            this.groupBoxHubSettings.Size = new System.Drawing.Size(531, 82);
            this.groupBoxHubSettings.TabIndex = 24;
            this.groupBoxHubSettings.TabStop = false;
            this.groupBoxHubSettings.Text = "Hub Settings";
            // 
            // LEDTrackbar
            // 
            this.LEDTrackbar.Location = new System.Drawing.Point(317, 16);
            this.LEDTrackbar.Maximum = 100;
            this.LEDTrackbar.Name = "LEDTrackbar";
            this.LEDTrackbar.Size = new System.Drawing.Size(208, 45);
            this.LEDTrackbar.TabIndex = 30;
            this.LEDTrackbar.TickFrequency = 10;
            this.LEDTrackbar.Leave += new System.EventHandler(this.LEDTrackbar_Scroll);
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(228, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 29;
            this.label7.Text = "LED Brightness:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // firmVerLbl
            // 
            this.firmVerLbl.AutoSize = true;
            this.firmVerLbl.Location = new System.Drawing.Point(497, 62);
            this.firmVerLbl.Name = "firmVerLbl";
            this.firmVerLbl.Size = new System.Drawing.Size(13, 13);
            this.firmVerLbl.TabIndex = 28;
            this.firmVerLbl.Text = "?";
            // 
            // label13
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label13.Location = new System.Drawing.Point(393, 62);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 17);
            this.label13.TabIndex = 27;
            this.label13.Text = "Firmware Version:";
            // 
            // buttonWiredSetup
            // 
            this.buttonWiredSetup.Location = new System.Drawing.Point(6, 19);
            this.buttonWiredSetup.Name = "buttonWiredSetup";
            this.buttonWiredSetup.Size = new System.Drawing.Size(117, 23);
            this.buttonWiredSetup.TabIndex = 25;
            this.buttonWiredSetup.Text = "Wired Setup";
            this.buttonWiredSetup.UseVisualStyleBackColor = true;
            this.buttonWiredSetup.Click += new System.EventHandler(this.ButtonWiredSetup_Click);
            // 
            // WiFiSetupBTN
            // 
            this.WiFiSetupBTN.Location = new System.Drawing.Point(6, 48);
            this.WiFiSetupBTN.Name = "WiFiSetupBTN";
            this.WiFiSetupBTN.Size = new System.Drawing.Size(117, 23);
            this.WiFiSetupBTN.TabIndex = 14;
            this.WiFiSetupBTN.Text = "WiFi Setup...";
            this.WiFiSetupBTN.UseVisualStyleBackColor = true;
            this.WiFiSetupBTN.Click += new System.EventHandler(this.WiFiSetupBTN_Click);
            // 
            // HubSettingsControl
            // 
            this.Controls.Add(this.groupBoxHubSettings);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.ConnectionSetupGB);
            this.Name = "HubSettingsControl";
            this.Size = new System.Drawing.Size(550, 661);
            this.panelConnectionControls.ResumeLayout(false);
            this.panelConnectionControls.PerformLayout();
            this.ConnectionSetupGB.ResumeLayout(false);
            this.ConnectionSetupGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PowerLight)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBoxHubSettings.ResumeLayout(false);
            this.groupBoxHubSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LEDTrackbar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelConnectionControls;
        private System.Windows.Forms.RadioButton EthernetRB;
        private System.Windows.Forms.RadioButton SerialRB;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ComPortNameCB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox ConnectionSetupGB;
        private System.Windows.Forms.Timer ConnectionMonitor;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button ConnectBTN;
        private System.Windows.Forms.PictureBox PowerLight;
        private System.Windows.Forms.Button DisconnectBTN;
        private System.Windows.Forms.RadioButton WiFi_RB;
        private System.Windows.Forms.Button RefreshDeviceListBTN;
        private System.Windows.Forms.ComboBox IPAddrCB;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private FocuserSettingsControl focuserSettingsControl1;
        private System.Windows.Forms.GroupBox groupBoxHubSettings;
        private System.Windows.Forms.Button WiFiSetupBTN;
        private System.Windows.Forms.Button buttonWiredSetup;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label firmVerLbl;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TrackBar LEDTrackbar;
        private FocuserSettingsControl focuserSettingsControl2;
    }
}
