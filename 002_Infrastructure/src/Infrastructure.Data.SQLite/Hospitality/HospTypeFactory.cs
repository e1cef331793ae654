/*
 * Builds a HospType from one HOSPTYPE reader row for HospitalityRepository's single and list
 * lookups. Text columns go through ToString, flags through SqliteHelper.ToBool, and integer
 * columns through GetInt32, three of them cast to enums. The two set descriptions live in other
 * tables, so they start empty here and the repository fills them using the ActionSetId and
 * ColorSetId this method copies.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
	class HospTypeFactory
	{
		internal static class Fieldnames
		{
			public const string HospitalityType = "hospitalityType";
			public const string Description = "description";
			public const string Sequence = "sequence";
			public const string RequestCover = "requestCover";
			public const string MaxGuestsPerTable = "maxGuestsPerTable";
			public const string UseDefaultMenuType = "useDefaultMenuType";
			public const string DisplayMenuTypePrintingOnSave = "displayMenuTypePrintingOnSave";
			public const string CoverExceedsCapacity = "coverExceedsCapacity";
			public const string ChangingItemsAfterBillPrint = "changingItemsAfterBillPrint";
			public const string GuiStatusSetDescription = "guiStatusSetDescription";
			public const string StatusActionSetDescription = "statusActionSetDescription";
			public const string ActionSetId = "actionSetId";
			public const string ColorSetId = "colorSetId";            
			public const string GuiStatuses = "guiStatuses";
			public const string MainStatuses = "mainStatuses";
		}

		public HospType BuildEntity(IDataReader reader)
		{
			return new HospType(reader[Fieldnames.HospitalityType].ToString())
			{
				Description = reader[Fieldnames.Description].ToString(),
				Sequence = reader.GetInt32(reader.GetOrdinal(Fieldnames.Sequence)),
				RequestCover = SqliteHelper.ToBool(reader[Fieldnames.RequestCover]),
				MaxGuestPerTable = reader.GetInt32(reader.GetOrdinal(Fieldnames.MaxGuestsPerTable)),
				UseDefaultMenuType = SqliteHelper.ToBool(reader[Fieldnames.UseDefaultMenuType]),
				DisplayMenuTypePrintingOnSave = (DisplayMenuTypePrintingOnSave)reader.GetInt32(reader.GetOrdinal(Fieldnames.DisplayMenuTypePrintingOnSave)),
				CoverExceedsCapacity = (CoverExceedsCapacity)reader.GetInt32(reader.GetOrdinal(Fieldnames.CoverExceedsCapacity)),
				ChangeItemAfterBillPrinting = (ChangeItemsAfterBillPrinting)reader.GetInt32(reader.GetOrdinal(Fieldnames.ChangingItemsAfterBillPrint)),
				GuiStatusSetDescription = string.Empty,
				StatusActionSetDescription = string.Empty,
				ActionSetId = reader[Fieldnames.ActionSetId].ToString(),
				ColorSetId = reader[Fieldnames.ColorSetId].ToString()
			};
		}
	}
}
