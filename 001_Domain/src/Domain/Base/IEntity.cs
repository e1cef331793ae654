namespace MelriVik.Mobile.POS.Core.Domain.Base
{
    /// <summary>
    ///     <para>
    ///         Defines a operational entity
    ///     </para>
    ///     <para>
    ///         Is a marker interface that "flags" a class as representing an entity in the RT Mobile context.
    ///     </para>
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// Unique identifier 
        /// </summary>
        string Id { get; }
    }
}
