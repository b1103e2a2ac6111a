/*
 * Exposes a read-only flag telling whether an application setting is activated.
 */
using System;

namespace SolleVex.Configuration
{
    public interface IApplicationSetting
    {
        Boolean IsActivated
        {
            get;
        }
    }
}
