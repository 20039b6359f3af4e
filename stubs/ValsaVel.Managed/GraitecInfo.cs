// Stand-in for the licence service client (ValsaVel.Managed: GraitecInfo, LicenseMode). No licence
// server is reached and no licence is ever granted: every checkout is refused with an error text,
// there are no days left, no serial and no licence type. No key, setting, file or date changes that.
namespace ValsaVel.Managed
{
    public enum LicenseMode
    {
        eCommercial,
        eEducation,
        eInternal
    }

    public class GraitecInfo
    {
        private string errorString;

        public GraitecInfo(string product, string version)
        {
            errorString = string.Format("No license is available for {0} {1}.", product, version);
        }

        // The message set, the trial file and the mandatory features are taken and unlock nothing.
        public void SetSpecificInfo(string messages, int id)
        {
        }

        public void SetDemoASRPath(string path)
        {
        }

        public void AddMandatoryFeature(string feature, int version)
        {
        }

        public bool CheckOut(string feature, int version, bool showErrors)
        {
            errorString = string.Format("No license is available for the feature {0} (version {1}).", feature, version);
            return false;
        }

        public int GetDaysLeft(string feature)
        {
            return 0;
        }

        public void GetSerial(string feature, int version, ref string serial)
        {
            serial = string.Empty;
        }

        public void GetErrorString(ref string error)
        {
            error = errorString;
        }

        // no licence is checked out, so there is no licence type to report
        public LicenseMode GetLicenseType()
        {
            throw new System.InvalidOperationException(errorString);
        }
    }
}
