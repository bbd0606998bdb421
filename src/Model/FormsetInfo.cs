namespace JaldeBex.Model
{
    /// <summary>
    /// A state on offer: its two-letter MCT code, the name the combo shows and its installer key.
    /// </summary>
    public class FormsetInfo
    {
        public string MCT { get; set; }
        public string DisplayName { get; set; }
        public string FormsetId { get; set; }

        /// <summary>
        /// The MCT code, which the removal log line shows.
        /// </summary>
        public override string ToString()
        {
            return MCT;
        }
    }
}
