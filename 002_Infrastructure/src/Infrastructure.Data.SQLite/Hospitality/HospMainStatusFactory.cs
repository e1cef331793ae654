/*
 * Builds a HospMainStatus from the current reader row, taking its id, description and three flags
 * from columns; HospitalityRepository.GetHospMainStatus calls it and then attaches the status's
 * actions.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
	class HospMainStatusFactory
	{
		internal static class Fieldnames
		{
			public const string MainStatusNo = "mainStatusNo";
			public const string Description = "description";
			public const string BillPrinted = "billPrinted";
			public const string OrderPaid = "orderPaid";
			public const string ReadyForServing = "readyForServing";
		}

		public HospMainStatus BuildEntity(IDataReader reader)
		{
			// Actions is left null here; the repository fills it with a separate query after
			// building, so code using this factory alone gets no actions.
			return new HospMainStatus(reader[Fieldnames.MainStatusNo].ToString())
			{
				Description = reader[Fieldnames.Description].ToString(),
				BillPrinted = SqliteHelper.ToBool(reader[Fieldnames.BillPrinted]),
				OrderPaid = SqliteHelper.ToBool(reader[Fieldnames.OrderPaid]),
				ReadyForServing = SqliteHelper.ToBool(reader[Fieldnames.ReadyForServing]),
				Actions = null
			};
		}
	}
}
