namespace Jalrobex.DriverAccess
{
    partial class InterfaceSetup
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
            this.ServerSettingsBTN = new System.Windows.Forms.Button();
            this.OKBTN = new System.Windows.Forms.Button();
            this.CancelBTN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ServerSettingsBTN
            // 
            this.ServerSettingsBTN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ServerSettingsBTN.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ServerSettingsBTN.Location = new System.Drawing.Point(10, 668);
            this.ServerSettingsBTN.Name = "ServerSettingsBTN";
            this.ServerSettingsBTN.Size = new System.Drawing.Size(140, 23);
            this.ServerSettingsBTN.Text = "Server Connection...";
            this.ServerSettingsBTN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ServerSettingsBTN.UseVisualStyleBackColor = true;
            this.ServerSettingsBTN.Click += new System.EventHandler(this.ServerSettingsBTN_Click);
            // 
            // OKBTN
            // 
            this.OKBTN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBTN.Location = new System.Drawing.Point(384, 668);
            this.OKBTN.Name = "OKBTN";
            this.OKBTN.Size = new System.Drawing.Size(75, 23);
            this.OKBTN.Text = "OK";
            this.OKBTN.UseVisualStyleBackColor = true;
            this.OKBTN.Click += new System.EventHandler(this.OKBTN_Click);
            // 
            // CancelBTN
            // 
            this.CancelBTN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBTN.Location = new System.Drawing.Point(465, 668);
            this.CancelBTN.Name = "CancelBTN";
            this.CancelBTN.Size = new System.Drawing.Size(75, 23);
            this.CancelBTN.Text = "Cancel";
            this.CancelBTN.UseVisualStyleBackColor = true;
            this.CancelBTN.Click += new System.EventHandler(this.CancelBTN_Click);
            // 
            // InterfaceSetup
            // 
            this.CancelButton = this.CancelBTN;
            this.ClientSize = new System.Drawing.Size(550, 700);
            this.Controls.Add(this.ServerSettingsBTN);
            this.Controls.Add(this.OKBTN);
            this.Controls.Add(this.CancelBTN);
            this.Name = "InterfaceSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FocusLynx Setup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InterfaceSetup_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ServerSettingsBTN;
        private System.Windows.Forms.Button OKBTN;
        private System.Windows.Forms.Button CancelBTN;
    }
}
