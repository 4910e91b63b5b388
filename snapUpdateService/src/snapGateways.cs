/*
 * Data holder pairing a server string with a list of gateway strings.
 */
using System.Collections.Generic;

namespace snapUpdateService {
    public class snapGateways {
        public string snapServer { get; set; }
        public List<string> Gateways { get; set; }
    }
}
