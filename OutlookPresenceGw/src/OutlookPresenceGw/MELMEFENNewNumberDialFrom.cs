/*
 * Borderless, topmost pop-up that takes a typed number and starts a voice, phone or video call
 * through BTBCIMClient's API. The constructor first sets the thread culture from Outlook's UI
 * language, then builds the controls, then adds tooltips and shortens long button labels. A key
 * filter limits what can be typed. Each call button starts a communication only for non-blank
 * input and then hides the form. On load the form places itself near the mouse cursor, and it
 * closes when it loses activation.
 */
using System.Windows.Forms;

namespace OutlookPresenceGw
{
    public partial class MELMEFENNewNumberDialFrom : Form
    {
        #region Public Variables
        /// <summary>
        /// Labels of this length or longer get cut. A 30-character label becomes its first 19
        /// characters plus "...", for 22 in all.
        /// </summary>
        public const int maxTextCharLimit = 22;
        public const string suffixStr = "...";
        /// <summary>
        /// Fallback culture identifier, used when Outlook is not version 15 or 16 or the registry
        /// value is absent.
        /// </summary>
        public const int DEFAULT_CULTURINFO = 1033;
        #endregion
        public MELMEFENNewNumberDialFrom()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");

            // Must run before InitializeComponent, because the designer reads Properties.Resources
            // strings there and those resolve against CurrentUICulture.
            setCurrentCultureInfo();

            InitializeComponent();
            // Runs after InitializeComponent because it reads the button texts set there.
            updateResource();

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Done");
        }

        public void setCurrentCultureInfo()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");

            // Reads the default value of CurVer, for example "Outlook.Application.16". A missing
            // key gives null, so neither branch matches and the default stays.
            string outlookVersion = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\Outlook.Application\CurVer", "", "");
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Outlook application version "+outlookVersion);
            int cultureLangCode = DEFAULT_CULTURINFO;

            if (outlookVersion == "Outlook.Application.15")
            {
                cultureLangCode = (int)(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\15.0\Outlook", "LastUILanguage", DEFAULT_CULTURINFO) ?? DEFAULT_CULTURINFO);
            }
            else if (outlookVersion == "Outlook.Application.16")
            {
                cultureLangCode = (int)(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Outlook", "LastUILanguage", DEFAULT_CULTURINFO) ?? DEFAULT_CULTURINFO);
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Ui language code: " + cultureLangCode);
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(cultureLangCode);
            // Both cultures are set on the calling thread and stay in effect after this form
            // closes.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "CultureInfo language : "+cultureLangCode);

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Video Text : " + OutlookPresenceGw.Properties.Resources.videoCallCMItem);

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "CallFromPhone text : " + OutlookPresenceGw.Properties.Resources.callPhoneCMItem);

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Call text : " + OutlookPresenceGw.Properties.Resources.callCMItem);

        }

        public void updateResource()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            
            // ToolTip for not fit Button
            ToolTip videoToolTip = new ToolTip();
            // Tooltips capture the full label before the truncation below, so hovering still shows
            // the whole text.
            videoToolTip.SetToolTip(btnVideo, btnVideo.Text);

            ToolTip callToolTip = new ToolTip();
            callToolTip.SetToolTip(btnCall, btnCall.Text);

            ToolTip callFromPhoneToolTip = new ToolTip();
            callFromPhoneToolTip.SetToolTip(btnCallFromPhone, btnCallFromPhone.Text);

            // Truncation must follow the tooltip setup; swapped, the tooltips would show the
            // shortened text.
            btnCall.Text = makeShortIFRequired(btnCall.Text);
            btnCallFromPhone.Text = makeShortIFRequired(btnCallFromPhone.Text);
            btnVideo.Text = makeShortIFRequired(btnVideo.Text);
        }

        public string makeShortIFRequired(string fullString)
        {
            // A label of exactly 22 characters is not below the limit, so it becomes 19 characters
            // plus "...".
            if (fullString.Length < maxTextCharLimit)
            {
                return fullString;
            }
            return fullString.Substring(0, maxTextCharLimit-suffixStr.Length) + suffixStr;
        }
        private void MELMEFENNewNumberDialFrom_Load(object sender, System.EventArgs e)
        {
            Deactivate += new System.EventHandler(this.MELMEFENNewNumberDialFrom_Deactivate);
            // Puts the form's top-left corner 50 pixels left of and 125 pixels above the cursor.
            Left = Cursor.Position.X - (50);
            Top = Cursor.Position.Y - 125;
        }

        private void btnCall_Click(object sender, System.EventArgs e)
        {
            // Whitespace-only input starts nothing, but the form still hides. The untrimmed text
            // is what gets passed.
            if(txtPhoneNum.Text.Trim().Length > 0)
            {
                BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtVoIPCall, txtPhoneNum.Text);
            }
            Hide();
            Invalidate();
        }
        private void btnCallFromPhone_Click(object sender, System.EventArgs e)
        {
            // Same flow as btnCall_Click, differing only in the communication type.
            if (txtPhoneNum.Text.Trim().Length > 0)
            {
                BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtXsiCall, txtPhoneNum.Text);
            }
            Hide();
            Invalidate();
        }
        private void btnVideo_Click(object sender, System.EventArgs e)
        {
            // Same flow again, requesting a video call.
            if (txtPhoneNum.Text.Trim().Length > 0)
            {
                BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtVideoCall, txtPhoneNum.Text);
            }
            Hide();
            Invalidate();
        }

        private void txtPhoneNum_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            int num = 0;
            // int.TryParse on a single character succeeds only for the digits 0-9. Those, the
            // listed punctuation and backspace pass through; any other key is marked handled so it
            // never reaches the text box.
            if (!(int.TryParse(e.KeyChar.ToString(), out num) || e.KeyChar == '+' ||  e.KeyChar == '-' || e.KeyChar == ' ' || e.KeyChar == '(' || e.KeyChar == ')'
                || e.KeyChar == '.' || e.KeyChar == '/' || e.KeyChar == '\b')
            )
            {
                e.Handled = true;
            }
        }
    }
}
