using System;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
    /// <summary>
    /// <see cref="HospGuiStatus"/> reader and builder.
    /// </summary>
    internal class HospGuiStatusFactory
    {
        /// <summary>
        /// Fieldnames for <see cref="HospGuiStatus"/>.
        /// </summary>
        internal static class Fieldnames
        {
            /// <summary>
            /// Id of color set.
            /// </summary>
            public const String ColorSetId = "colorSetId";

            /// <summary>
            /// Gui status Id.
            /// </summary>
            public const String GuiStatusNo = "guiStatusNo";

            /// <summary>
            /// Color used as background.
            /// </summary>
            public const String BackColor = "backColor";

            /// <summary>
            /// Color used for border.
            /// </summary>
            public const String BorderColor = "borderColor";

            /// <summary>
            /// Color used for fonts.
            /// </summary>
            public const String FontColor = "fontColor";
        }

        /// <summary>
        /// Builds order status entity.
        /// </summary>
        /// <param name="reader">Reader on correct row.</param>
        /// <returns>Entity created from row in reader.</returns>
        public HospGuiStatus BuildEntity(IDataReader reader)
        {
            // The guiStatusNo column is read twice: as text for the constructor id and as Int32
            // cast to GuiStatusDescription. It must hold an integer, since GetInt32 throws on NULL
            // or non-integer values, as it does for the three color columns. The enum cast does
            // not check that the number is a defined member, so unknown numbers pass through
            // unchanged.
            return new HospGuiStatus(reader[Fieldnames.GuiStatusNo].ToString())
            {
                BackColor = reader.GetInt32(reader.GetOrdinal(Fieldnames.BackColor)),
                BorderColor = reader.GetInt32(reader.GetOrdinal(Fieldnames.BorderColor)),
                FontColor = reader.GetInt32(reader.GetOrdinal(Fieldnames.FontColor)),
                Description = (HospGuiStatus.GuiStatusDescription) reader.GetInt32(reader.GetOrdinal(Fieldnames.GuiStatusNo))
            };
        }
    }
}
