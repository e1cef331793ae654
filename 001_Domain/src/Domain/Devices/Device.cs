using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Devices
{
    /// <summary>
    /// The device the app runs on, known by its unique id.
    /// </summary>
    public class Device : EntityBase
    {
        public Device(string id)
            : base(id)
        {
        }
    }
}
