using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelLibrary.Helpers
{
    /// <summary>
    /// The measured quantities a user picked for an export. No selection means every quantity
    /// the sensor type has.
    /// </summary>
    public class ParametersViewModel
    {
        /// <summary>
        /// Names of the chosen quantities, as in the export's column header (e.g. "Edc", "Uac").
        /// </summary>
        public List<string> SelectedParameters { get; set; }

        /// <summary>
        /// True when the quantity is chosen, or when nothing is chosen at all. Names are compared
        /// without regard to case.
        /// </summary>
        public bool IsSelected(string parameterName)
        {
            if (SelectedParameters == null || SelectedParameters.Count == 0)
                return true;
            return SelectedParameters.Any(p => string.Equals(p, parameterName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
