/*
 * Builds a RestaurantMenuType from one reader row and sets IsMenuTypeNone on the entry whose Id is
 * "0".
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
	class RestaurantMenuTypeFactory
	{
		internal static class Fieldnames
		{
			public const string OrderId = "orderId";
			public const string Description = "description";
			public const string CodeOnPos = "codeOnPos";
			public const string ClearMenuType = "clearMenuType";
		}

		public RestaurantMenuType BuildEntity(IDataReader reader)
		{
			var type = new RestaurantMenuType(reader[Fieldnames.OrderId].ToString())
			{
				Description = reader[Fieldnames.Description].ToString(),
				CodeOnPos = reader[Fieldnames.CodeOnPos].ToString(),
				ClearMenuType = SqliteHelper.ToBool(reader[Fieldnames.ClearMenuType])
			};

			// The match is an exact string compare, so an id such as "00" or " 0" leaves
			// IsMenuTypeNone false.
			type.IsMenuTypeNone = type.Id == "0";
			return type;
		}
	}
}
