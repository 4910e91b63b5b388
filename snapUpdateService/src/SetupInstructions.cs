/*
 * Data holder describing a client setup: the main setup file with its signature, options and
 * version, a response file with its signature, and separate before-install and after-install
 * files, each carrying its own signature and options string.
 */
namespace snapUpdateService {
    public class SetupInstructions {
        public string SnapClientSetupFileName { get; set; }
        public string SnapClientSetupFileSignature { get; set; }
        public string SnapClientSetupFileOptions { get; set; }
        public string SnapClientVersion { get; set; }
        public string SnapClientSetupResponseFileName { get; set; }
        public string SnapClientSetupResponseFileSignature { get; set; }

        public string InstallBeforeFileName { get; set; }
        public string InstallBeforeFileSignature { get; set; }
        public string InstallBeforeFileOptions { get; set; }

        public string InstallAfterFileName { get; set; }
        public string InstallAfterFileSignature { get; set; }
        public string InstallAfterFileOptions { get; set; }
    }
}
