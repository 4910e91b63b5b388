/*
 * Converts a bound Status object into the German status line for the UI, chosen by its State.
 * Returning null means no text is shown. Only the forward direction is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using snapUpdateService;

namespace snapUpdateGUI {

    public class StatusTextConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            // UnsetValue arrives while the binding has no value yet; it is shown as no text.
            if (value == System.Windows.DependencyProperty.UnsetValue) {
                return null;
            }

            if (value != null) {

                // The bound value is expected to be a Status.
                State state = (value as Status).State;

                switch (state) {

                    case State.DOWNLOADING:
                        return "wird heruntergeladen";

                    case State.DOWNLOAD_VERIFICATION:
                        return "Download wird überprüft";

                    case State.WAITING_FOR_RUNNING_APPS:
                        return "Bitte beenden Sie alle .snap-Anwendungen!";

                    case State.INSTALLING:
                        return "wird installiert";

                    case State.IDLE:
                        // Success is reported only briefly: LastUpdated 90 seconds ago gives the
                        // success text, 3 minutes ago gives null, and a null LastUpdated also
                        // gives null.
                        if ((value as Status).LastUpdated != null) {
                            if (DateTime.Now - (value as Status).LastUpdated < TimeSpan.FromMinutes(2)) {
                                return "wurde erfolgreich installiert";
                            } else {
                                // display nothing
                                return null;
                            }
                        }
                        return null;

                    case State.ERROR:
                        return "Leider ist ein Fehler aufgetreten.";

                    // Any other State value shows no text.
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// The binding must be one-way, because converting text back into a Status throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
