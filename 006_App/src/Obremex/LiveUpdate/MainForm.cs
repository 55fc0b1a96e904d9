/*
 * Shows update progress while the RequestHelper singleton runs the update. args[0] is the program
 * to start afterwards, and args[1], when present, becomes the caller product code. Load reads the
 * config, starts the timer and launches the task. Each tick copies status, message and progress
 * from RequestHelper into the controls, and Failed reveals the retry and skip buttons.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Obremex.CommonLib.App;

namespace Obremex.LiveUpdate
{
    public partial class MainForm : Form
    {
        private string[] _args;

        public MainForm(string[] args)
        {
            _args = args;

            InitializeComponent();
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            update_message(RequestHelper.Instance.CurrentProcessMessage);

            switch (RequestHelper.Instance.Status)
            { 
                case UpdateStatus.Successed:
                    timer1.Stop();
                    RequestHelper.Instance.stop();

                    if (System.IO.File.Exists(_args[0]))
                    {
                        System.Diagnostics.Process.Start(_args[0]);
                    }

                    tSmartProgressBar1.Value = tSmartProgressBar1.Maximum;

                    // Waits about five seconds, 50 pauses of 100 ms, with DoEvents between them so
                    // the form keeps repainting before the application exits.
                    for (int i = 0; i < 50; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }

                    Application.Exit();
                    break;
                case UpdateStatus.Failed:
                    this.btnRetry.Visible = true;
                    this.btnClose.Visible = true;
                    break;
            }

            lblCurrentFile.Text = RequestHelper.Instance.CurrentFileName;
            // Maximum is set before Value because a Value above the current Maximum throws; both
            // lengths are cast to int.
            tSmartProgressBar1.Maximum = (int)RequestHelper.Instance.CurrentFileLength;
            tSmartProgressBar1.Value = (int)RequestHelper.Instance.CurrentFileDownloadedLength;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Global.Instance.config.loadConfig();

            if (_args.Length > 1)
            {
                Global.Instance.CallerProductCode = _args[1];
            }

            timer1.Start();

            start();
        }

        private void start()
        {
            this.btnRetry.Visible = false;
            this.btnClose.Visible = false;

            update_message("开始检测更新...");

            lblCurrentFile.Text = "";
            // Maximum goes to zero first so that the zero Value is in range.
            tSmartProgressBar1.Maximum = 0;
            tSmartProgressBar1.Value = 0;

            RequestHelper.Instance.LaunchTask();
        }

        private void update_message(string msg)
        {
            lblMessage.Text = msg;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Skipping records NoUpdate as "1" in the config, then hands control back to the
            // caller program named in args[0].
            Global.Instance.config.setValue("NoUpdate", "1", true);

            this.Close();

            System.Diagnostics.Process.Start(_args[0]);
        }
    }
}
