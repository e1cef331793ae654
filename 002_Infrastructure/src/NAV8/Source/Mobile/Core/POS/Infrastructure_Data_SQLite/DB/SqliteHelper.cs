using MelriVik.Mobile.POS.Core.Domain;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    public delegate T DataConstructionPopulatorWithParam<T, B>(System.Data.IDataReader dr, B param);
    public delegate T DataConstructionPopulator<T>(System.Data.IDataReader dr);
    public delegate void DataPopulator<T>(System.Data.IDataReader dr, T item);
}
