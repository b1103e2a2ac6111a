/*
 * Exposes to COM a holder for a CancellationTokenSource, which the constructor creates so every
 * new instance starts with an uncancelled source that callers can replace.
 */
using System;

using System.Runtime.InteropServices;
using System.Threading;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("99695492-fa3e-496b-8f1a-c16250371102")]
    public class CancelAction
    {
        CancellationTokenSource cancelTokenSource;

        public CancelAction()
        {
            CancelTokenSource = new CancellationTokenSource();
        }

        public CancellationTokenSource CancelTokenSource
        {
            get { return cancelTokenSource; }
            set { cancelTokenSource = value; }
        }
    }
}
