using System.Collections.ObjectModel;
using System.Linq;
using JaldeBex.Model;

namespace JaldeBex.Utility
{
    /// <summary>
    /// The states on offer: every state with an individual income tax return, and DC.
    /// </summary>
    public static class FormsetInfoMapUtility
    {
        private static readonly (string MCT, string DisplayName)[] states =
        {
            ("AL", "Alabama"), ("AZ", "Arizona"), ("AR", "Arkansas"), ("CA", "California"),
            ("CO", "Colorado"), ("CT", "Connecticut"), ("DE", "Delaware"), ("DC", "District of Columbia"),
            ("GA", "Georgia"), ("HI", "Hawaii"), ("ID", "Idaho"), ("IL", "Illinois"),
            ("IN", "Indiana"), ("IA", "Iowa"), ("KS", "Kansas"), ("KY", "Kentucky"),
            ("LA", "Louisiana"), ("ME", "Maine"), ("MD", "Maryland"), ("MA", "Massachusetts"),
            ("MI", "Michigan"), ("MN", "Minnesota"), ("MS", "Mississippi"), ("MO", "Missouri"),
            ("MT", "Montana"), ("NE", "Nebraska"), ("NJ", "New Jersey"), ("NM", "New Mexico"),
            ("NY", "New York"), ("NC", "North Carolina"), ("ND", "North Dakota"), ("OH", "Ohio"),
            ("OK", "Oklahoma"), ("OR", "Oregon"), ("PA", "Pennsylvania"), ("RI", "Rhode Island"),
            ("SC", "South Carolina"), ("UT", "Utah"), ("VT", "Vermont"), ("VA", "Virginia"),
            ("WV", "West Virginia"), ("WI", "Wisconsin")
        };

        /// <summary>
        /// The installer key is "w", the lower-case MCT and "bpm" for Business or "per" for
        /// Personal, so CA gives wcabpm or wcaper.
        /// </summary>
        public static ObservableCollection<FormsetInfo> GetFormsetInfoList(bool isBiz)
        {
            return new ObservableCollection<FormsetInfo>(states.Select(s => new FormsetInfo
            {
                MCT = s.MCT,
                DisplayName = s.DisplayName,
                FormsetId = "w" + s.MCT.ToLower() + (isBiz ? "bpm" : "per")
            }));
        }
    }
}
