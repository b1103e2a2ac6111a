/*
 * Carries four strings, a parent, a label, a value and a type, as a plain mutable holder whose
 * members AutoDual exposes to COM callers through a generated dual interface.
 */
using System;
using System.Runtime.InteropServices;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScreenResult
    {
        /// <summary>
        /// All four fields stay null until set.
        /// </summary>
        private string parent;
        public string Parent
        {
            get { return parent; }
            set { this.parent = value; }
        }

        private string label;
        public string Label
        {
            get { return label; }
            set { this.label = value; }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { this._value = value; }
        }

        private string type; 
        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
    }
}
