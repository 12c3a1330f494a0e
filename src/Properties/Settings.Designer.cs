namespace CyraTro.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public byte COMPort {
            get {
                return ((byte)(this["COMPort"]));
            }
            set {
                this["COMPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("115200")]
        public int BaudRate {
            get {
                return ((int)(this["BaudRate"]));
            }
            set {
                this["BaudRate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ImageCount {
            get {
                return ((int)(this["ImageCount"]));
            }
            set {
                this["ImageCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MovieCount {
            get {
                return ((int)(this["MovieCount"]));
            }
            set {
                this["MovieCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CurrentImageVisible {
            get {
                return ((bool)(this["CurrentImageVisible"]));
            }
            set {
                this["CurrentImageVisible"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PreviousImagesVisible {
            get {
                return ((bool)(this["PreviousImagesVisible"]));
            }
            set {
                this["PreviousImagesVisible"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public global::System.Drawing.Point CurrentImagePosition {
            get {
                return ((global::System.Drawing.Point)(this["CurrentImagePosition"]));
            }
            set {
                this["CurrentImagePosition"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public global::System.Drawing.Point PreviousImagePosition {
            get {
                return ((global::System.Drawing.Point)(this["PreviousImagePosition"]));
            }
            set {
                this["PreviousImagePosition"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public global::System.Drawing.Point SettingsPosition {
            get {
                return ((global::System.Drawing.Point)(this["SettingsPosition"]));
            }
            set {
                this["SettingsPosition"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveAllJPGs {
            get {
                return ((bool)(this["SaveAllJPGs"]));
            }
            set {
                this["SaveAllJPGs"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveCurrentJPG {
            get {
                return ((bool)(this["SaveCurrentJPG"]));
            }
            set {
                this["SaveCurrentJPG"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveAllMovies {
            get {
                return ((bool)(this["SaveAllMovies"]));
            }
            set {
                this["SaveAllMovies"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveCurrentMovie {
            get {
                return ((bool)(this["SaveCurrentMovie"]));
            }
            set {
                this["SaveCurrentMovie"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveAllFITS {
            get {
                return ((bool)(this["SaveAllFITS"]));
            }
            set {
                this["SaveAllFITS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveCurrentFITS {
            get {
                return ((bool)(this["SaveCurrentFITS"]));
            }
            set {
                this["SaveCurrentFITS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DeBayerImages {
            get {
                return ((bool)(this["DeBayerImages"]));
            }
            set {
                this["DeBayerImages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.78")]
        public double RedBalance {
            get {
                return ((double)(this["RedBalance"]));
            }
            set {
                this["RedBalance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public double GreenBalance {
            get {
                return ((double)(this["GreenBalance"]));
            }
            set {
                this["GreenBalance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double BlueBalance {
            get {
                return ((double)(this["BlueBalance"]));
            }
            set {
                this["BlueBalance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\")]
        public string ImagePath {
            get {
                return ((string)(this["ImagePath"]));
            }
            set {
                this["ImagePath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\")]
        public string MoviePath {
            get {
                return ((string)(this["MoviePath"]));
            }
            set {
                this["MoviePath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DarkSubtractImages {
            get {
                return ((bool)(this["DarkSubtractImages"]));
            }
            set {
                this["DarkSubtractImages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        public int MaxDarkAge {
            get {
                return ((int)(this["MaxDarkAge"]));
            }
            set {
                this["MaxDarkAge"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double DarkExposureTimeTolerance {
            get {
                return ((double)(this["DarkExposureTimeTolerance"]));
            }
            set {
                this["DarkExposureTimeTolerance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MovieUpdateInterval {
            get {
                return ((int)(this["MovieUpdateInterval"]));
            }
            set {
                this["MovieUpdateInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CreatePlaylist24h {
            get {
                return ((bool)(this["CreatePlaylist24h"]));
            }
            set {
                this["CreatePlaylist24h"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CreatePlaylist48h {
            get {
                return ((bool)(this["CreatePlaylist48h"]));
            }
            set {
                this["CreatePlaylist48h"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FTPCurrentMovie {
            get {
                return ((bool)(this["FTPCurrentMovie"]));
            }
            set {
                this["FTPCurrentMovie"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FTPPreviousMovies {
            get {
                return ((bool)(this["FTPPreviousMovies"]));
            }
            set {
                this["FTPPreviousMovies"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FTPPlaylists {
            get {
                return ((bool)(this["FTPPlaylists"]));
            }
            set {
                this["FTPPlaylists"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FTPCurrentImage {
            get {
                return ((bool)(this["FTPCurrentImage"]));
            }
            set {
                this["FTPCurrentImage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FTPPreviousImages {
            get {
                return ((bool)(this["FTPPreviousImages"]));
            }
            set {
                this["FTPPreviousImages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("48")]
        public int FTPPurgeDataHours {
            get {
                return ((int)(this["FTPPurgeDataHours"]));
            }
            set {
                this["FTPPurgeDataHours"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftp.ftp.ftp")]
        public string FTPHostAddress {
            get {
                return ((string)(this["FTPHostAddress"]));
            }
            set {
                this["FTPHostAddress"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("anonymous")]
        public string FTPUserName {
            get {
                return ((string)(this["FTPUserName"]));
            }
            set {
                this["FTPUserName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("user@mail.com")]
        public string FTPPassword {
            get {
                return ((string)(this["FTPPassword"]));
            }
            set {
                this["FTPPassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/")]
        public string FTPDirectory {
            get {
                return ((string)(this["FTPDirectory"]));
            }
            set {
                this["FTPDirectory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int ExposureInterval {
            get {
                return ((int)(this["ExposureInterval"]));
            }
            set {
                this["ExposureInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public int ImageBrightness {
            get {
                return ((int)(this["ImageBrightness"]));
            }
            set {
                this["ImageBrightness"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int AnimationRate {
            get {
                return ((int)(this["AnimationRate"]));
            }
            set {
                this["AnimationRate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MaxNumberOfFrames {
            get {
                return ((int)(this["MaxNumberOfFrames"]));
            }
            set {
                this["MaxNumberOfFrames"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LoggingEnabled {
            get {
                return ((bool)(this["LoggingEnabled"]));
            }
            set {
                this["LoggingEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_fccType {
            get {
                return ((uint)(this["AVICompressOptions_fccType"]));
            }
            set {
                this["AVICompressOptions_fccType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_fccHandler {
            get {
                return ((uint)(this["AVICompressOptions_fccHandler"]));
            }
            set {
                this["AVICompressOptions_fccHandler"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_dwKeyFrameEvery {
            get {
                return ((uint)(this["AVICompressOptions_dwKeyFrameEvery"]));
            }
            set {
                this["AVICompressOptions_dwKeyFrameEvery"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_dwQuality {
            get {
                return ((uint)(this["AVICompressOptions_dwQuality"]));
            }
            set {
                this["AVICompressOptions_dwQuality"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_dwBytesPerSecond {
            get {
                return ((uint)(this["AVICompressOptions_dwBytesPerSecond"]));
            }
            set {
                this["AVICompressOptions_dwBytesPerSecond"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_dwFlags {
            get {
                return ((uint)(this["AVICompressOptions_dwFlags"]));
            }
            set {
                this["AVICompressOptions_dwFlags"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AVICompressOptions_Format {
            get {
                return ((string)(this["AVICompressOptions_Format"]));
            }
            set {
                this["AVICompressOptions_Format"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AVICompressOptions_Params {
            get {
                return ((string)(this["AVICompressOptions_Params"]));
            }
            set {
                this["AVICompressOptions_Params"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AVICompressOptions_dwInterleaveEvery {
            get {
                return ((uint)(this["AVICompressOptions_dwInterleaveEvery"]));
            }
            set {
                this["AVICompressOptions_dwInterleaveEvery"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("02/06/2009 20:00:00")]
        public global::System.DateTime HeaterOnTime {
            get {
                return ((global::System.DateTime)(this["HeaterOnTime"]));
            }
            set {
                this["HeaterOnTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("02/06/2009 08:00:00")]
        public global::System.DateTime HeaterOffTime {
            get {
                return ((global::System.DateTime)(this["HeaterOffTime"]));
            }
            set {
                this["HeaterOffTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TimeUnits {
            get {
                return ((string)(this["TimeUnits"]));
            }
            set {
                this["TimeUnits"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Rotation {
            get {
                return ((int)(this["Rotation"]));
            }
            set {
                this["Rotation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateRequired {
            get {
                return ((bool)(this["UpdateRequired"]));
            }
            set {
                this["UpdateRequired"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ForceContinuousAtNight {
            get {
                return ((bool)(this["ForceContinuousAtNight"]));
            }
            set {
                this["ForceContinuousAtNight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ChopShutter {
            get {
                return ((bool)(this["ChopShutter"]));
            }
            set {
                this["ChopShutter"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AllSky")]
        public string StillImagesPrefix {
            get {
                return ((string)(this["StillImagesPrefix"]));
            }
            set {
                this["StillImagesPrefix"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AllSky")]
        public string MoviePrefix {
            get {
                return ((string)(this["MoviePrefix"]));
            }
            set {
                this["MoviePrefix"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MaxExposureTime {
            get {
                return ((int)(this["MaxExposureTime"]));
            }
            set {
                this["MaxExposureTime"] = value;
            }
        }
    }
}
