/*
 * Exposes a configuration's version string and activation flag, both read-only.
 */
using System;

namespace SolleVex.Configuration
{
    public interface IConfiguration
    {
        String Version { get; }

        Boolean IsActivated
        {
            get;
        }
    }
}
