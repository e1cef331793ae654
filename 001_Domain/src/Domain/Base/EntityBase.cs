using System;

namespace MelriVik.Mobile.POS.Core.Domain.Base
{
    /// <summary>
    ///     Abstract implementation for <see cref="IEntity" />
    /// </summary>
    public abstract class EntityBase:IEntity
    {

        protected string id = default(string);
        /// <summary>
        ///     Contains the unique identifier for a given entity.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        ///     Creates a new instance of <see cref="EntityBase" />.
        /// </summary>
        protected EntityBase()
            : this(null)
        {
        }

        /// <summary>
        ///     Creates a new instance of <see cref="EntityBase" />.
        /// </summary>
        /// <param name="id">Unique identifier for the entity.</param>
        protected EntityBase(string id)
        {
            this.id = id;
            // Only null gets a generated key; an empty string id is kept as given.
            if (this.id == null)
            {
                this.id = NewKey();
            }
                
        }

        /// <summary>
        ///     Create a new Guid key
        /// </summary>
        public static string NewKey()
        {
            // Uppercased 36-character hyphenated GUID. Keys compared by ordinal equality must use
            // the same case.
            return Guid.NewGuid().ToString().ToUpper();
        }
    }
}
