/*
 * Holds the last submission values and the selected app and map, plus the activation flag that
 * IApplicationSetting requires; every property simply reads and writes its own field.
 */
using Microsoft.Office.Interop.Excel;
using System;

namespace SolleVex.Configuration
{
    public class ApplicationSettings : IApplicationSetting
    {
        private long lastSubmissionRetrieved;
        private string lastSubmissionAppSelected;
        private string lastSubmissionMapSelected;
        private bool isActivated;        

        /// <summary>
        /// The property is named LastSubmissionReceived, but its backing field is
        /// lastSubmissionRetrieved.
        /// </summary>
        public long LastSubmissionReceived
        {
            get
            {
                return lastSubmissionRetrieved;
            }
            set
            {
                lastSubmissionRetrieved = value;
            }
        }

        public String LastSubmissionAppSelected
        {
            get
            {
                return lastSubmissionAppSelected;
            }
            set
            {
                lastSubmissionAppSelected = value;
            }
        }

        public String LastSubmissionMapSelected
        {
            get
            {
                return lastSubmissionMapSelected;
            }
            set
            {
                lastSubmissionMapSelected = value;
            }
        }        

        public Boolean IsActivated
        {
            get
            {
                return isActivated;
            }
            set
            {
                isActivated = value;
            }
        }        
    }
}
