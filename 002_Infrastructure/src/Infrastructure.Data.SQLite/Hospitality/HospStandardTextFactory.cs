/*
 * Turns one reader row into a HospStandardText from its id and description, always starting it
 * unselected so any selection is set later by the caller.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
	class HospStandardTextFactory
	{
		internal static class Fieldnames
		{			
			public const string Id = "Id";
			public const string Description = "description";
		}

		public HospStandardText BuildEntity(IDataReader reader)
		{
			return new HospStandardText(reader[Fieldnames.Id].ToString())
			{
				Description = reader[Fieldnames.Description].ToString(),
				Selected = false
			};
		}
	}
}
