namespace SolleVex
{
    /// <summary>
    /// One form of the forms.xml response. Name is a property because the form lists bind it as
    /// their DisplayMember.
    /// </summary>
    public class CanvasForm
    {
        private int id;
        private string formGuid;
        private string originatingLibraryTemplateId;
        private string name;
        private string status;
        private int version;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string FormGuid
        {
            get { return this.formGuid; }
            set { this.formGuid = value; }
        }

        public string OriginatingLibraryTemplateId
        {
            get { return this.originatingLibraryTemplateId; }
            set { this.originatingLibraryTemplateId = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// As sent by the service; callers compare it lower-cased ("published", "pending").
        /// </summary>
        public string Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
    }
}
