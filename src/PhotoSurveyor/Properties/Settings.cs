using System.Configuration;

namespace PhotoSurveyor.Properties
{
    /// <summary>
    /// User-scoped settings of the program. The registered name and code are empty until a valid
    /// pair is saved.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LicenseName
        {
            get => (string)this[nameof(LicenseName)];
            set => this[nameof(LicenseName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LicenseCode
        {
            get => (string)this[nameof(LicenseCode)];
            set => this[nameof(LicenseCode)] = value;
        }
    }
}
