/*
 * The source of every barcode mask, all returned in one list.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public interface IBarcodeMaskRepository
    {
        List<BarcodeMask> GetAll();
    }
}
