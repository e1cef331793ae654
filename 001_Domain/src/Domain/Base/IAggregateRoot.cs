namespace MelriVik.Mobile.POS.Core.Domain.Base
{
    /// <summary>
    /// Marker interface that "flags" an entity as the root of an aggregate.
    /// </summary>
    public interface IAggregateRoot
    {
    }
}
