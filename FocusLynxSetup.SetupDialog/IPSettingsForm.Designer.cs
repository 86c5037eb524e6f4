namespace FocusLynxSetup.SetupDialog
{
    partial class IPSettingsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.CurrentGB = new System.Windows.Forms.GroupBox();
            this.CurrentIPLBL = new System.Windows.Forms.Label();
            this.CurrentMaskLBL = new System.Windows.Forms.Label();
            this.CurrentGatewayLBL = new System.Windows.Forms.Label();
            this.MACLBL = new System.Windows.Forms.Label();
            this.StaticGB = new System.Windows.Forms.GroupBox();
            this.StaticIPTB = new System.Windows.Forms.TextBox();
            this.StaticMaskTB = new System.Windows.Forms.TextBox();
            this.GatewayTB = new System.Windows.Forms.TextBox();
            this.DHCPCB = new System.Windows.Forms.CheckBox();
            this.ApplyBTN = new System.Windows.Forms.Button();
            this.CancelBTN = new System.Windows.Forms.Button();
            this.CurrentGB.SuspendLayout();
            this.StaticGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // CurrentGB
            // 
            AddRow(this.CurrentGB, "IP Address:", this.CurrentIPLBL, 0);
            AddRow(this.CurrentGB, "Subnet Mask:", this.CurrentMaskLBL, 1);
            AddRow(this.CurrentGB, "Gateway:", this.CurrentGatewayLBL, 2);
            AddRow(this.CurrentGB, "MAC Address:", this.MACLBL, 3);
            this.CurrentGB.Location = new System.Drawing.Point(12, 12);
            this.CurrentGB.Size = new System.Drawing.Size(300, 130);
            this.CurrentGB.Text = "Current Settings";
            // 
            // StaticGB
            // 
            AddRow(this.StaticGB, "IP Address:", this.StaticIPTB, 0);
            AddRow(this.StaticGB, "Subnet Mask:", this.StaticMaskTB, 1);
            AddRow(this.StaticGB, "Gateway:", this.GatewayTB, 2);
            this.DHCPCB.AutoSize = true;
            this.DHCPCB.Location = new System.Drawing.Point(110, 104);
            this.DHCPCB.Name = "DHCPCB";
            this.DHCPCB.Text = "Use DHCP";
            this.StaticGB.Controls.Add(this.DHCPCB);
            this.StaticGB.Location = new System.Drawing.Point(12, 150);
            this.StaticGB.Size = new System.Drawing.Size(300, 130);
            this.StaticGB.Text = "Static Settings";
            // 
            // ApplyBTN
            // 
            this.ApplyBTN.Location = new System.Drawing.Point(156, 290);
            this.ApplyBTN.Name = "ApplyBTN";
            this.ApplyBTN.Size = new System.Drawing.Size(75, 23);
            this.ApplyBTN.Text = "Apply";
            this.ApplyBTN.UseVisualStyleBackColor = true;
            this.ApplyBTN.Click += new System.EventHandler(this.ApplyBTN_Click);
            // 
            // CancelBTN
            // 
            this.CancelBTN.Location = new System.Drawing.Point(237, 290);
            this.CancelBTN.Name = "CancelBTN";
            this.CancelBTN.Size = new System.Drawing.Size(75, 23);
            this.CancelBTN.Text = "Cancel";
            this.CancelBTN.UseVisualStyleBackColor = true;
            this.CancelBTN.Click += new System.EventHandler(this.CancelBTN_Click);
            // 
            // IPSettingsForm
            // 
            this.AcceptButton = this.ApplyBTN;
            this.CancelButton = this.CancelBTN;
            this.ClientSize = new System.Drawing.Size(324, 325);
            this.Controls.Add(this.CurrentGB);
            this.Controls.Add(this.StaticGB);
            this.Controls.Add(this.ApplyBTN);
            this.Controls.Add(this.CancelBTN);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.CurrentGB.ResumeLayout(false);
            this.StaticGB.ResumeLayout(false);
            this.StaticGB.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Puts a caption and its value control on one row of a group box.
        /// </summary>
        private static void AddRow(System.Windows.Forms.GroupBox box, string caption, System.Windows.Forms.Control value, int row)
        {
            int top = 22 + row * 26;
            box.Controls.Add(new System.Windows.Forms.Label { AutoSize = true, Location = new System.Drawing.Point(10, top + 3), Text = caption });
            value.Location = new System.Drawing.Point(110, top);
            value.Size = new System.Drawing.Size(170, 20);
            box.Controls.Add(value);
        }

        #endregion

        private System.Windows.Forms.GroupBox CurrentGB;
        private System.Windows.Forms.Label CurrentIPLBL;
        private System.Windows.Forms.Label CurrentMaskLBL;
        private System.Windows.Forms.Label CurrentGatewayLBL;
        private System.Windows.Forms.Label MACLBL;
        private System.Windows.Forms.GroupBox StaticGB;
        private System.Windows.Forms.TextBox StaticIPTB;
        private System.Windows.Forms.TextBox StaticMaskTB;
        private System.Windows.Forms.TextBox GatewayTB;
        private System.Windows.Forms.CheckBox DHCPCB;
        private System.Windows.Forms.Button ApplyBTN;
        private System.Windows.Forms.Button CancelBTN;
    }
}
