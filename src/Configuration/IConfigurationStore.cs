/*
 * Defines a store that checks validity, reads a configuration and writes one, reporting success.
 */
using System;

namespace SolleVex.Configuration
{
    public interface IConfigurationStore
    {
        Boolean Valid();
        IConfiguration Read();
        Boolean Write(IConfiguration configuration);
    }
}
