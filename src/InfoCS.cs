/*
 * Wraps one lazily created licensing object that all the static methods share. InitInfo builds it
 * once, giving it an error-message resource and a trial file path next to the running assembly.
 * ValidateInfo and GetLicenseInfo call InitInfo before using it. GetLicenseInfo checks out the
 * base feature and builds text holding the serial number and an expiry message, or the licensing
 * error text when checkout fails. GetLicenseType only reads the object, so it returns empty text
 * unless ValidateInfo or GetLicenseInfo ran earlier.
 */
using System;
using ValsaVel.Managed;
using System.IO;
using System.Diagnostics;
using DrawingLib;

namespace lorlarel
{
    public sealed class InfoCS
    {
        /// <summary>
        /// Null until InitInfo creates it on first use; every method then shares this instance.
        /// </summary>
        private static GraitecInfo gInfo = null;

        private static string szAppVersionCommercial = AppInfos.AppVersionName;
        private static string szFeatureBase = "ADV_BIMDESIGN_TREP_BASE";
        private static string szFeatureStairs = "ADV_BIMDESIGN_TREP_STAIRS";
        private static string szFeatureRails = "ADV_BIMDESIGN_TREP_RAILS";
        private static string szFeaturePro = "ADV_BIMDESIGN_TREP_PRO";
        /// <summary>
        /// Version number passed with the feature name in the mandatory-feature, checkout and
        /// serial calls.
        /// </summary>
        private static int iVersion = 30100;

        private static bool prtPro = false;
        private static bool prtRail = false;

        /// <summary>
        /// Does its setup only while gInfo is null, so repeated calls apply the settings once.
        /// </summary>
        static void InitInfo()
        {
            if (gInfo is null)
            {
                gInfo = new GraitecInfo("LorlaRel", szAppVersionCommercial);
                gInfo.SetSpecificInfo("ErrorMessages_LorlaRel", 9);
                // The trial file is looked for in the folder of the assembly that holds InfoCS.
                string szDemoASRPath = Path.Combine(Path.GetDirectoryName(typeof(InfoCS).Assembly.Location), "LorlaRelTrial.asr");
                gInfo.SetDemoASRPath(szDemoASRPath);
            }
        }
        public static bool ValidateInfo()
        {
            InitInfo();
            // Registers the feature named by szFeaturePro as mandatory with iVersion, again on
            // every call.
            gInfo.AddMandatoryFeature(szFeaturePro, iVersion);

            return true;

        }

        public static void GetLicenseInfo(ref string sLicenseInfos)
        {
            try
            {
                InitInfo();
                // Reset first, so a failed checkout yields only the error text and an exception
                // yields empty text.
                sLicenseInfos = string.Empty;
                if (gInfo.CheckOut(szFeatureBase, iVersion, true))
                {
                    int szLicenseDaysLeft = gInfo.GetDaysLeft(szFeatureBase);

                    // A negative day count leaves the result empty.
                    if (szLicenseDaysLeft >= 0)
                    {
                        string szSerialNumber = string.Empty;
                        gInfo.GetSerial(szFeatureBase, iVersion, ref szSerialNumber);

                        string sSerial = string.Empty;
                        sSerial = "Serial Number : ";
                        sLicenseInfos += sSerial + szSerialNumber;

                        string strMessage = string.Empty;
                        strMessage = "Your license for this program will expire in {0} days.";
                        // With 12 days left the text reads "will expire in 12 days."; zero days
                        // replaces it with the expired message.
                        strMessage = string.Format(strMessage, szLicenseDaysLeft);
                        if (szLicenseDaysLeft == 0)
                        {
                            strMessage = "Your license for this program has expired.";
                        }
                        if (szLicenseDaysLeft > iVersion)
                        {
                            strMessage = string.Empty;
                        }
                        if (!string.IsNullOrEmpty(strMessage))
                        {
                            sLicenseInfos += Environment.NewLine + strMessage;
                        }
                    }
                }

                else
                {
                    string szErrorMessage = string.Empty;
                    gInfo.GetErrorString(ref szErrorMessage);
                    if (!string.IsNullOrEmpty(szErrorMessage))
                    {
                        sLicenseInfos += szErrorMessage;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception goes to the trace listeners and is swallowed, so the caller just
                // sees an empty string.
                Trace.WriteLine(e, "EXCEPTION");
                sLicenseInfos = string.Empty;
            }
        }

        public static void GetLicenseType(ref string sLicenseType)
        {
            try
            {
                sLicenseType = string.Empty;
                // InitInfo is not called here, so before any other method runs the result stays
                // empty.
                if (gInfo is null)
                    return;
                var nTyp = gInfo.GetLicenseType();
                switch (nTyp)
                {
                    case LicenseMode.eCommercial:
                        sLicenseType = "eCommercial";
                        break;
                    case LicenseMode.eEducation:
                        sLicenseType = "eEducation";
                        break;
                    case LicenseMode.eInternal:
                        sLicenseType = "eInternal";
                        break;
                    // Any mode not listed above is reported as commercial.
                    default:
                        sLicenseType = "eCommercial";
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e, "EXCEPTION");
                sLicenseType = string.Empty;
            }
        }
    }
}
