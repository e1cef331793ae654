using System;

namespace Domain
{
    /// <summary>
    /// A context holding a connection to the local database, shared by several repository calls.
    /// </summary>
    public interface ILocalServiceContext : IDisposable
    {
    }
}
