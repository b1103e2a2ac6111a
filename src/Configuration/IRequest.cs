/*
 * Exposes a request's type, from Request.RequestType, and its name, both read-only.
 */
using System;

namespace SolleVex.Configuration
{
    public interface IRequest
    {
        Request.RequestType Type
        {
            get;
        }

        String Name
        {
            get;
        }
    }
}
