using System;
using System.Windows.Forms;

namespace Obremex.Download.Album.mytx
{
    public class mytxSettingForm : Form
    {
        private Button btnSave;
        private Button btnClose;
        private Label lblTip;
        private GroupBox groupBox1;
        private Label lblStatus;
        private CheckBox cbxDescription;
        private CheckBox cbxSKU;
        private CheckBox cbxMainPhoto;
        private RadioButton rbTitleAsName;
        private RadioButton rbMaterialCodeAsName;
        private GroupBox groupBox3;
        private System.ComponentModel.IContainer components = null;

        public mytxSettingForm()
        {
            InitializeComponent();
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            lblStatus.Text = "";
            string showMainPhoto = CommonLib.App.Global.config.getValue("mytx.Download.MainPhoto");
            string showSKU = CommonLib.App.Global.config.getValue("mytx.Download.SKU");
            string showDescription = CommonLib.App.Global.config.getValue("mytx.Download.Description");
            string showTop = CommonLib.App.Global.config.getValue("mytx.Download.Description.Top");
            string showBottom = CommonLib.App.Global.config.getValue("mytx.Download.Description.Bottom");
            string saveRule = CommonLib.App.Global.config.getValue("mytx.FolderSaveRule");
            string callLogin = CommonLib.App.Global.config.getValue("mytx.CallLogin");

            this.rbTitleAsName.Checked = saveRule != "MaterialCode";
            this.rbMaterialCodeAsName.Checked = saveRule == "MaterialCode";

            this.cbxMainPhoto.Checked = showMainPhoto != "0";
            this.cbxSKU.Checked = showSKU != "0";
            this.cbxDescription.Checked = showDescription != "0";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            CommonLib.App.Global.config.setValue("mytx.Download.MainPhoto", this.cbxMainPhoto.Checked ? "1" : "0", true);
            CommonLib.App.Global.config.setValue("mytx.Download.SKU", this.cbxSKU.Checked ? "1" : "0", true);
            CommonLib.App.Global.config.setValue("mytx.Download.Description", this.cbxDescription.Checked ? "1" : "0", true);
            CommonLib.App.Global.config.setValue("mytx.FolderSaveRule", this.rbMaterialCodeAsName.Checked ? "MaterialCode" : "Title", true);

            lblStatus.Text = "保存成功";
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbxMainPhoto_CheckedChanged(object sender, EventArgs e)
        {
            lblTip.Text = "";
        }

        private void cbxSKU_CheckedChanged(object sender, EventArgs e)
        {
            lblTip.Text = "SKU指宝贝的销售属性集合。同一宝贝具有不同的规格、尺寸、颜色等对应不同的SKU图。";
        }

        private void cbxDescription_CheckedChanged(object sender, EventArgs e)
        {
            lblTip.Text = "描述图包含所有描述图片。如需过滤修饰性图片，请在“软件设置”->“图片过滤”选项卡中设置过滤参数。";
        }

        private void cbxDescriptionTop_CheckedChanged(object sender, EventArgs e)
        {
            lblTip.Text = "顶图多见一些促销信息，如需要请打勾（仅限天猫，淘宝如有需要请联系客服）。";
        }

        private void cbxDescriptionBottom_CheckedChanged(object sender, EventArgs e)
        {
            lblTip.Text = "底图多见一些品牌或公司介绍，如需要请打勾（仅限天猫，淘宝如有需要请联系客服）。";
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblTip = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxDescription = new System.Windows.Forms.CheckBox();
            this.cbxSKU = new System.Windows.Forms.CheckBox();
            this.cbxMainPhoto = new System.Windows.Forms.CheckBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.rbTitleAsName = new System.Windows.Forms.RadioButton();
            this.rbMaterialCodeAsName = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(284, 166);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(365, 166);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblTip
            // 
            this.lblTip.AutoEllipsis = true;
            this.lblTip.Location = new System.Drawing.Point(12, 49);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(410, 33);
            this.lblTip.TabIndex = 2;
            this.lblTip.Text = "下载说明";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxDescription);
            this.groupBox1.Controls.Add(this.cbxSKU);
            this.groupBox1.Controls.Add(this.cbxMainPhoto);
            this.groupBox1.Controls.Add(this.lblTip);
            this.groupBox1.Location = new System.Drawing.Point(12, 71);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(428, 88);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "下载图片选择";
            // 
            // cbxDescription
            // 
            this.cbxDescription.AutoSize = true;
            this.cbxDescription.Location = new System.Drawing.Point(170, 20);
            this.cbxDescription.Name = "cbxDescription";
            this.cbxDescription.Size = new System.Drawing.Size(60, 16);
            this.cbxDescription.TabIndex = 3;
            this.cbxDescription.Text = "描述图";
            this.cbxDescription.UseVisualStyleBackColor = true;
            this.cbxDescription.CheckedChanged += new System.EventHandler(this.cbxDescription_CheckedChanged);
            // 
            // cbxSKU
            // 
            this.cbxSKU.AutoSize = true;
            this.cbxSKU.Location = new System.Drawing.Point(89, 20);
            this.cbxSKU.Name = "cbxSKU";
            this.cbxSKU.Size = new System.Drawing.Size(54, 16);
            this.cbxSKU.TabIndex = 3;
            this.cbxSKU.Text = "SKU图";
            this.cbxSKU.UseVisualStyleBackColor = true;
            this.cbxSKU.CheckedChanged += new System.EventHandler(this.cbxSKU_CheckedChanged);
            // 
            // cbxMainPhoto
            // 
            this.cbxMainPhoto.AutoSize = true;
            this.cbxMainPhoto.Location = new System.Drawing.Point(14, 20);
            this.cbxMainPhoto.Name = "cbxMainPhoto";
            this.cbxMainPhoto.Size = new System.Drawing.Size(48, 16);
            this.cbxMainPhoto.TabIndex = 3;
            this.cbxMainPhoto.Text = "主图";
            this.cbxMainPhoto.UseVisualStyleBackColor = true;
            this.cbxMainPhoto.CheckedChanged += new System.EventHandler(this.cbxMainPhoto_CheckedChanged);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 171);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(53, 12);
            this.lblStatus.TabIndex = 4;
            this.lblStatus.Text = "状态提示";
            // 
            // rbTitleAsName
            // 
            this.rbTitleAsName.AutoSize = true;
            this.rbTitleAsName.Location = new System.Drawing.Point(14, 23);
            this.rbTitleAsName.Name = "rbTitleAsName";
            this.rbTitleAsName.Size = new System.Drawing.Size(107, 16);
            this.rbTitleAsName.TabIndex = 5;
            this.rbTitleAsName.TabStop = true;
            this.rbTitleAsName.Text = "名称作为目录名";
            this.rbTitleAsName.UseVisualStyleBackColor = true;
            // 
            // rbMaterialCodeAsName
            // 
            this.rbMaterialCodeAsName.AutoSize = true;
            this.rbMaterialCodeAsName.Location = new System.Drawing.Point(142, 23);
            this.rbMaterialCodeAsName.Name = "rbMaterialCodeAsName";
            this.rbMaterialCodeAsName.Size = new System.Drawing.Size(119, 16);
            this.rbMaterialCodeAsName.TabIndex = 5;
            this.rbMaterialCodeAsName.TabStop = true;
            this.rbMaterialCodeAsName.Text = "全网ID作为目录名";
            this.rbMaterialCodeAsName.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbMaterialCodeAsName);
            this.groupBox3.Controls.Add(this.rbTitleAsName);
            this.groupBox3.Location = new System.Drawing.Point(12, 10);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(428, 49);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "目录保存规则";
            // 
            // AliexpressSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(452, 197);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AliexpressSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "速卖通产品下载设置";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
