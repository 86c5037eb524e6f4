namespace Jalrobex.DriverAccess
{
    partial class SetupServerConnectionForm
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupServerConnectionForm));
            this.checkBoxUseLocalHost = new System.Windows.Forms.CheckBox();
            this.labelDefaultPort = new System.Windows.Forms.Label();
            this.numericUpDownPortNumber = new System.Windows.Forms.NumericUpDown();
            this.labelRemoteIPAddress = new System.Windows.Forms.Label();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.numericUpDownIPBlock1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownIPBlock2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownIPBlock3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownIPBlock4 = new System.Windows.Forms.NumericUpDown();
            this.buttonRestartServer = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPortNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock4)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxUseLocalHost
            // 
            this.checkBoxUseLocalHost.AutoSize = true;
            this.checkBoxUseLocalHost.Location = new System.Drawing.Point(12, 12);
            this.checkBoxUseLocalHost.Name = "checkBoxUseLocalHost";
            this.checkBoxUseLocalHost.Size = new System.Drawing.Size(134, 17);
            this.checkBoxUseLocalHost.TabIndex = 0;
            this.checkBoxUseLocalHost.Text = "Driver is running locally";
            this.checkBoxUseLocalHost.UseVisualStyleBackColor = true;
            // 
            // labelDefaultPort
            // 
            this.labelDefaultPort.AutoSize = true;
            this.labelDefaultPort.Location = new System.Drawing.Point(9, 45);
            this.labelDefaultPort.Name = "labelDefaultPort";
            this.labelDefaultPort.Size = new System.Drawing.Size(66, 13);
            this.labelDefaultPort.TabIndex = 1;
            this.labelDefaultPort.Text = "Port Number";
            // 
            // numericUpDownPortNumber
            // 
            this.numericUpDownPortNumber.Location = new System.Drawing.Point(81, 43);
            this.numericUpDownPortNumber.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPortNumber.Name = "numericUpDownPortNumber";
            this.numericUpDownPortNumber.Size = new System.Drawing.Size(62, 20);
            this.numericUpDownPortNumber.TabIndex = 2;
            // 
            // labelRemoteIPAddress
            // 
            this.labelRemoteIPAddress.AutoSize = true;
            this.labelRemoteIPAddress.Location = new System.Drawing.Point(9, 79);
            this.labelRemoteIPAddress.Name = "labelRemoteIPAddress";
            this.labelRemoteIPAddress.Size = new System.Drawing.Size(57, 13);
            this.labelRemoteIPAddress.TabIndex = 3;
            this.labelRemoteIPAddress.Text = "Remote IP";
            // 
            // buttonTestConnection
            // 
            this.buttonTestConnection.Location = new System.Drawing.Point(175, 103);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(131, 23);
            this.buttonTestConnection.TabIndex = 5;
            this.buttonTestConnection.Text = "Test Connection";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            this.buttonTestConnection.Click += new System.EventHandler(this.ButtonTestConnection_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(12, 132);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(231, 132);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // numericUpDownIPBlock1
            // 
            this.numericUpDownIPBlock1.Location = new System.Drawing.Point(72, 77);
            this.numericUpDownIPBlock1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIPBlock1.Name = "numericUpDownIPBlock1";
            this.numericUpDownIPBlock1.Size = new System.Drawing.Size(54, 20);
            this.numericUpDownIPBlock1.TabIndex = 8;
            // 
            // numericUpDownIPBlock2
            // 
            this.numericUpDownIPBlock2.Location = new System.Drawing.Point(132, 77);
            this.numericUpDownIPBlock2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIPBlock2.Name = "numericUpDownIPBlock2";
            this.numericUpDownIPBlock2.Size = new System.Drawing.Size(54, 20);
            this.numericUpDownIPBlock2.TabIndex = 9;
            // 
            // numericUpDownIPBlock3
            // 
            this.numericUpDownIPBlock3.Location = new System.Drawing.Point(192, 77);
            this.numericUpDownIPBlock3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIPBlock3.Name = "numericUpDownIPBlock3";
            this.numericUpDownIPBlock3.Size = new System.Drawing.Size(54, 20);
            this.numericUpDownIPBlock3.TabIndex = 10;
            // 
            // numericUpDownIPBlock4
            // 
            this.numericUpDownIPBlock4.Location = new System.Drawing.Point(252, 77);
            this.numericUpDownIPBlock4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIPBlock4.Name = "numericUpDownIPBlock4";
            this.numericUpDownIPBlock4.Size = new System.Drawing.Size(54, 20);
            this.numericUpDownIPBlock4.TabIndex = 11;
            // 
            // buttonRestartServer
            // 
            this.buttonRestartServer.Location = new System.Drawing.Point(175, 6);
            this.buttonRestartServer.Name = "buttonRestartServer";
            this.buttonRestartServer.Size = new System.Drawing.Size(131, 23);
            this.buttonRestartServer.TabIndex = 13;
            this.buttonRestartServer.Text = "Restart Server";
            this.buttonRestartServer.UseVisualStyleBackColor = true;
            this.buttonRestartServer.Click += new System.EventHandler(this.RestartServerToolStripMenuItem_Click);
            // 
            // SetupServerConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 163);
            this.Controls.Add(this.buttonRestartServer);
            this.Controls.Add(this.numericUpDownIPBlock4);
            this.Controls.Add(this.numericUpDownIPBlock3);
            this.Controls.Add(this.numericUpDownIPBlock2);
            this.Controls.Add(this.numericUpDownIPBlock1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonTestConnection);
            this.Controls.Add(this.labelRemoteIPAddress);
            this.Controls.Add(this.numericUpDownPortNumber);
            this.Controls.Add(this.labelDefaultPort);
            this.Controls.Add(this.checkBoxUseLocalHost);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SetupServerConnectionForm";
            this.Text = "Setup Server Connection";
            this.Load += new System.EventHandler(this.SetupServerConnectionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPortNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIPBlock4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.CheckBox checkBoxUseLocalHost;
        private System.Windows.Forms.Label labelDefaultPort;
        private System.Windows.Forms.NumericUpDown numericUpDownPortNumber;
        private System.Windows.Forms.Label labelRemoteIPAddress;
        private System.Windows.Forms.Button buttonTestConnection;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.NumericUpDown numericUpDownIPBlock1;
        private System.Windows.Forms.NumericUpDown numericUpDownIPBlock2;
        private System.Windows.Forms.NumericUpDown numericUpDownIPBlock3;
        private System.Windows.Forms.NumericUpDown numericUpDownIPBlock4;
        private System.Windows.Forms.Button buttonRestartServer;
    }
}
