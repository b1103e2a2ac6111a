// Stand-in for Excel's Comment (Microsoft Excel's object model) written for this project, not
// Microsoft's interop assembly.

namespace Microsoft.Office.Interop.Excel
{
    public class Comment
    {
        internal Comment(string text)
        {
            this.text = text;
        }

        // Excel's Comment.Text() is a method, which late binding also reaches as the property
        // "text"; the add-in reads it as .text through dynamic, so that is the name here.
        public string text { get; }
    }
}
