namespace SolleVex
{
    /// <summary>
    /// One query parameter of a submissions request. The enum names are sent as the query keys,
    /// so renaming a member changes the request; a null Value is not sent.
    /// </summary>
    public class SubmissionParamaterField
    {
        public enum SubmissionParamaterFields { form_id, begin_date, end_date, begin_second, end_second, page }

        private SubmissionParamaterFields submissionParamaters;
        private object value;

        public SubmissionParamaterFields SubmissionParamaters
        {
            get { return this.submissionParamaters; }
            set { this.submissionParamaters = value; }
        }

        /// <summary>
        /// Sent as Value.ToString().
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
