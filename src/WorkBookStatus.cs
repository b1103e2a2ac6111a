/*
 * Lists workbook states, with None as the zero default value.
 */
namespace SolleVex
{
    public enum WorkBookStatus
    {
        None = 0,
        Opened = 1,
        Closed = 2,
        New = 3
    }
}
