/*
 * Edits three szwego settings kept in Global.config: a cutoff date and the photo and video
 * switches. On load, the stored values are copied into the date picker and the two checkboxes.
 * Save writes them back as a yyyy-MM-dd string and "1"/"0" flags, then closes the form. Close
 * leaves the config unchanged. szwegoSite reads the same keys, so the key names and formats here
 * must stay in step with what it parses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download.Core;

namespace Obremex.Download.Album.szwego
{
    public class SettingForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpBeforeTime;
        private System.Windows.Forms.CheckBox cbxVideo;
        private System.Windows.Forms.CheckBox cbxPhoto;
        private System.ComponentModel.IContainer components = null;

        public SettingForm()
        {
            InitializeComponent();

        }

        private void SettingForm_Load(object sender, System.EventArgs e)
        {
            string filterBeforeTime = Global.config.getValue("szwego.FilterBeforeTime");
            if (string.IsNullOrEmpty(filterBeforeTime)) filterBeforeTime = "";
            // Fallback when the key is empty or unparsable: 2000-01-01 lets almost every album
            // through. TryParse leaves DateTime.MinValue on failure, which the picker refuses, so
            // the fallback is set again then.
            DateTime filterBeforeTime_d = new DateTime(2000,1,1);
            if (!string.IsNullOrEmpty(filterBeforeTime))
            {
                if (!DateTime.TryParse(filterBeforeTime, out filterBeforeTime_d)) filterBeforeTime_d = new DateTime(2000,1,1);
            }
            dtpBeforeTime.Value = filterBeforeTime_d;

            string photo = Global.config.getValue("szwego.Photo");
            string video = Global.config.getValue("szwego.Video");
            // A box is checked unless its stored value is exactly "0", so a missing or empty key
            // leaves it checked. szwegoSite.detach_items applies the same rule when it decides
            // whether to download photos and video.
            cbxPhoto.Checked = (photo != "0");
            cbxVideo.Checked = (video != "0");

        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Only the date part is kept, in the yyyy-MM-dd form that DateTime.TryParse reads back
            // here and in szwegoSite; any time of day held by the picker is dropped.
            string filterBeforeTime = dtpBeforeTime.Value.ToString("yyyy-MM-dd");
            Global.config.setValue("szwego.FilterBeforeTime", filterBeforeTime);

            Global.config.setValue("szwego.Photo", cbxPhoto.Checked ? "1" : "0");
            Global.config.setValue("szwego.Video", cbxVideo.Checked ? "1" : "0");


            // The values are already in Global.config at this point, so closing the form does not
            // undo them.
            this.Close();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void rbRawSize_CheckedChanged(object sender, System.EventArgs e)
        {

        }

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
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpBeforeTime = new System.Windows.Forms.DateTimePicker();
            this.cbxVideo = new System.Windows.Forms.CheckBox();
            this.cbxPhoto = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(161, 82);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(242, 82);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(190, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "以后的图片";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "仅下载";
            // 
            // dtpBeforeTime
            // 
            this.dtpBeforeTime.Location = new System.Drawing.Point(59, 9);
            this.dtpBeforeTime.Name = "dtpBeforeTime";
            this.dtpBeforeTime.Size = new System.Drawing.Size(126, 21);
            this.dtpBeforeTime.TabIndex = 9;
            // 
            // cbxVideo
            // 
            this.cbxVideo.AutoSize = true;
            this.cbxVideo.Location = new System.Drawing.Point(89, 47);
            this.cbxVideo.Name = "cbxVideo";
            this.cbxVideo.Size = new System.Drawing.Size(48, 16);
            this.cbxVideo.TabIndex = 11;
            this.cbxVideo.Text = "视频";
            this.cbxVideo.UseVisualStyleBackColor = true;
            // 
            // cbxPhoto
            // 
            this.cbxPhoto.AutoSize = true;
            this.cbxPhoto.Location = new System.Drawing.Point(14, 47);
            this.cbxPhoto.Name = "cbxPhoto";
            this.cbxPhoto.Size = new System.Drawing.Size(48, 16);
            this.cbxPhoto.TabIndex = 10;
            this.cbxPhoto.Text = "图片";
            this.cbxPhoto.UseVisualStyleBackColor = true;
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 117);
            this.Controls.Add(this.cbxVideo);
            this.Controls.Add(this.cbxPhoto);
            this.Controls.Add(this.dtpBeforeTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "微商相册图片下载设置";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
