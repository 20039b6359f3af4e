/*
 * Gives typed access to the program's user-scoped settings through ApplicationSettingsBase. Each
 * property reads or writes the base indexer under its own name and casts the stored object back to
 * its type. A DefaultSettingValue string supplies the value while the user's store holds none.
 * Every caller shares one synchronized instance through Default, and the inherited Save persists
 * whatever was set.
 */
using System.Configuration;

namespace lorlarel.Properties
{
    /// <summary>
    /// The user settings: language, user mode, the place of the main window and of the separate
    /// 3D window, the recently used files and the update check. Kept in the user's settings
    /// store; Save writes them.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from more than one thread goes through a
        /// lock. It is created once, when the type is first used.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("en-US")]
        public string Language
        {
            // The indexer key must equal the property name, because ApplicationSettingsBase looks
            // the setting up by that name; renaming one without the other breaks the lookup.
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int UserMode
        {
            get { return (int)this["UserMode"]; }
            set { this["UserMode"] = value; }
        }

        /// <summary>
        /// The default string is converted into a Point by its type converter, here x 0 and y 0.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public System.Drawing.Point AppWindowLocation
        {
            get { return (System.Drawing.Point)this["AppWindowLocation"]; }
            set { this["AppWindowLocation"] = value; }
        }

        /// <summary>
        /// Parsed as width 1280 and height 800.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1280, 800")]
        public System.Drawing.Size AppWindowSize
        {
            get { return (System.Drawing.Size)this["AppWindowSize"]; }
            set { this["AppWindowSize"] = value; }
        }

        /// <summary>
        /// The string Normal is parsed as the WindowState member of that name.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public System.Windows.WindowState AppWindowState
        {
            get { return (System.Windows.WindowState)this["AppWindowState"]; }
            set { this["AppWindowState"] = value; }
        }

        /// <summary>
        /// There is no DefaultSettingValue here, so until something assigns a collection the getter
        /// can return null and callers have to allow for that.
        /// </summary>
        [UserScopedSetting]
        public System.Collections.Specialized.StringCollection MRU
        {
            get { return (System.Collections.Specialized.StringCollection)this["MRU"]; }
            set { this["MRU"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UpdateCheck
        {
            get { return (bool)this["UpdateCheck"]; }
            set { this["UpdateCheck"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ThreeDShowSeparate
        {
            get { return (bool)this["ThreeDShowSeparate"]; }
            set { this["ThreeDShowSeparate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public System.Drawing.Point ThreeDWindowLocation
        {
            get { return (System.Drawing.Point)this["ThreeDWindowLocation"]; }
            set { this["ThreeDWindowLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("640, 480")]
        public System.Drawing.Size ThreeDWindowSize
        {
            get { return (System.Drawing.Size)this["ThreeDWindowSize"]; }
            set { this["ThreeDWindowSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public System.Windows.WindowState ThreeDWindowState
        {
            get { return (System.Windows.WindowState)this["ThreeDWindowState"]; }
            set { this["ThreeDWindowState"] = value; }
        }
    }
}
