/*
 * Data holder pairing a package name with a version string.
 */
using System;

namespace snapUpdateService {
    public class CachedDownload {
        public string Package { get; set; }
        public string Version { get; set; }
    }
}
