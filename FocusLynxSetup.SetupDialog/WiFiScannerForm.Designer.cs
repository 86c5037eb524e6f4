namespace FocusLynxSetup.SetupDialog
{
    partial class WiFiScannerForm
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
            this.NetworksLV = new System.Windows.Forms.ListView();
            this.StatusLBL = new System.Windows.Forms.Label();
            this.ScanBTN = new System.Windows.Forms.Button();
            this.OKBTN = new System.Windows.Forms.Button();
            this.CancelBTN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NetworksLV
            // 
            this.NetworksLV.Columns.Add("Network", 170);
            this.NetworksLV.Columns.Add("Security", 70);
            this.NetworksLV.Columns.Add("Signal", 60);
            this.NetworksLV.FullRowSelect = true;
            this.NetworksLV.HideSelection = false;
            this.NetworksLV.Location = new System.Drawing.Point(12, 12);
            this.NetworksLV.MultiSelect = false;
            this.NetworksLV.Name = "NetworksLV";
            this.NetworksLV.Size = new System.Drawing.Size(320, 200);
            this.NetworksLV.View = System.Windows.Forms.View.Details;
            this.NetworksLV.SelectedIndexChanged += new System.EventHandler(this.NetworksLV_SelectedIndexChanged);
            this.NetworksLV.DoubleClick += new System.EventHandler(this.OKBTN_Click);
            // 
            // StatusLBL
            // 
            this.StatusLBL.Location = new System.Drawing.Point(12, 218);
            this.StatusLBL.Name = "StatusLBL";
            this.StatusLBL.Size = new System.Drawing.Size(320, 17);
            this.StatusLBL.Text = "Scanning...";
            // 
            // ScanBTN
            // 
            this.ScanBTN.Location = new System.Drawing.Point(12, 240);
            this.ScanBTN.Name = "ScanBTN";
            this.ScanBTN.Size = new System.Drawing.Size(75, 23);
            this.ScanBTN.Text = "Scan Again";
            this.ScanBTN.UseVisualStyleBackColor = true;
            this.ScanBTN.Click += new System.EventHandler(this.ScanBTN_Click);
            // 
            // OKBTN
            // 
            this.OKBTN.Enabled = false;
            this.OKBTN.Location = new System.Drawing.Point(176, 240);
            this.OKBTN.Name = "OKBTN";
            this.OKBTN.Size = new System.Drawing.Size(75, 23);
            this.OKBTN.Text = "OK";
            this.OKBTN.UseVisualStyleBackColor = true;
            this.OKBTN.Click += new System.EventHandler(this.OKBTN_Click);
            // 
            // CancelBTN
            // 
            this.CancelBTN.Location = new System.Drawing.Point(257, 240);
            this.CancelBTN.Name = "CancelBTN";
            this.CancelBTN.Size = new System.Drawing.Size(75, 23);
            this.CancelBTN.Text = "Cancel";
            this.CancelBTN.UseVisualStyleBackColor = true;
            this.CancelBTN.Click += new System.EventHandler(this.CancelBTN_Click);
            // 
            // WiFiScannerForm
            // 
            this.CancelButton = this.CancelBTN;
            this.ClientSize = new System.Drawing.Size(344, 275);
            this.Controls.Add(this.NetworksLV);
            this.Controls.Add(this.StatusLBL);
            this.Controls.Add(this.ScanBTN);
            this.Controls.Add(this.OKBTN);
            this.Controls.Add(this.CancelBTN);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WiFiScannerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WiFi Scanner";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.WiFiScannerForm_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView NetworksLV;
        private System.Windows.Forms.Label StatusLBL;
        private System.Windows.Forms.Button ScanBTN;
        private System.Windows.Forms.Button OKBTN;
        private System.Windows.Forms.Button CancelBTN;
    }
}
