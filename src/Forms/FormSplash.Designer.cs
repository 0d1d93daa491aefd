namespace winlogsxp.Forms
{
    partial class FormSplash
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSplash));
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblprotect = new System.Windows.Forms.Label();
            this.picprotect = new System.Windows.Forms.PictureBox();
            this.lblExpiration = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picprotect)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.SystemColors.Control;
            this.lblMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblMessage.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMessage.Location = new System.Drawing.Point(0, 173);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(324, 27);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "発見伝\r\nNotice";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblprotect
            // 
            this.lblprotect.BackColor = System.Drawing.Color.Transparent;
            this.lblprotect.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblprotect.ForeColor = System.Drawing.Color.White;
            this.lblprotect.Location = new System.Drawing.Point(157, 98);
            this.lblprotect.Name = "lblprotect";
            this.lblprotect.Size = new System.Drawing.Size(132, 35);
            this.lblprotect.TabIndex = 2;
            this.lblprotect.Text = "保護されています";
            this.lblprotect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picprotect
            // 
            this.picprotect.Image = ((System.Drawing.Image)(resources.GetObject("picprotect.Image")));
            this.picprotect.Location = new System.Drawing.Point(123, 94);
            this.picprotect.Name = "picprotect";
            this.picprotect.Size = new System.Drawing.Size(37, 39);
            this.picprotect.TabIndex = 3;
            this.picprotect.TabStop = false;
            // 
            // lblExpiration
            // 
            this.lblExpiration.BackColor = System.Drawing.SystemColors.Control;
            this.lblExpiration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblExpiration.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExpiration.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblExpiration.Location = new System.Drawing.Point(0, 160);
            this.lblExpiration.Margin = new System.Windows.Forms.Padding(0);
            this.lblExpiration.Name = "lblExpiration";
            this.lblExpiration.Size = new System.Drawing.Size(324, 13);
            this.lblExpiration.TabIndex = 4;
            this.lblExpiration.Text = "有効期限 YYYY年MM月DD日";
            this.lblExpiration.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // FormSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Desktop;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(324, 200);
            this.ControlBox = false;
            this.Controls.Add(this.lblExpiration);
            this.Controls.Add(this.picprotect);
            this.Controls.Add(this.lblprotect);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormSplash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormSplash_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picprotect)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblprotect;
        private System.Windows.Forms.PictureBox picprotect;
        private System.Windows.Forms.Label lblExpiration;
    }
}
