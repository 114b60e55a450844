/*
 * A Windows Forms timer polls every 50 ms, and its ticks run inside the message loop of whatever
 * modal dialog clsReg is showing, so a blocked CheckReg can still be answered. Codes queued by a
 * test feed the registration dialog, and every shown text is recorded in order for the assertions.
 * Dispose deletes both registry locations the library may write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CryptoRegLib;
using CryptoRegLib.Stubs;
using Microsoft.Win32;
using Xunit;

// Each test starts the library as a protected program does, in its own registry section, and answers the dialogs as a user would.
public class ClsRegTests : IDisposable
{
    private const string Section = "CryptoRegLibTests";
    /// <summary>
    /// A fixed serial replaces the disk's, so issued codes repeat from run to run.
    /// </summary>
    private const long Serial = 123456789L;
    private static readonly string strSiteFolder = Path.Combine(Path.GetTempPath(), "CryptoRegLibTests");
    private readonly Queue<string> _queCodes = new Queue<string>();
    private readonly List<string> _lstShown = new List<string>();
    private readonly Timer _tmrUser = new Timer { Interval = 50 };

    static ClsRegTests()
    {
        // The download subfolder is where the tests place unregistered.txt, the revocation list.
        Directory.CreateDirectory(Path.Combine(strSiteFolder, "download"));
        VendorSite.Register(strSiteFolder);
    }

    public ClsRegTests()
    {
        // Removes any revocation list left by an earlier test; the folder exists, so a missing
        // file is no error.
        File.Delete(Path.Combine(strSiteFolder, "download", "unregistered.txt"));
        _tmrUser.Tick += AnswerDialog;
        _tmrUser.Start();
    }

    public void Dispose()
    {
        _tmrUser.Dispose();
        // Both keys are removed because the tests expect cialot1 to store under the Visual Basic
        // settings key and cialot4 under Software; false ignores an absent key.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\VB and VBA Program Settings\\cialot1\\" + Section, false);
        Registry.CurrentUser.DeleteSubKeyTree("Software\\cialot4\\" + Section, false);
    }

    // frmReg takes the next code queued (none left: Cancel); message boxes and frmUser are read and closed
    private void AnswerDialog(object sender, EventArgs e)
    {
        // Only the first visible form is handled per tick; hidden forms are skipped, and the
        // return below leaves the rest for the next tick.
        foreach (Form objForm in Application.OpenForms)
        {
            if (!objForm.Visible)
            {
                continue;
            }

            if (objForm is frmReg)
            {
                _lstShown.Add(objForm.Controls["lblAttempt"].Text);
                // An empty queue means Cancel, which the form turns into the CANCEL user name and
                // which the tests expect to end all further tries.
                if (_queCodes.Count == 0)
                {
                    ((Button)objForm.Controls["btnCancel"]).PerformClick();
                    return;
                }

                objForm.Controls["txtUserName"].Text = "Ann Smith";
                objForm.Controls["txtCompanyName"].Text = "Acme";
                objForm.Controls["txtRegistrationCode"].Text = _queCodes.Dequeue();
                ((Button)objForm.Controls["btnOK"]).PerformClick();
            }
            else if (objForm is frmUser)
            {
                _lstShown.Add(objForm.Controls["Label1"].Text);
                ((Button)objForm.Controls["btnOK"]).PerformClick();
            }
            else
            {
                // Any other form is taken to be a message box that keeps its text in a private
                // instance field named msgbox_text.
                _lstShown.Add((string)objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm));
                objForm.Close();
            }

            return;
        }
    }

    /// <summary>
    /// Each call stands for one fresh program start. MaxAttempt 2 allows two dialog tries, and 4321
    /// also keys the stored values, as the F4 write below shows.
    /// </summary>
    private static clsReg Start(string strApp, ProtectionType intType, object objValue, long lngSerial = Serial)
    {
        var objReg = new clsReg();
        objReg.ApplicationName = strApp;
        objReg.RegAppName = strApp;
        objReg.RegSectionName = Section;
        objReg.Passwordcode = 4321;
        objReg.SerialNumber = lngSerial;
        objReg.ProtectionType = intType;
        objReg.Protectionvalue = objValue;
        objReg.MaxAttempt = 2;
        return objReg;
    }

    private static clsReg Registered(string strApp, long lngSerial = Serial)
    {
        var objReg = Start(strApp, ProtectionType.InitialDateTime, null, lngSerial);
        objReg.UserName = "Ann Smith";
        objReg.CompanyName = "Acme";
        // SetReg accepts only this marker encrypted with the matching key; a later test shows that
        // any other key is refused and nothing is written.
        objReg.SetRegCode = new clsCrypto().StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER");
        Assert.True(objReg.SetReg());
        return objReg;
    }

    /// <summary>
    /// Returns the issued code for that serial. It is computed as cialot4 but also used for
    /// cialot1, so the code must not depend on the app name.
    /// </summary>
    private static long CodeFor(long lngSerial)
    {
        var objReg = Start("cialot4", ProtectionType.InitialDateTime, null, lngSerial);
        objReg.UserName = "Ann Smith";
        return objReg.GetReg();
    }

    [Theory]
    [InlineData("cialot1")]
    [InlineData("cialot4")]
    public void TrialByRunsCountsDownThenAsksForACode(string strApp)
    {
        // A value of 2 allows three free runs, which report 2, 1 and 0 left. The fourth run asks
        // for a code, gets an empty one (read as 0) and then a wrong one, and refuses.
        var objReg = Start(strApp, ProtectionType.Attempts, 2);
        Assert.True(objReg.CheckReg());
        Assert.Equal("2", objReg.Protectionvalue.ToString());
        foreach (var strLeft in new[] { "1", "0" })
        {
            objReg = Start(strApp, ProtectionType.Attempts, 2);
            Assert.True(objReg.CheckReg());
            Assert.Equal(strLeft, objReg.Protectionvalue);
        }

        _queCodes.Enqueue("");
        _queCodes.Enqueue("12345");
        Assert.False(Start(strApp, ProtectionType.Attempts, 2).CheckReg());
        Assert.Equal(new[] { "Attempt 1 of 2", "Attempt 2 of 2" }, _lstShown);
    }

    [Fact]
    public void TrialByDaysCountsFromTheInstallationDate()
    {
        var objReg = Start("cialot4", ProtectionType.TryOut, 30);
        Assert.True(objReg.CheckReg());
        Assert.Equal("0", objReg.Protectionvalue);
        // Backdates the installation date by 40 days by writing F4 encrypted with the password
        // code, so the next checks see 40 days used.
        Registry.SetValue("HKEY_CURRENT_USER\\Software\\cialot4\\" + Section, "F4", new clsCrypto().StringEncrypt(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(DateTime.Today.AddDays(-40)), "4321"));
        objReg = Start("cialot4", ProtectionType.TryOut, 45);
        Assert.True(objReg.CheckReg());
        Assert.Equal("40", objReg.Protectionvalue);
        // 40 days exceed the 30-day limit, so one dialog appears and its Cancel ends the check at
        // once.
        Assert.False(Start("cialot4", ProtectionType.TryOut, 30).CheckReg());
        Assert.Single(_lstShown);
    }

    [Fact]
    public void TrialUpToADateEndsAfterIt()
    {
        // The end date itself still counts as trial time; only a past date fails.
        Assert.True(Start("cialot4", ProtectionType.TryOutTime, DateTime.Today).CheckReg());
        Assert.Empty(_lstShown);
        Assert.False(Start("cialot4", ProtectionType.TryOutTime, DateTime.Today.AddDays(-1)).CheckReg());
        Assert.Equal(new[] { "Attempt 1 of 2" }, _lstShown);
    }

    [Fact]
    public void NoTrialRefusesAnUnregisteredStart()
    {
        // With no trial and RegisterNow unset, an unregistered start fails without any dialog.
        Assert.False(Start("cialot4", ProtectionType.InitialDateTime, null).CheckReg());
        Assert.Empty(_lstShown);
    }

    [Theory]
    [InlineData("cialot1")]
    [InlineData("cialot4")]
    public void RegisterInTheDialogWithTheIssuedCode(string strApp)
    {
        var objReg = Start(strApp, ProtectionType.InitialDateTime, null);
        objReg.RegisterNow = true;
        // One wrong code comes first, then the right one, so the dialog is seen twice before the
        // success message.
        _queCodes.Enqueue((CodeFor(Serial) + 1).ToString());
        _queCodes.Enqueue(CodeFor(Serial).ToString());
        Assert.True(objReg.CheckReg());
        Assert.Equal(new[] { "Attempt 1 of 2", "Attempt 2 of 2", "The registration was successful!" }, _lstShown);
        // The count stays at 3 because a registered start shows nothing.
        Assert.True(Start(strApp, ProtectionType.InitialDateTime, null).CheckReg());
        Assert.Equal(3, _lstShown.Count);
    }

    [Theory]
    [InlineData("cialot1")]
    [InlineData("cialot4")]
    public void RegisteredStartIsBoundToItsSerialAndUser(string strApp)
    {
        Registered(strApp);
        Assert.True(Start(strApp, ProtectionType.InitialDateTime, null).CheckReg());
        // Another serial or another user name voids the stored registration without any dialog.
        Assert.False(Start(strApp, ProtectionType.InitialDateTime, null, Serial + 1).CheckReg());
        var objOtherUser = Start(strApp, ProtectionType.InitialDateTime, null);
        objOtherUser.UserName = "Bob";
        Assert.False(objOtherUser.CheckReg());
        Assert.Empty(_lstShown);
    }

    [Fact]
    public void RevokedRegistrationIsRemoved()
    {
        Registered("cialot4");
        string strList = Path.Combine(strSiteFolder, "download", "unregistered.txt");
        // Entries split on ';' and are read as tag, serial, reason. The matching serial here has
        // tag MCC, so it does not revoke.
        File.WriteAllText(strList, "SRNS," + (Serial + 1) + ",Refunded;MCC," + Serial + ",Other model");
        Assert.True(Start("cialot4", ProtectionType.InitialDateTime, null).CheckReg());
        // The tag matches in any case, and spaces or line breaks around fields are tolerated. This
        // entry therefore revokes with its reason, and the registry key is deleted.
        File.WriteAllText(strList, "SRNS," + (Serial + 1) + ",Refunded;\r\nsrns, " + Serial + ",Stolen key;");
        Assert.False(Start("cialot4", ProtectionType.InitialDateTime, null).CheckReg());
        Assert.Equal(new[] { "This registration has been revoked: 'Stolen key'" }, _lstShown);
        Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\cialot4\\" + Section));
    }

    [Fact]
    public void ShowRegShowsTheRegistration()
    {
        Start("cialot4", ProtectionType.InitialDateTime, null).ShowReg();
        Assert.Contains("Registration is not complete. Please Register!", _lstShown[0]);
        var objReg = Registered("cialot4");
        Start("cialot4", ProtectionType.InitialDateTime, null).ShowReg();
        Assert.Equal("User: Ann Smith" + Environment.NewLine + "Company: Acme" + Environment.NewLine + "Registration #: " + objReg.RegisterCode + Environment.NewLine + "Installation date: " + DateTime.Today.ToShortDateString() + Environment.NewLine + "Serial #: " + Serial, _lstShown[1]);
    }

    [Fact]
    public void IssuedCodeDependsOnUserSerialAndPassword()
    {
        var objReg = Start("cialot4", ProtectionType.InitialDateTime, null);
        objReg.UserName = "Ann Smith";
        // GetReg returns the code and keeps it in RegistrationCode; the user, the serial and the
        // password code each change it.
        long lngCode = objReg.GetReg();
        Assert.NotEqual(0L, lngCode);
        Assert.Equal(lngCode, objReg.RegistrationCode);
        Assert.NotEqual(lngCode, CodeFor(Serial + 1));
        objReg.UserName = "Bob";
        Assert.NotEqual(lngCode, objReg.GetReg());
        objReg.UserName = "Ann Smith";
        objReg.Passwordcode = 1234;
        Assert.NotEqual(lngCode, objReg.GetReg());
    }

    [Fact]
    public void SetRegRefusesAnotherCode()
    {
        var objReg = Start("cialot4", ProtectionType.InitialDateTime, null);
        objReg.UserName = "Ann Smith";
        objReg.SetRegCode = new clsCrypto().StringEncrypt("SETregCodeOK", "another key");
        Assert.False(objReg.SetReg());
        Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\cialot4\\" + Section));
    }

    [Fact]
    public void RemoveRegDeletesTheRegistration()
    {
        Registered("cialot4").RemoveReg();
        Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\cialot4\\" + Section));
        Assert.False(Start("cialot4", ProtectionType.InitialDateTime, null).CheckReg());
    }

    [Fact]
    public void PathnameReadsTheDiskSerial()
    {
        var objReg = new clsReg();
        objReg.Pathname = Path.GetTempPath();
        Assert.NotEqual(0L, objReg.SerialNumber);
        // The test expects both paths to lie on one volume, so their serials must match.
        long lngSerial = (long)objReg.SerialNumber;
        objReg.Pathname = Assembly.GetExecutingAssembly().Location;
        Assert.Equal(lngSerial, objReg.SerialNumber);
    }
}
