using System.Collections.Generic;

namespace SolleVex.Configuration
{
    /// <summary>
    /// A named group of menu items. The name starts empty, never null, so the reader's duplicate
    /// check can compare a section whose name is not read yet.
    /// </summary>
    public class MenuSection : ConfigurationElementBase
    {
        private string name = "";
        private bool nameSet = false;
        private List<MenuItem> menuItems = new List<MenuItem>();

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                setOptProp(ref this.name, ref this.nameSet, value, "");
            }
        }

        public bool NameSet
        {
            get
            {
                return this.nameSet;
            }
        }

        /// <summary>
        /// No setter: the reader adds to this one list, which always exists.
        /// </summary>
        public List<MenuItem> MenuItems
        {
            get
            {
                return this.menuItems;
            }
        }
    }
}
