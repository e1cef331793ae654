using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Users;

namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    public class Terminal : EntityBase
    {
        public Terminal()
        {
        }

        public Terminal(string id)
            : base(id)
        {
        }

        public string Description { get; set; }

        public string Licence { get; set; }

        /// <summary>
        /// One of the <see cref="Terminals.TerminalType"/> values.
        /// </summary>
        public int TerminalType { get; set; }

        public string HospTypeFilter { get; set; }

        public string DefaultHospType { get; set; }

        public int AutoLogOffAfterMin { get; set; }

        public Store Store { get; set; }

        /// <summary>
        /// The staff member logged in on the terminal.
        /// </summary>
        public User User { get; set; }
    }
}
