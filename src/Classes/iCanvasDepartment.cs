/*
 * Declares a source that returns department models as a list.
 */
using System.Collections.Generic;

namespace SolleVex.Classes
{
    public interface iCanvasDepartment
    {
        List<CanvasDepartmentModel> GetDepartments();
    }
}
