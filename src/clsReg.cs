/*
 * Manages software registration for one application: it derives a numeric registration code from a
 * user name, a password code and a disk volume serial number, stores the registration fields F1 to
 * F7 under a per-user registry key, and checks them again later. Callers set the configuration
 * properties first, and the order matters: setting Pathname fixes the serial number, setting
 * UserName fixes the register code, and ApplicationName can fill in ModelName. Then they call
 * SetReg to write a registration directly, or CheckReg to validate one. CheckReg falls back to a
 * trial rule or an interactive registration dialog when the stored data does not validate, and
 * checks an online revocation list when it does. Two storage formats exist: the app names cialot1,
 * cialot2, cialot3 and cialot7 use the "VB and VBA Program Settings" key with Criptography plus a
 * letter substitution, and all other app names use StringEncrypt on plain text.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using CryptoRegLib.My;

namespace CryptoRegLib
{
    /// <summary>
    /// Holds every registration setting in private fields behind object-typed properties; each
    /// setter converts its value with the VB runtime Conversions helpers, so passing a value that
    /// cannot be converted throws from the setter.
    /// </summary>
    public class clsReg
    {

        // Local variable(s) to hold property value(s)
        private DateTime _dteInstallationDate;
        /// <summary>
        /// When true, CheckReg skips the trial-protection switch and goes straight to the
        /// registration dialog if the stored registration is invalid.
        /// </summary>
        private bool _blnRegisterNow;
        /// <summary>
        /// Used in both directions by CheckReg: the caller supplies the trial parameter here
        /// (attempt count, day limit or end date, depending on ProtectionType), and CheckReg
        /// overwrites it with the remaining attempts or elapsed days, or clears it to "".
        /// </summary>
        private object _strProtectionValue;
        /// <summary>
        /// Current pass of the registration dialog loop in CheckReg, counted from 1 up to
        /// _intMaxAttempt.
        /// </summary>
        private int intAttempt;



        /// <summary>
        /// Must equal the StringEncrypt of the fixed marker text under the fixed key, or SetReg
        /// writes nothing and returns false.
        /// </summary>
        private string _strSetRegCode;
        /// <summary>
        /// Volume serial number of the drive named by Pathname; zero means it could not be read,
        /// and CheckReg then returns false at once.
        /// </summary>
        private long _lngSerialNumber;
        private string _strModelName;
        /// <summary>
        /// Number of times CheckReg shows the registration dialog before giving up; zero or less
        /// means the dialog is never shown.
        /// </summary>
        private int _intMaxAttempt;
        /// <summary>
        /// Compared against the ProtectionType enum values in CheckReg to choose the trial rule.
        /// </summary>
        private int _intProtectionType;
        /// <summary>
        /// Last computed registration code; GetRegistrationCode overwrites it in most paths, so a
        /// value set from outside rarely survives a check.
        /// </summary>
        private long _lngRegistrationCode;
        /// <summary>
        /// Number derived from the user name alone (EncodeStringToNumber with pass code 0); it is
        /// stored as F3 and compared with F3 on reading.
        /// </summary>
        private long _lngRegisterCode;
        /// <summary>
        /// Mixed into the registration code, and also used, as trimmed text, as the key for every
        /// encrypt and decrypt call, so stored values can only be read back with the same value.
        /// </summary>
        private int _intPasswordCode;
        private string _strLinkRegistration;
        private string _strPathName;
        private string _strUserName;
        private string _strCompanyName;
        /// <summary>
        /// Registry application name; its lower-case form chooses the storage format and key path
        /// in SetReg, CheckReg and RemoveReg.
        /// </summary>
        private string _strRegAppName;
        private string _strRegSectionName;
        private string _strApplicationName;

        /// <summary>
        /// Starts the installation date at today's date with no time part; ShowReg and CheckReg
        /// replace it with the stored F4 value when one exists.
        /// </summary>
        public clsReg()
        {
            _dteInstallationDate = DateAndTime.Now.Date;
        }

        /// <summary>
        /// Gate token for SetReg; it is stored as a string and returned as object.
        /// </summary>
        public object SetRegCode
        {
            get
            {
                return _strSetRegCode;
            }

            set
            {
                _strSetRegCode = Conversions.ToString(value);
            }
        }

        /// <summary>
        /// Converted with Conversions.ToBoolean, so strings such as "True" are accepted.
        /// </summary>
        public object RegisterNow
        {
            get
            {
                return _blnRegisterNow;
            }

            set
            {
                _blnRegisterNow = Conversions.ToBoolean(value);
            }
        }

        /// <summary>
        /// Setting the application name also picks a default ModelName, which CheckUnregistered
        /// needs to match revocation entries.
        /// </summary>
        public object ApplicationName
        {
            get
            {
                return _strApplicationName;
            }

            set
            {
                _strApplicationName = Conversions.ToString(value);
                // A ModelName set earlier is kept, so setting ModelName before ApplicationName
                // overrides the mapping.
                if (string.IsNullOrEmpty(_strModelName))
                {
                    // Matching is case-insensitive because the name is lowered first; names not
                    // listed leave ModelName unset.
                    switch (_strApplicationName.ToLower() ?? "")
                    {
                        case "cialot1":
                            {
                                ModelName = "PagFarm";
                                break;
                            }

                        case "cialot2":
                            {
                                ModelName = "CVDS";
                                break;
                            }

                        case "cialot3":
                            {
                                ModelName = "MES";
                                break;
                            }

                        case "cialot4":
                            {
                                ModelName = "SRNS";
                                break;
                            }

                        case "cialot5":
                            {
                                ModelName = "GasFit";
                                break;
                            }

                        case "cialot6":
                            {
                                ModelName = "GnG1";
                                break;
                            }

                        case "cialot7":
                            {
                                ModelName = "LRNS";
                                break;
                            }

                        case "cialot8":
                            {
                                ModelName = "RNS";
                                break;
                            }

                        case "cialot9":
                            {
                                ModelName = "MCC";
                                break;
                            }

                        case "cialot10":
                            {
                                // This entry sets an empty model name, so CheckUnregistered skips
                                // the online check for this application.
                                ModelName = "";
                                break;
                            }

                        case "cialot11":
                            {
                                ModelName = "MilelioSys";
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Model identifier compared with the first field of each revocation-list entry; empty or
        /// null skips the online check.
        /// </summary>
        public object ModelName
        {
            get
            {
                return _strModelName;
            }

            set
            {
                _strModelName = Conversions.ToString(value);
            }
        }

        /// <summary>
        /// Returns the installation date as a boxed DateTime.
        /// </summary>
        public object InstallationDate
        {
            get
            {
                return _dteInstallationDate;
            }

            set
            {
            }
        }

        /// <summary>
        /// Volume serial number; it is normally set indirectly through Pathname rather than
        /// directly.
        /// </summary>
        public object SerialNumber
        {
            get
            {
                return _lngSerialNumber;
            }

            set
            {
                _lngSerialNumber = Conversions.ToLong(value);
            }
        }

        public object MaxAttempt
        {
            get
            {
                return _intMaxAttempt;
            }

            set
            {
                _intMaxAttempt = Conversions.ToInteger(value);
            }
        }

        /// <summary>
        /// Integer trial mode; CheckReg compares it with the ProtectionType enum values Attempts,
        /// TryOut, TryOutTime and InitialDateTime.
        /// </summary>
        public object ProtectionType
        {
            get
            {
                return _intProtectionType;
            }

            set
            {
                _intProtectionType = Conversions.ToInteger(value);
            }
        }

        /// <summary>
        /// Stored without conversion, so it may hold a number, a string or a date as the chosen
        /// ProtectionType expects.
        /// </summary>
        public object Protectionvalue
        {
            get
            {
                return _strProtectionValue;
            }

            set
            {
                _strProtectionValue = value;
            }
        }

        /// <summary>
        /// Link handed to the registration dialog; an empty value makes CheckReg pass a built-in
        /// purchase link instead.
        /// </summary>
        public object LinkRegistration
        {
            get
            {
                return _strLinkRegistration;
            }

            set
            {
                _strLinkRegistration = Conversions.ToString(value);
            }
        }

        /// <summary>
        /// Path on the drive whose volume serial number binds the registration to the machine; only
        /// its first two characters are used.
        /// </summary>
        public object Pathname
        {
            get
            {
                return _strPathName;
            }

            set
            {
                _strPathName = Conversions.ToString(value);
                // The serial number is recomputed on every assignment, so Pathname must be set
                // before any code is computed or checked.
                _lngSerialNumber = GetVolumeSerialNumber();
            }
        }

        /// <summary>
        /// Setting a non-empty user name also recomputes the register code from that name with pass
        /// code 0.
        /// </summary>
        public object UserName
        {
            get
            {
                return _strUserName;
            }

            set
            {
                _strUserName = Conversions.ToString(value);
                if (!Operators.ConditionalCompareObjectEqual(value, "", false))
                {
                    // Example: setting "ab" gives a character sum of 97 + 98 = 195, and
                    // EncodeStringToNumber returns 25104842 for it.
                    _lngRegisterCode = EncodeStringToNumber(Conversions.ToString(value), 0L);
                }
            }
        }

        /// <summary>
        /// Read-only in effect: the value changes only through UserName, GetReg, ShowReg or
        /// CheckReg.
        /// </summary>
        public object RegisterCode
        {
            get
            {
                return _lngRegisterCode;
            }

            set
            {
            }
        }

        public object CompanyName
        {
            get
            {
                return _strCompanyName;
            }

            set
            {
                _strCompanyName = Conversions.ToString(value);
            }
        }

        public object RegAppName
        {
            get
            {
                return _strRegAppName;
            }

            set
            {
                _strRegAppName = Conversions.ToString(value);
            }
        }

        public object RegSectionName
        {
            get
            {
                return _strRegSectionName;
            }

            set
            {
                _strRegSectionName = Conversions.ToString(value);
            }
        }

        /// <summary>
        /// Integer pass code; see _intPasswordCode for its two roles.
        /// </summary>
        public object Passwordcode
        {
            get
            {
                return _intPasswordCode;
            }

            set
            {
                _intPasswordCode = Conversions.ToInteger(value);
            }
        }

        /// <summary>
        /// The getter recomputes the code each time from the current serial number, user name and
        /// pass code, so it always reflects the latest property values.
        /// </summary>
        public object RegistrationCode
        {
            get
            {
                // Side effect: the cached field is overwritten, which discards any value assigned
                // through the setter.
                _lngRegistrationCode = GetRegistrationCode();
                return _lngRegistrationCode;
            }

            set
            {
                _lngRegistrationCode = Conversions.ToLong(value);
            }
        }

        /// <summary>
        /// Returns the volume serial number of the drive in _strPathName as a non-negative long, or
        /// 0 when the API call fails or throws.
        /// </summary>
        private long GetVolumeSerialNumber()
        {
            int intSerial = 0;
            int intMaxComponentLength = 0;
            string strFlags = null;

            try
            {
                string strRootPath;
                string strFileSystemName;
                int intResult;
                // An empty path falls back to the C: drive.
                if (Operators.CompareString(_strPathName, "", false) == 0)
                {
                    strRootPath = "C:\\";
                }
                else
                {
                    // Keeps the drive letter and colon and adds a backslash, e.g. "D:\Apps\Tool"
                    // becomes "D:\"; a path without a drive letter yields an invalid root, so the
                    // serial stays 0.
                    strRootPath = Strings.Left(_strPathName, 2) + "\\";
                }

                string strVolumeName;
                int intVolumeNameSize;
                int intFlags;

                // The volume-name and file-system buffers are pre-filled with 1024 spaces because
                // the API writes into caller-supplied string buffers whose length is passed
                // alongside.
                strVolumeName = Strings.Space(1024);
                strFileSystemName = Strings.Space(1024);
                intVolumeNameSize = Strings.Len(strVolumeName);
                intFlags = Conversions.ToInteger(strFlags);
                // The call's result code is not checked; a failure leaves intSerial at 0, which
                // the next test turns into a 0 return.
                intResult = mdlReg.GetVolumeInformation(ref strRootPath, ref strVolumeName, intVolumeNameSize, ref intSerial, ref intMaxComponentLength, ref intFlags, ref strFileSystemName, Strings.Len(strFileSystemName));
                strFlags = Conversions.ToString(intFlags);
                // The serial comes back as a signed int, so its absolute value is used; Math.Abs
                // of int.MinValue throws OverflowException, which the catch turns into 0.
                if (Math.Abs(intSerial) == 0)
                {
                    return 0L;
                }
                // Prefixing "0" keeps the string parseable; e.g. a serial of -123456789 becomes
                // "0123456789" and then 123456789.
                return Conversions.ToLong("0" + Conversions.ToString(Math.Abs(intSerial)));
            }
            catch (Exception ex)
            {
                // Records and then clears the VB runtime error state, so the exception is
                // swallowed and the method reports 0.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return 0L;
            }
        }

        /// <summary>
        /// Combines the serial number with the user name and pass code into a code of at most seven
        /// digits plus the pass code, or returns 0 on any exception.
        /// </summary>
        private long GetRegistrationCode()
        {
            try
            {
                // Adds the serial to the encoded user name, keeps the last seven decimal digits
                // and adds the pass code. Example with pass code 0 and user "ab": 1234567890 +
                // 25104842 = 1259672732, the last seven digits are 9672732, and the result is
                // 9672732. A sum with fewer than seven digits is kept whole.
                return checked(Conversions.ToLong(Strings.Right(Conversions.ToString(_lngSerialNumber + EncodeStringToNumber(_strUserName, _intPasswordCode)), 7)) + _intPasswordCode);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return 0L;
            }
        }

        /// <summary>
        /// Turns a string into a number from the sum of its lower-case character codes and a factor
        /// derived from PassCode. Any exception, including an empty or null string or an oversized
        /// PassCode, gives 0.
        /// </summary>
        private long EncodeStringToNumber(string strCode, long PassCode)
        {
            try
            {
                string strLowerCode;
                string strReversed;
                long lngCombined;
                long lngFactor;
                // A pass code of 0 selects a fixed factor; any other pass code builds the factor
                // from its own digits.
                if (PassCode == 0L)
                {
                    lngFactor = 342874345L;
                }
                else
                {
                    // Example with PassCode 12: forward is "12"+"21"+"12" = "122112" and reversed
                    // is "21"+"12"+"21" = "211221", so the sum is 333333.
                    string strForward = PassCode.ToString() + Strings.StrReverse(PassCode.ToString()) + PassCode.ToString();
                    strReversed = Strings.StrReverse(PassCode.ToString()) + PassCode.ToString() + Strings.StrReverse(PassCode.ToString());
                    lngCombined = checked(Conversions.ToLong(strForward) + Conversions.ToLong(strReversed));
                    // Sums longer than ten digits are cut to their first ten: PassCode 123456
                    // gives 123456654321123456 + 654321123456654321 = 777777777777777777, and the
                    // factor becomes 7777777777.
                    if (Strings.Len(lngCombined.ToString().Trim()) > 10)
                    {
                        // Pass codes of seven or more digits build 21-digit strings that do not
                        // fit in a long, so ToLong throws and the method returns 0.
                        lngFactor = Conversions.ToLong(lngCombined.ToString().Trim().Substring(0, 10));
                    }
                    else
                    {
                        // Short sums are used whole; the round-trip through a double leaves them
                        // unchanged.
                        lngFactor = checked((long)Math.Round(Conversions.ToDouble(lngCombined.ToString())));
                    }
                }

                long lngSum = 0L;

                // Lower-casing first makes "AB" and "ab" encode to the same number.
                strLowerCode = strCode.ToLower();
                long lngIndex;
                {
                    var lngLast = checked(Strings.Len(strLowerCode) - 1);
                    // Adds the character code of every character; Strings.Asc gives the code in
                    // the current ANSI code page.
                    for (lngIndex = 0L; lngIndex <= lngLast; lngIndex = checked(lngIndex + 1L))
                        lngSum = checked(lngSum + Strings.Asc(strLowerCode.Substring((int)lngIndex, 1)));
                }

                // Computes sum/2*30 - 1 + factor*14.276/sum and truncates it. Example with "ab"
                // (sum 195) and the fixed factor: 2925 - 1 = 2924, plus about 25101918.71,
                // truncates to 25104842. An empty string makes the sum 0, the division gives
                // infinity, and the checked cast throws, so the result is 0.
                return checked((long)Conversion.Int(lngSum / 2d * 30d + 1.6666666666666667d - 2.6666666666666665d + lngFactor / (lngSum / 14.276d)));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return 0L;
            }
        }

        /// <summary>
        /// Reverses ConvertToLetters by replacing each character found in the letter table with the
        /// character at the same position in the number table.
        /// </summary>
        private string ConvertToNumbers(string strCode)
        {
            try
            {
                string strMapped;
                // The two tables are parallel: position i in one maps to position i in the other,
                // e.g. ' ' and 'A', '0' and 'B', '1' and ' ', '2' and 'C'.
                string strNumbers = " 0123456789.,;:#$%*()-=+\\/_";
                string strLetters = "AB CDEFGHIJKLMNOPQRSTUVWXYZ";
                int intIndex;
                string strChar = "";
                string strResult = "";
                int intPosition;
                {
                    var intLast = checked(strCode.Length - 1);
                    for (intIndex = 0; intIndex <= intLast; intIndex = checked(intIndex + 1))
                    {
                        strChar = strCode.Substring(intIndex, 1).ToUpper();
                        // Input is upper-cased first, so lower-case letters decode the same way as
                        // upper-case ones.
                        intPosition = strLetters.IndexOf(strChar);
                        // A character missing from the letter table gives position -1, Substring
                        // then throws, and the whole result becomes "".
                        strMapped = strNumbers.Substring(intPosition, 1);
                        strResult = strResult + strMapped;
                    }
                }

                return strResult;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return "";
            }
        }

        /// <summary>
        /// Encodes a string of digits and punctuation as letters by swapping each character for the
        /// one at the same position in the letter table. Example: " 12" becomes "A C".
        /// </summary>
        private string ConvertToLetters(string strCode)
        {
            try
            {
                string strMapped;
                string strNumbers = " 0123456789.,;:#$%*()-=+\\/_";
                string strLetters = "AB CDEFGHIJKLMNOPQRSTUVWXYZ";
                int intIndex;
                string strChar = "";
                string strResult = "";
                int intPosition;
                {
                    var intLast = checked(strCode.Length - 1);
                    for (intIndex = 0; intIndex <= intLast; intIndex = checked(intIndex + 1))
                    {
                        strChar = strCode.Substring(intIndex, 1).ToUpper();
                        // A character missing from the number table gives -1, and the catch
                        // returns "" for the whole string.
                        intPosition = strNumbers.IndexOf(strChar);
                        strMapped = strLetters.Substring(intPosition, 1);
                        strResult = strResult + strMapped;
                    }
                }

                return strResult;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return "";
            }
        }

        /// <summary>
        /// Deletes the whole registry subtree for this application and section under the current
        /// user, returning true on success and false when the delete throws.
        /// </summary>
        public bool RemoveReg()
        {
            string strRegistryPath = string.Empty;
            // The path must match the storage format SetReg uses for the same app name; for names
            // not listed here the path stays empty.
            switch (_strRegAppName.ToLower() ?? "")
            {
                case "cialot1":
                    {
                        strRegistryPath = "Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot2":
                    {
                        strRegistryPath = "Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot3":
                    {
                        strRegistryPath = "Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot4":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot5":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot6":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot7":
                    {
                        strRegistryPath = "Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot8":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot9":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot10":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }

                case "cialot11":
                    {
                        strRegistryPath = "Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        break;
                    }
            }

            try
            {
                // DeleteSubKeyTree removes the key together with all its values and subkeys, so
                // all F fields, including the F7 trial counter, are lost.
                My.MyProject.Computer.Registry.CurrentUser.DeleteSubKeyTree(strRegistryPath);
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return false;
            }
        }

        /// <summary>
        /// Writes a complete registration (fields F1 to F6) for the current property values, but
        /// only when SetRegCode holds the expected token. Returns true after all writes succeed,
        /// false when the token does not match or any step throws.
        /// </summary>
        public bool SetReg()
        {
            // The clsCrypto instance supplies both the token check and the field encryption.
            clsCrypto objCrypto = new clsCrypto();
            string strRegistryKey = string.Empty;
            // The app name chooses the key path and the encoding; names not listed fall into the
            // default case shared with cialot11.
            switch (_strRegAppName.ToLower() ?? "")
            {
                case "cialot1":
                    {
                        // The key includes the hive name because Registry.SetValue takes a full
                        // key path and creates missing keys.
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            // Case-sensitive string comparison; any other SetRegCode value leaves
                            // the registry untouched.
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                // The code is recomputed here so that F6 always matches the
                                // serial, user and pass code in use at write time.
                                _lngRegistrationCode = GetRegistrationCode();
                                // The installation date is a DateTime, so this fallback applies
                                // only if IsDate rejects it; a DateTime value normally passes.
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                // Criptography with the pass code is applied to every field;
                                // CheckReg reads these fields back through the same Criptography
                                // call.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.Criptography(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.Criptography(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                // F3 holds the user-name number passed through ConvertToLetters,
                                // so only table letters and spaces reach Criptography.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.Criptography(ConvertToLetters(Conversions.ToString(EncodeStringToNumber(_strUserName, 0L))), _intPasswordCode.ToString().Trim()));
                                // F4 stores the installation date as a day count from a fixed
                                // reference date, letter-coded; CheckReg rebuilds the date with
                                // AddDays on the same reference.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), _dteInstallationDate, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                                // The leading space becomes 'A' in the letter coding; on reading
                                // it decodes back to a space, which the Trim before parsing
                                // removes.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.Criptography(ConvertToLetters(" " + _lngSerialNumber.ToString()), _intPasswordCode.ToString().Trim()));
                                // F6 holds the registration code computed just above, in the same
                                // letter-coded form as F5.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.Criptography(ConvertToLetters(" " + _lngRegistrationCode.ToString()), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot1.
                case "cialot2":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.Criptography(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.Criptography(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.Criptography(ConvertToLetters(Conversions.ToString(EncodeStringToNumber(_strUserName, 0L))), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), _dteInstallationDate, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.Criptography(ConvertToLetters(" " + _lngSerialNumber.ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.Criptography(ConvertToLetters(" " + _lngRegistrationCode.ToString()), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot1.
                case "cialot3":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.Criptography(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.Criptography(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.Criptography(ConvertToLetters(Conversions.ToString(EncodeStringToNumber(_strUserName, 0L))), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), _dteInstallationDate, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.Criptography(ConvertToLetters(" " + _lngSerialNumber.ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.Criptography(ConvertToLetters(" " + _lngRegistrationCode.ToString()), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Plain-format branch: values go under Software\<app>\<section> and are stored as
                // text encrypted with StringEncrypt, without letter coding.
                case "cialot4":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                // F3 here is the cached register code, which the UserName setter
                                // keeps in step with the user name.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                // The date is stored as VB date text, which CheckReg and ShowReg
                                // parse back with IsDate and ToDate.
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot4.
                case "cialot5":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot4.
                case "cialot6":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Uses the "VB and VBA Program Settings" path and the Criptography letter-coded
                // format, like cialot1.
                case "cialot7":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.Criptography(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.Criptography(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.Criptography(ConvertToLetters(Conversions.ToString(EncodeStringToNumber(_strUserName, 0L))), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), _dteInstallationDate, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.Criptography(ConvertToLetters(" " + _lngSerialNumber.ToString()), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.Criptography(ConvertToLetters(" " + _lngRegistrationCode.ToString()), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot4.
                case "cialot8":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot4.
                case "cialot9":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Same steps and storage format as cialot4.
                case "cialot10":
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }

                // Any app name not listed above is written in the plain StringEncrypt format.
                case "cialot11":
                default:
                    {
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
                        try
                        {
                            if (Operators.CompareString(objCrypto.StringEncrypt("SETregCodeOK", "REG_KEY_PLACEHOLDER"), _strSetRegCode, false) == 0)
                            {
                                _lngRegistrationCode = GetRegistrationCode();
                                if (!Information.IsDate(_dteInstallationDate))
                                {
                                    InstallationDate = DateAndTime.Now.Date;
                                }

                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                return true;
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }
            }
        }

        /// <summary>
        /// Recomputes the register code and the registration code from the current user name,
        /// serial and pass code, caches both, and returns the registration code; it does not read
        /// the registry.
        /// </summary>
        public long GetReg()
        {
            try
            {
                // The register code always uses pass code 0, while GetRegistrationCode uses the
                // real pass code.
                _lngRegisterCode = EncodeStringToNumber(_strUserName, 0);
                _lngRegistrationCode = GetRegistrationCode();
                return _lngRegistrationCode;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return 0L;
            }
        }

        /// <summary>
        /// Reads the plain-format registration fields, decides whether they form a valid
        /// registration, and shows the result in a modal frmUser dialog.
        /// </summary>
        public bool ShowReg()
        {
            bool blnResult = false;
            object objValue;

            string strValue = "";
            long lngStoredRegisterCode = 0L;
            long lngStoredSerialNumber = 0L;
            long lngStoredRegistrationCode = 0L;
            frmUser frmInfo = new frmUser();
            // Always uses the plain Software\<app>\<section> path and StringDecrypt, whatever the
            // app name is.
            string strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;
            clsCrypto objCrypto = new clsCrypto();

            // 
            // Mostrar los datos
            // 
            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F1", null);
            // A missing value leaves the current user name in place; a present one replaces it.
            if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
            {
                _strUserName = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
            }

            // The register code is derived only when none is cached yet, so one set earlier
            // through UserName is kept.
            if (_lngRegisterCode == 0L)
            {
                _lngRegisterCode = EncodeStringToNumber(_strUserName, 0);
            }

            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F2", null);
            if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
            {
                _strCompanyName = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
            }

            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F3", null);
            if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
            {
                strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                // The "0" prefix makes an empty decrypted string parse as 0.
                lngStoredRegisterCode = Conversions.ToLong("0" + strValue.Trim());
                // A stored register code that does not match the current user name is treated as
                // missing (0), which makes the registration invalid.
                if (lngStoredRegisterCode != _lngRegisterCode)
                {
                    lngStoredRegisterCode = 0L;
                }
            }

            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F4", null);
            // With no stored F4, today's date is written as the installation date, so the first
            // read starts the installation clock.
            if (objValue == null)
            {
                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(DateAndTime.Now.Date), _intPasswordCode.ToString().Trim()));
                _dteInstallationDate = DateAndTime.Now.Date;
            }
            else
            {
                strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());

                // Unparseable stored dates fall back to today's date but are not rewritten.
                if (Information.IsDate(strValue))
                {
                    _dteInstallationDate = Conversions.ToDate(strValue);
                }
                else
                {
                    _dteInstallationDate = DateAndTime.Now.Date;
                }
            }

            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F5", null);
            if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
            {
                lngStoredSerialNumber = Conversions.ToLong("0" + objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim()).Trim());
            }

            // A stored serial that differs from the current drive's serial, e.g. after moving to
            // another disk, is zeroed and invalidates the registration.
            if (lngStoredSerialNumber != _lngSerialNumber)
            {
                lngStoredSerialNumber = 0L;
            }

            objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F6", null);
            if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
            {
                strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                lngStoredRegistrationCode = Conversions.ToLong("0" + strValue.Trim());
            }

            // The expected code is recomputed from current data; the registration counts as valid
            // only if every value is non-zero, the user name is non-empty and the stored F6 code
            // equals this value.
            _lngRegistrationCode = GetRegistrationCode();
            // 
            // si registro es valido
            // 
            if (Operators.CompareString(_strUserName, "", false) == 0 | _lngSerialNumber == 0L | lngStoredRegisterCode == 0L | lngStoredSerialNumber == 0L | lngStoredRegistrationCode == 0L | _lngRegistrationCode == 0L | lngStoredRegistrationCode != _lngRegistrationCode)
            {
                // The condition combines the tests with non-short-circuit |, so every test is
                // evaluated; any single failure shows this message.
                frmInfo.Label1.Text = Environment.NewLine + Environment.NewLine + "Registration is not complete. Please Register!";
            }
            else
            {
                frmInfo.Label1.Text = "User: " + _strUserName + Environment.NewLine + "Company: " + _strCompanyName + Environment.NewLine + "Registration #: " + Conversions.ToString(_lngRegisterCode) + Environment.NewLine + "Installation date: " + _dteInstallationDate.ToShortDateString() + Environment.NewLine + "Serial #: " + Conversions.ToString(_lngSerialNumber);
            }

            // Blocks until the user closes the information dialog.
            frmInfo.ShowDialog();
            return blnResult;
        }

        /// <summary>
        /// Validates the stored registration for the current drive and user. If it is valid, checks
        /// the online revocation list; if not, applies the trial rule or runs the registration
        /// dialog. Returns true when the application may run and false otherwise. No try block
        /// wraps this method, so an exception from the registry or from parsing reaches the caller.
        /// </summary>
        public bool CheckReg()
        {
            long lngStoredRegisterCode = 0L;
            long lngStoredSerialNumber = 0L;
            long lngStoredRegistrationCode = 0L;
            long lngEnteredCode;
            string strValue = "";
            string strRemaining;
            frmReg frmRegister = new frmReg();
            object objValue;
            clsCrypto objCrypto = new clsCrypto();
            string strRegistryKey = string.Empty;
            // Without a readable volume serial, nothing can be validated, so the method refuses
            // immediately; set Pathname first.
            if (_lngSerialNumber == 0L)
            {
                return false;
            }

            // App names cialot1, 2, 3 and 7 read the letter-coded Criptography format; all others
            // read the plain StringEncrypt format. This must match the branch SetReg writes for
            // the same name.
            switch (_strRegAppName.ToLower() ?? "")
            {
                case "cialot1":
                case "cialot2":
                case "cialot3":
                case "cialot7":
                    {
                        // Same key path SetReg uses for these app names.
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\" + _strRegAppName + "\\" + _strRegSectionName;

                        // Mostrar los datos
                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F1", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            // Criptography reads back what Criptography wrote, using the same pass
                            // code.
                            _strUserName = objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                        }

                        // As in ShowReg, a register code already cached is kept; otherwise it is
                        // derived from the name just read.
                        if (_lngRegisterCode == 0L)
                        {
                            _lngRegisterCode = EncodeStringToNumber(_strUserName, 0);
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F2", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            _strCompanyName = objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F3", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            // Decodes the letter form back to digits; a character outside the
                            // table makes ConvertToNumbers return "", which parses as 0 below.
                            strValue = ConvertToNumbers(objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim()));
                            // The "0" prefix turns "" into 0, which counts as missing in the
                            // validity test.
                            lngStoredRegisterCode = Conversions.ToLong("0" + strValue.Trim());
                            if (lngStoredRegisterCode != _lngRegisterCode)
                            {
                                lngStoredRegisterCode = 0L;
                            }
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F4", null);
                        // First run with no F4: the day count for today is written, so trial
                        // periods start counting from now.
                        if (objValue == null)
                        {
                            // Same day-count encoding as SetReg's F4, computed for today instead
                            // of the cached date.
                            My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), DateAndTime.Now.Date, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                            _dteInstallationDate = DateAndTime.Now.Date;
                        }
                        else
                        {
                            strValue = ConvertToNumbers(objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim()));
                            if (strValue.Length > 0)
                            {
                                // Rebuilds the date from the day count, e.g. a stored count of 10
                                // gives the reference date plus 10 days; a value that is not a
                                // plain integer throws here.
                                _dteInstallationDate = new DateTime(599266080000000000L).AddDays(Convert.ToInt32(strValue));
                            }
                            else
                            {
                                _dteInstallationDate = DateAndTime.Now.Date;
                            }
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F5", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            // Decoding, trimming (to drop the space from the leading 'A') and the
                            // "0" prefix all run before parsing.
                            lngStoredSerialNumber = Conversions.ToLong("0" + ConvertToNumbers(objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim())).Trim());
                        }

                        // The stored serial must equal the current drive's serial; otherwise it is
                        // zeroed.
                        if (lngStoredSerialNumber != _lngSerialNumber)
                        {
                            lngStoredSerialNumber = 0L;
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F6", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            strValue = ConvertToNumbers(objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim()));
                            lngStoredRegistrationCode = Conversions.ToLong("0" + strValue.Trim());
                        }

                        // Recomputed from the possibly updated user name so that it can be
                        // compared with the stored F6.
                        _lngRegistrationCode = GetRegistrationCode();
                        // F7 holds the remaining trial attempts as text; an empty string means no
                        // counter has been written yet.
                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F7", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            strValue = objCrypto.Criptography(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                            strRemaining = strValue;
                        }
                        else
                        {
                            strRemaining = "";
                        }

                        // 
                        // si registro es valido
                        // 
                        if (Operators.CompareString(_strUserName, "", false) == 0 | _lngSerialNumber == 0L | lngStoredRegisterCode == 0L | lngStoredSerialNumber == 0L | lngStoredRegistrationCode == 0L | _lngRegistrationCode == 0L | lngStoredRegistrationCode != _lngRegistrationCode)
                        {
                            // When RegisterNow is false, the trial rule is tried first; a rule
                            // that allows running returns true without any dialog.
                            if (!_blnRegisterNow)
                            {
                                // Any ProtectionType value not listed falls through to the
                                // registration dialog.
                                switch (_intProtectionType)
                                {
                                    // Attempts mode counts application starts down in F7.
                                    case (int)CryptoRegLib.ProtectionType.Attempts:
                                        {
                                            // First start: the caller's initial count is written
                                            // to F7 unchanged and the run is allowed, e.g. a value
                                            // of 5 stores "5".
                                            if (Operators.CompareString(strRemaining, "", false) == 0)
                                            {
                                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F7", objCrypto.Criptography(Conversions.ToString(_strProtectionValue), _intPasswordCode.ToString().Trim()));
                                                return true;
                                            }

                                            // An exhausted counter (0 or less) sets the protection
                                            // value to "0", leaves the inner switch, and continues
                                            // to the dialog.
                                            if (Conversions.ToLong("0" + strRemaining.Trim()) <= 0L)
                                            {
                                                _strProtectionValue = "0";
                                                break;
                                            }

                                            // Otherwise the count is decremented and saved, e.g. a
                                            // stored "5" becomes "4", and this start is allowed.
                                            _strProtectionValue = Conversions.ToString(checked(Conversions.ToLong("0" + strRemaining.Trim()) - 1L)).Trim();
                                            My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F7", objCrypto.Criptography(Conversions.ToString(_strProtectionValue), _intPasswordCode.ToString().Trim()));
                                            return true;
                                        }

                                    // TryOut mode allows a number of days since installation given
                                    // by the protection value.
                                    case (int)CryptoRegLib.ProtectionType.TryOut:
                                        {
                                            // Example: installed 10 days ago with a limit of 30,
                                            // 10 <= 30, so the run is allowed and the protection
                                            // value becomes "10". A non-numeric limit makes ToLong
                                            // throw.
                                            if (DateAndTime.DateDiff(DateInterval.Day, _dteInstallationDate, DateAndTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) <= Conversions.ToLong(_strProtectionValue))
                                            {
                                                _strProtectionValue = Conversions.ToString(DateAndTime.DateDiff(DateInterval.Day, _dteInstallationDate, DateAndTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1));
                                                return true;
                                            }

                                            break;
                                        }

                                    // TryOutTime mode treats the protection value as an end date.
                                    case (int)CryptoRegLib.ProtectionType.TryOutTime:
                                        {
                                            // Allowed while today is on or before the end date;
                                            // e.g. with an end date two days ahead the difference
                                            // is 2, which is at least 0.
                                            if (DateAndTime.DateDiff(DateInterval.Day, DateAndTime.Now.Date, Conversions.ToDate(_strProtectionValue), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) >= 0L)
                                            {
                                                return true;
                                            }

                                            break;
                                        }

                                    // InitialDateTime mode refuses the run outright, without
                                    // showing the registration dialog.
                                    case (int)CryptoRegLib.ProtectionType.InitialDateTime:
                                        {
                                            return false;
                                        }
                                }
                            }

                            // The protection value is cleared before the dialog so that a caller
                            // reading it afterwards gets no stale trial number.
                            _strProtectionValue = "";
                            intAttempt = 1;
                            // Each pass shows the dialog once; the same form instance is reused,
                            // and its fields are refilled before each showing.
                            while (intAttempt <= _intMaxAttempt)
                            {
                                if (Operators.CompareString(_strLinkRegistration, "", false) == 0)
                                {
                                    frmRegister.strLinkRegistration = "http://www.vendor.example/purchase.html";
                                }
                                else
                                {
                                    frmRegister.strLinkRegistration = _strLinkRegistration;
                                }

                                if (Operators.CompareString(_strUserName, "", false) == 0)
                                {
                                    frmRegister.strUserName = MyProject.User.Name.Substring(checked(MyProject.User.Name.IndexOf("\\") + 1));
                                }
                                else
                                {
                                    frmRegister.strUserName = _strUserName;
                                }

                                if (Operators.CompareString(_strCompanyName, "", false) == 0)
                                {
                                    frmRegister.strCompanyName = _strCompanyName;
                                }

                                if (Information.IsDate(_dteInstallationDate))
                                {
                                    frmRegister.dteInstallationDate = _dteInstallationDate;
                                }

                                frmRegister.lngSerialNumber = _lngSerialNumber;
                                frmRegister.intCurrentAttempt = intAttempt;
                                frmRegister.intMaxAttempt = _intMaxAttempt;
                                frmRegister.strApplicationName = _strApplicationName;
                                // Modal; the form's fields are read back after the user closes it.
                                _ = frmRegister.ShowDialog();
                                _strUserName = Conversions.ToString(frmRegister.strUserName);
                                // The dialog signals cancellation by returning the user name
                                // "CANCEL", which ends registration with false.
                                if (Operators.CompareString(_strUserName, "CANCEL", false) == 0)
                                {
                                    frmRegister.Close();
                                    frmRegister = null;
                                    return false;
                                }

                                _strCompanyName = Conversions.ToString(frmRegister.strCompanyName);
                                // The code typed by the user is compared with the code computed
                                // from the name just entered; a non-numeric form value makes
                                // ToLong throw.
                                lngEnteredCode = Conversions.ToLong(frmRegister.lngRegistrationCode);
                                _lngRegisterCode = EncodeStringToNumber(_strUserName, 0L);
                                // Uses the new user name together with the current serial and pass
                                // code.
                                _lngRegistrationCode = GetRegistrationCode();
                                _dteInstallationDate = Conversions.ToDate(frmRegister.dteInstallationDate);
                                // On a match, the full registration is written in this branch's
                                // letter-coded format, mirroring SetReg, and the method returns
                                // true.
                                if (_lngRegistrationCode == lngEnteredCode)
                                {
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.Criptography(_strUserName, _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.Criptography(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.Criptography(ConvertToLetters(Conversions.ToString(EncodeStringToNumber(_strUserName, 0L))), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.Criptography(ConvertToLetters(DateAndTime.DateDiff(DateInterval.Day, new DateTime(599266080000000000L), _dteInstallationDate, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1).ToString()), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.Criptography(ConvertToLetters(" " + _lngSerialNumber.ToString()), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.Criptography(ConvertToLetters(" " + _lngRegistrationCode.ToString()), _intPasswordCode.ToString().Trim()));
                                    _ = MessageBox.Show("The registration was successful!", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return true;
                                }

                                // A wrong code uses up one of the allowed attempts.
                                intAttempt = checked(intAttempt + 1);
                            }

                            // All attempts failed: the form is closed, and control leaves the
                            // switch and reaches the final return false.
                            frmRegister.Close();
                            frmRegister = null;
                        }
                        else
                        {
                            string strMessage = string.Empty;
                            // A valid local registration can still be revoked online;
                            // CheckUnregistered fills the message when the list entry carries one.
                            if (CheckUnregistered(ref strMessage))
                            {
                                // A revoked registration is deleted from the registry, so the next
                                // check starts over as unregistered.
                                RemoveReg();
                                if (!string.IsNullOrEmpty(strMessage))
                                {
                                    _ = MessageBox.Show(strMessage, "Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                                return false;
                            }

                            // A valid, non-revoked registration clears the protection value and
                            // allows the run.
                            _strProtectionValue = "";
                            return true;
                        }

                        break;
                    }

                // Plain-format path used for every app name not grouped above; apart from
                // StringDecrypt instead of Criptography and date text instead of a letter-coded
                // day count, it follows the same steps.
                default:
                    {
                        // Same key path SetReg uses for these app names.
                        strRegistryKey = "HKEY_CURRENT_USER\\Software\\" + _strRegAppName + "\\" + _strRegSectionName;

                        // Mostrar los datos
                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F1", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            // StringDecrypt with the pass code reverses the StringEncrypt used
                            // when writing.
                            _strUserName = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                        }

                        if (_lngRegisterCode == 0L)
                        {
                            _lngRegisterCode = EncodeStringToNumber(_strUserName, 0);
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F2", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            _strCompanyName = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F3", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            // F3 is stored as plain number text here, so no letter decoding is
                            // needed.
                            strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                            lngStoredRegisterCode = Conversions.ToLong("0" + strValue.Trim());
                            if (lngStoredRegisterCode != _lngRegisterCode)
                            {
                                lngStoredRegisterCode = 0L;
                            }
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F4", null);
                        // First run with no F4: today's date is written as date text and becomes
                        // the installation date.
                        if (objValue == null)
                        {
                            My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(DateAndTime.Now.Date), _intPasswordCode.ToString().Trim()));
                            _dteInstallationDate = DateAndTime.Now.Date;
                        }
                        else
                        {
                            strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                            // Date text that cannot be parsed falls back to today without
                            // rewriting F4.
                            if (Information.IsDate(strValue))
                            {
                                _dteInstallationDate = Conversions.ToDate(strValue);
                            }
                            else
                            {
                                _dteInstallationDate = DateAndTime.Now.Date;
                            }
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F5", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            lngStoredSerialNumber = Conversions.ToLong("0" + objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim()).Trim());
                        }

                        if (lngStoredSerialNumber != _lngSerialNumber)
                        {
                            lngStoredSerialNumber = 0L;
                        }

                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F6", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                            lngStoredRegistrationCode = Conversions.ToLong("0" + strValue.Trim());
                        }

                        _lngRegistrationCode = GetRegistrationCode();
                        // Remaining trial attempts, encrypted with StringEncrypt in this format.
                        objValue = My.MyProject.Computer.Registry.GetValue(strRegistryKey, "F7", null);
                        if (Operators.ConditionalCompareObjectNotEqual(objValue, null, false))
                        {
                            strValue = objCrypto.StringDecrypt(Conversions.ToString(objValue), _intPasswordCode.ToString().Trim());
                            strRemaining = strValue;
                        }
                        else
                        {
                            strRemaining = "";
                        }

                        // 
                        // si registro es valido
                        // 
                        if (Operators.CompareString(_strUserName, "", false) == 0 | _lngSerialNumber == 0L | lngStoredRegisterCode == 0L | lngStoredSerialNumber == 0L | lngStoredRegistrationCode == 0L | _lngRegistrationCode == 0L | lngStoredRegistrationCode != _lngRegistrationCode)
                        {
                            // Same trial rules as the letter-coded branch, with StringEncrypt used
                            // for F7.
                            if (!_blnRegisterNow)
                            {
                                switch (_intProtectionType)
                                {
                                    // First start writes the caller's count; later starts
                                    // decrement it until it reaches 0.
                                    case (int)CryptoRegLib.ProtectionType.Attempts:
                                        {
                                            if (Operators.CompareString(strRemaining, "", false) == 0)
                                            {
                                                My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F7", objCrypto.StringEncrypt(Conversions.ToString(_strProtectionValue), _intPasswordCode.ToString().Trim()));
                                                return true;
                                            }

                                            if (Conversions.ToLong("0" + strRemaining.Trim()) <= 0L)
                                            {
                                                _strProtectionValue = "0";
                                                break;
                                            }

                                            _strProtectionValue = Conversions.ToString(checked(Conversions.ToLong("0" + strRemaining.Trim()) - 1L)).Trim();
                                            My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F7", objCrypto.StringEncrypt(Conversions.ToString(_strProtectionValue), _intPasswordCode.ToString().Trim()));
                                            return true;
                                        }

                                    case (int)CryptoRegLib.ProtectionType.TryOut:
                                        {
                                            if (DateAndTime.DateDiff(DateInterval.Day, _dteInstallationDate, DateAndTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) <= Conversions.ToLong(_strProtectionValue))
                                            {
                                                _strProtectionValue = Conversions.ToString(DateAndTime.DateDiff(DateInterval.Day, _dteInstallationDate, DateAndTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1));
                                                return true;
                                            }

                                            break;
                                        }

                                    case (int)CryptoRegLib.ProtectionType.TryOutTime:
                                        {
                                            if (DateAndTime.DateDiff(DateInterval.Day, DateAndTime.Now.Date, Conversions.ToDate(_strProtectionValue), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) >= 0L)
                                            {
                                                return true;
                                            }

                                            break;
                                        }

                                    case (int)CryptoRegLib.ProtectionType.InitialDateTime:
                                        {
                                            return false;
                                        }
                                }
                            }

                            // From here on the dialog loop matches the letter-coded branch except
                            // for the format of the values written.
                            _strProtectionValue = "";
                            intAttempt = 1;
                            while (intAttempt <= _intMaxAttempt)
                            {
                                if (Operators.CompareString(_strLinkRegistration, "", false) == 0)
                                {
                                    frmRegister.strLinkRegistration = "http://www.vendor.example/purchase.html";
                                }
                                else
                                {
                                    frmRegister.strLinkRegistration = _strLinkRegistration;
                                }

                                if (Operators.CompareString(_strUserName, "", false) == 0)
                                {
                                    frmRegister.strUserName = MyProject.User.Name.Substring(checked(MyProject.User.Name.IndexOf("\\") + 1));
                                }
                                else
                                {
                                    frmRegister.strUserName = _strUserName;
                                }

                                if (Operators.CompareString(_strCompanyName, "", false) == 0)
                                {
                                    frmRegister.strCompanyName = _strCompanyName;
                                }

                                if (Information.IsDate(_dteInstallationDate))
                                {
                                    frmRegister.dteInstallationDate = _dteInstallationDate;
                                }

                                frmRegister.lngSerialNumber = _lngSerialNumber;
                                frmRegister.intCurrentAttempt = intAttempt;
                                frmRegister.intMaxAttempt = _intMaxAttempt;
                                frmRegister.strApplicationName = _strApplicationName;
                                _ = frmRegister.ShowDialog();
                                _strUserName = Conversions.ToString(frmRegister.strUserName);
                                if (Operators.CompareString(_strUserName, "CANCEL", false) == 0)
                                {
                                    frmRegister.Close();
                                    frmRegister = null;
                                    return false;
                                }

                                _strCompanyName = Conversions.ToString(frmRegister.strCompanyName);
                                lngEnteredCode = Conversions.ToLong(frmRegister.lngRegistrationCode);
                                _lngRegisterCode = EncodeStringToNumber(_strUserName, 0L);
                                _lngRegistrationCode = GetRegistrationCode();
                                _dteInstallationDate = Conversions.ToDate(frmRegister.dteInstallationDate);
                                // On a match, the fields are saved as StringEncrypt-ed plain text,
                                // the same layout SetReg uses for these app names.
                                if (_lngRegistrationCode == lngEnteredCode)
                                {
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F1", objCrypto.StringEncrypt(_strUserName, _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F2", objCrypto.StringEncrypt(_strCompanyName, _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F3", objCrypto.StringEncrypt(Conversions.ToString(_lngRegisterCode), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F4", objCrypto.StringEncrypt(Conversions.ToString(_dteInstallationDate), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F5", objCrypto.StringEncrypt(Conversions.ToString(_lngSerialNumber), _intPasswordCode.ToString().Trim()));
                                    My.MyProject.Computer.Registry.SetValue(strRegistryKey, "F6", objCrypto.StringEncrypt(Conversions.ToString(_lngRegistrationCode), _intPasswordCode.ToString().Trim()));
                                    _ = MessageBox.Show("The registration was successful!", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return true;
                                }

                                intAttempt = checked(intAttempt + 1);
                            }

                            frmRegister.Close();
                            frmRegister = null;
                        }
                        else
                        {
                            string strMessage = string.Empty;
                            // Revocation check for a valid registration, as in the other branch.
                            if (CheckUnregistered(ref strMessage))
                            {
                                RemoveReg();
                                if (!string.IsNullOrEmpty(strMessage))
                                {
                                    _ = MessageBox.Show(strMessage, "Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                                return false;
                            }

                            _strProtectionValue = "";
                            return true;
                        }

                        break;
                    }
            }

            // Reached only after all dialog attempts fail.
            return false;
        }

        /// <summary>
        /// Downloads a revocation list and reports whether it holds an entry matching this model
        /// name and serial number; strMsg receives the reason text of a matching entry. Any
        /// exception, including a network failure or an entry with too few fields, makes it return
        /// false.
        /// </summary>
        public bool CheckUnregistered([Optional, DefaultParameterValue("")] ref string strMsg)
        {
            try
            {
                var blnRevoked = false;
                // With no model name, the online check is skipped and the registration counts as
                // not revoked.
                if (Operators.CompareString(_strModelName, "", false) != 0)
                {
                    var objClient = new System.Net.WebClient();
                    // Reads the whole text file from the vendor's download location in one
                    // request.
                    var objReader = new StreamReader(objClient.OpenRead("https://www.vendor.example/download/unregistered.txt"));
                    string strList = objReader.ReadToEnd();
                    objReader.Close();
                    if (Operators.CompareString(strList, "", false) != 0)
                    {
                        int intIndex;
                        // Entries are separated by ";", and each entry has the form
                        // model,serial,message.
                        string[] arrEntries = Strings.Split(strList, ";", -1, CompareMethod.Binary);
                        {
                            var intLast = arrEntries.GetUpperBound(0);
                            for (intIndex = 0; intIndex <= intLast; intIndex = checked(intIndex + 1))
                            {
                                // Fields are split on ",", so a message containing a comma is cut
                                // at that comma.
                                string[] arrFields = Strings.Split(arrEntries[intIndex], ",", -1, CompareMethod.Binary);
                                // Model names are compared without regard to case or surrounding
                                // spaces; the serial must parse as a 64-bit integer and equal the
                                // current one exactly.
                                if (Operators.CompareString(arrFields[0].ToLower().Trim(), _strModelName.ToLower().Trim(), false) == 0 && Convert.ToInt64(arrFields[1]) == _lngSerialNumber)
                                {
                                    blnRevoked = true;
                                    // An empty third field marks the registration as revoked but
                                    // leaves the message unchanged, so the caller shows nothing.
                                    if (!string.IsNullOrEmpty(arrFields[2]))
                                    {
                                        strMsg = "This registration has been revoked: '" + arrFields[2] + "'";
                                    }
                                }
                            }
                        }
                    }

                    objClient = null;
                }

                // The loop does not stop at the first match, so a later matching entry's message
                // replaces an earlier one.
                return blnRevoked;
            }
            catch (Exception ex)
            {
                // Swallows the exception, so a failed download counts as not revoked.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return false;
            }
        }
    }

}
