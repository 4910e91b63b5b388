/*
 * Carries a snapshot of update progress: versions, the last update time, download and install
 * percentages, running-app wait data, state and error. The two Version properties are excluded
 * from XML and round-trip through string properties, so the whole object can be serialized with
 * XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using snapUpdateService;

namespace snapUpdateGUI {

    public class Status {

        [XmlIgnore]
        public Version LatestVersion { get; set; }

        /// <summary>
        /// Getter gives "" for a null version and "1.2.3" for version 1.2.3.
        /// </summary>
        public string LatestVersionXML {
            get {if (LatestVersion == null) {
                    return String.Empty;
                } else {
                    return LatestVersion.ToString();
                }
            }
            // Null or "" leaves the current LatestVersion unchanged; a malformed string makes the
            // Version constructor throw.
            set {
                if (!String.IsNullOrEmpty(value)) {
                    LatestVersion = new Version(value);
                }
            }
        }

        [XmlIgnore]
        public Version CurrentVersion { get; set; }

        public string CurrentVersionXML {
            get {
                if (CurrentVersion == null) {
                    return String.Empty;
                } else {
                    return CurrentVersion.ToString();
                }
            }
            // Same rules as LatestVersionXML: empty input is ignored, bad input throws.
            set {
                if (!String.IsNullOrEmpty(value)) {
                    CurrentVersion = new Version(value);
                }
            }
        }

        public DateTime? LastUpdated { get; set; }

        public int DownloadProgressPercentage { get; set; }
        public int InstallProgressPercentage { get; set; }
        public int WaitingForRunningAppsSecondsRemaining { get; set; }
        public int RunningAppsCount { get; set; }
        public State State { get; set; }
        public Boolean Selfupdating { get; set; }
        public Error Error { get; set; }
        public string ErrorMessage { get; set; }
    }
}
