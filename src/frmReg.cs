/*
 * Registration dialog that trades data with its caller through public fields. The caller sets the
 * fields before showing the form, and each time the form becomes visible they are copied into the
 * controls. OK copies the name, company and numeric code back, and any other close sets the user
 * name to CANCEL as the caller's signal.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace CryptoRegLib
{
    public partial class frmReg : Form
    {
        public string strLinkRegistration;
        public string strUserName;
        public string strCompanyName;
        public DateTime dteInstallationDate;
        public long lngSerialNumber;
        public int intCurrentAttempt;
        public int intMaxAttempt;
        public string strApplicationName;
        /// <summary>
        /// Set only by OK; it is 0 when the typed code is empty or not a number, since
        /// Conversions.ToLong throws and the catch stores 0.
        /// </summary>
        public long lngRegistrationCode;

        public frmReg()
        {
            InitializeComponent();
        }

        private void frmReg_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                return;
            }

            lblApplicationName.Text = strApplicationName;
            lblSerialNumber.Text = "Serial #: " + Conversions.ToString(lngSerialNumber);
            lblInstallationDate.Text = "Installation date: " + dteInstallationDate.ToShortDateString();
            lblAttempt.Text = "Attempt " + Conversions.ToString(intCurrentAttempt) + " of " + Conversions.ToString(intMaxAttempt);
            txtUserName.Text = strUserName;
            txtCompanyName.Text = strCompanyName;
            // The code box starts empty on every showing, so a rejected code is not offered again.
            txtRegistrationCode.Text = "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            strUserName = txtUserName.Text;
            strCompanyName = txtCompanyName.Text;
            try
            {
                lngRegistrationCode = Conversions.ToLong(txtRegistrationCode.Text);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                lngRegistrationCode = 0L;
                ProjectData.ClearProjectError();
            }
        }

        private void frmReg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // DialogResult is OK only through btnOK; Cancel, Escape or the title-bar close leave
            // another value.
            if (DialogResult != DialogResult.OK)
            {
                strUserName = "CANCEL";
            }
        }

        private void lnkRegistration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A missing link, or one with no handler, throws; the error is dropped and the
                // dialog stays open.
                Process.Start(strLinkRegistration);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
