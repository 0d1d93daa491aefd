using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;

namespace winlogsxp.Forms
{
    public partial class FormSplash : Form
    {

        /// <summary>
        /// Chooses what Load shows: licence/trial status, or one fixed caution message set by the
        /// caller in pMode and pMessage.
        /// </summary>
        public enum eMode
        {
            em_Splash,
            em_Caution,
        }

        public delegate void delFinish();
        public event delFinish evtFinish;
        GraphicsPath mpath;

        public eMode pMode { get; set; }
        public bool pLicenseState { get; set; }
        public double pLicenceDay { get; set; }
        public int pTrialDay { get; set; }
        public string pMessage { get; set; }

        public FormSplash()
        {
            InitializeComponent();

            //角丸四角の描画領域作成
            mpath = new GraphicsPath();
            // Corner radius in pixels. Each corner is a quarter pie of diameter 30, and the three
            // rectangles fill the cross between them.
            int rad = 15;
            // The region is built once from the size set by InitializeComponent, so resizing the
            // form later does not reshape the rounded outline.
            mpath.AddPie(0, 0, rad * 2, rad * 2, 180, 90);
            mpath.AddPie(Width - rad * 2, 0, rad * 2, rad * 2, 270, 90);
            mpath.AddPie(0, Height - rad * 2, rad * 2, rad * 2, 90, 90);
            mpath.AddPie(Width - rad * 2, Height - rad * 2, rad * 2, rad * 2, 0, 90);
            mpath.AddRectangle(new Rectangle(rad, 0, Width - rad * 2, Height));
            mpath.AddRectangle(new Rectangle(0, rad, rad, Height - rad * 2));
            mpath.AddRectangle(new Rectangle(Width - rad, rad, rad, Height - rad * 2));
            Region = new Region(mpath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The whole show, fade in, hold and fade out, runs synchronously inside Load. ShowDialog
        /// only returns after evtFinish closes the form.
        /// </summary>
        private void FormSplash_Load(object sender, EventArgs e)
        {
            if (pMode == eMode.em_Splash)
            {
                string str = "";
                Boolean pFlg = false;

                // pLicenceDay holds seconds, not days. For example, 90061 seconds gives 1 day, 1
                // hour and 1 minute.
                TimeSpan t = TimeSpan.FromSeconds(pLicenceDay);
                int pDay = t.Days;
                int pHour = t.Hours;
                int pMinutes = t.Minutes;

                switch (pLicenseState)
                {
                    case false:
                        lblExpiration.Text = "";
                        //試用期限の確認
                        if (pTrialDay < 0)
                        {
                            //試用期限切れ旨メッセージ表示
                            str = "失効しました。アンインストールしてください";
                        }
                        else
                        {
                            //試用期限内
                            str = "試用期限: あと " + pTrialDay + "日間試用できます";
                            pFlg = true;
                        }
                        break;
                    case true:
                        //ライセンスを持っている

                        if (pDay >= 1)
                        {
                            //日
                            lblExpiration.Text = DateTime.Now.AddSeconds(pLicenceDay).ToString("有効期限 yyyy年MM月dd日");
                        }
                        else if (pHour != 0)
                        {
                            //日付に切り替わったときは日数で表示しているため
                            //24時間未満で時間表示
                            lblExpiration.Text = "有効期限 あと " + pHour + "時間";
                        }
                        else
                        {
                            //1時間未満は分で表示する
                            lblExpiration.Text = "有効期限 あと " + pMinutes + "分";
                        }

                        //ライセンスの残り日数確認
                        if (pDay >= 33)
                        {
                            str = "ライセンス認証されています";
                            pFlg = true;
                        }


                        if (pDay >= 1 && pDay <= 32)
                        {//あと数日メッセージ表示
                            str = "あと " + pDay + "日までにライセンスを\nアップデートしてください";
                            pFlg = true;
                        }
                        if (pDay <= 0)
                        {
                            //0日でメッセージ表示
                            //「時間」では日付に切り替わったときは日数で表示しているため、
                            //24時間未満で時間に表示
                            if (pHour != 0)
                            {
                                pFlg = true;

                                str = "あと " + pHour + "時間以内にライセンスを\nアップデートしてください";
                            }
                            else if (pMinutes != 0)
                            {
                                pFlg = true;

                                str = "あと " + pMinutes + "分以内にライセンスを\nアップデートしてください";
                            }
                            else
                            {
                                lblExpiration.Text = "";

                                str = "失効しました。アンインストールしてください";
                            }

                        }
                        break;

                }

                lblMessage.Text = str;
                // The protect icon and its label appear only while the trial or licence is still
                // usable.
                picprotect.Visible = pFlg;
                lblprotect.Visible = pFlg;
            }

            if (this.pMode == eMode.em_Caution)
            {
                this.lblExpiration.Text = "";
                this.lblMessage.Text = this.pMessage;
            }

            // Starts fully transparent, and the visibility toggle makes the window appear during
            // Load, so the fade-in starts from nothing.
            this.Opacity = 0.0;
            this.Visible = false;
            this.Visible = true;
            this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;

            

            // Fade in over 28 steps of 60 ms, about 1.7 s. The last step asks for 1.08, which the
            // form clamps to 1.0.
            for (int i = 0; i < 110; i += 4)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(60);
                Opacity = 0.01 * i;

            }
            // Hold for 22 × 200 ms, about 4.4 s. In caution mode the message alternates between
            // text colour and background colour, so it blinks.
            for (int i = 0; i < 22; i++)
            {
                if (this.pMode == eMode.em_Caution)
                {
                    if (this.lblMessage.ForeColor == System.Drawing.SystemColors.ControlText)
                    {
                        this.lblMessage.ForeColor = System.Drawing.SystemColors.Control;
                    }
                    else
                    {
                        this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
                    }
                }
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(200);
            }

            if (this.pMode == eMode.em_Caution)
            {
                // Restore the readable colour whatever the blink count left.
                this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            }

            // Fade out over 28 steps of 10 ms. The last value, -0.08, clamps to 0.
            for (int i = 0; i < 110; i += 4)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
                Opacity = 1.0 - 0.01 * i;
            }
            // Main's handler closes the form. Without a subscriber ShowDialog would never return.
            if (evtFinish != null)
            {
                evtFinish();
            }
        }

    }
}
