namespace SolleVex.Configuration
{
    /// <summary>
    /// One menu entry and the command it runs. Name starts empty, never null, so the reader's
    /// duplicate check can compare an item whose name is not read yet.
    /// </summary>
    public class MenuItem : ConfigurationElementBase
    {
        private string name = "";
        private string command = "";

        private string description = null;
        private bool descriptionSet = false;

        /// <summary>
        /// Visible defaults to true while VisibleSet stays false, so an item without a Visible row
        /// is shown.
        /// </summary>
        private bool? visible = true;
        private bool visibleSet = false;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Command
        {
            get { return this.command; }
            set { this.command = value; }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                setOptProp(ref this.description, ref this.descriptionSet, value, null);
            }
        }

        public bool DescriptionSet
        {
            get
            {
                return this.descriptionSet;
            }
        }

        public bool? Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                setOptProp(ref this.visible, ref this.visibleSet, value, true);
            }
        }

        public bool VisibleSet
        {
            get
            {
                return this.visibleSet;
            }
        }
    }
}
