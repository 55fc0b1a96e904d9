namespace Obremex.LiveUpdate
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            this.lblLocalVersionTitle = new System.Windows.Forms.Label();
            this.lblCurrentFile = new System.Windows.Forms.Label();
            this.lblProgressTitle = new System.Windows.Forms.Label();
            this.tSmartProgressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnRetry = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLocalVersionTitle
            // 
            this.lblLocalVersionTitle.AutoSize = true;
            this.lblLocalVersionTitle.ForeColor = System.Drawing.Color.DimGray;
            this.lblLocalVersionTitle.Location = new System.Drawing.Point(13, 16);
            this.lblLocalVersionTitle.Name = "lblLocalVersionTitle";
            this.lblLocalVersionTitle.Size = new System.Drawing.Size(65, 12);
            this.lblLocalVersionTitle.TabIndex = 0;
            this.lblLocalVersionTitle.Text = "当前文件：";
            // 
            // lblCurrentFile
            // 
            this.lblCurrentFile.AutoSize = true;
            this.lblCurrentFile.ForeColor = System.Drawing.Color.DimGray;
            this.lblCurrentFile.Location = new System.Drawing.Point(84, 16);
            this.lblCurrentFile.Name = "lblCurrentFile";
            this.lblCurrentFile.Size = new System.Drawing.Size(29, 12);
            this.lblCurrentFile.TabIndex = 0;
            this.lblCurrentFile.Text = "    ";
            // 
            // lblProgressTitle
            // 
            this.lblProgressTitle.AutoSize = true;
            this.lblProgressTitle.ForeColor = System.Drawing.Color.DimGray;
            this.lblProgressTitle.Location = new System.Drawing.Point(13, 45);
            this.lblProgressTitle.Name = "lblProgressTitle";
            this.lblProgressTitle.Size = new System.Drawing.Size(65, 12);
            this.lblProgressTitle.TabIndex = 0;
            this.lblProgressTitle.Text = "当前进度：";
            // 
            // tSmartProgressBar1
            // 
            this.tSmartProgressBar1.ForeColor = System.Drawing.Color.DimGray;
            this.tSmartProgressBar1.Location = new System.Drawing.Point(84, 41);
            this.tSmartProgressBar1.Name = "tSmartProgressBar1";
            this.tSmartProgressBar1.Size = new System.Drawing.Size(362, 23);
            this.tSmartProgressBar1.TabIndex = 1;
            // 
            // btnRetry
            // 
            this.btnRetry.Location = new System.Drawing.Point(330, 76);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(55, 23);
            this.btnRetry.TabIndex = 2;
            this.btnRetry.Text = "重试";
            this.btnRetry.UseVisualStyleBackColor = true;
            this.btnRetry.Visible = false;
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.DimGray;
            this.lblMessage.Location = new System.Drawing.Point(13, 76);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(311, 23);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "     ";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(391, 76);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(55, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "跳过";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 110);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.tSmartProgressBar1);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblProgressTitle);
            this.Controls.Add(this.lblCurrentFile);
            this.Controls.Add(this.lblLocalVersionTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "在线更新";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblLocalVersionTitle;
        private System.Windows.Forms.Label lblCurrentFile;
        private System.Windows.Forms.Label lblProgressTitle;
        private System.Windows.Forms.ProgressBar tSmartProgressBar1;
        private System.Windows.Forms.Button btnRetry;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClose;
    }
}
