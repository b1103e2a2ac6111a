/*
 * Holds one page of the paged submissions response: the page's number, the total page count, and
 * the submissions on that page.
 */
using System.Collections.Generic;

namespace SolleVex
{
    /// <summary>
    /// One page of the submissions response.
    /// </summary>
    public class SubmissionImportResult
    {
        private int totalPages;
        private int currentPage;
        /// <summary>
        /// Unlike the list fields of Submission, this one starts null, not empty, until it is set.
        /// </summary>
        private List<Submission> submissions;

        public int TotalPages
        {
            get { return this.totalPages; }
            set { this.totalPages = value; }
        }

        public int CurrentPage
        {
            get { return this.currentPage; }
            set { this.currentPage = value; }
        }

        public List<Submission> Submissions
        {
            get { return this.submissions; }
            set { this.submissions = value; }
        }
    }
}
