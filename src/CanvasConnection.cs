/*
 * Concrete internal subclass that gives CanvasApiBase's request methods a public constructor.
 */
using log4net.Config;
using System.Runtime.InteropServices;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    internal class CanvasConnection : CanvasApiBase
    {
        public CanvasConnection()
        {
        }

    }//public class
}
