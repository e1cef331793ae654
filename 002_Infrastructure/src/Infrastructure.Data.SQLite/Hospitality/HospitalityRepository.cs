/*
 * Reads hospitality setup from the SQLite database: types, main and GUI statuses, status actions,
 * menu types, standard texts and a staff member's default type. Each method gets a connection from
 * SqliteHelper, binds parameters, maps rows through the matching factory, then closes the reader,
 * disposes the command and closes the connection through the helper. Composite results come from
 * nested lookups: a main status pulls its actions and each type pulls its two set descriptions,
 * each in its own query while the outer reader is still open. Every exception is wrapped in a
 * POSSQLException with a status code, so a nested failure arrives wrapped twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
	public class HospitalityRepository : IHospitalityRepository
	{
		/// <summary>
		/// Joins each action-set line to its action definition, giving one row per action assigned
		/// to the given set and main status.
		/// </summary>
		static readonly string getHospActionsByIdCommandText = @"Select * From HOSPSTATUSACTIONSETLINE INNER JOIN HOSPACTION On HOSPSTATUSACTIONSETLINE.ACTIONCODE = HOSPACTION.CODE " +
																		   @"Where ACTIONSETID=@ACTIONSETID And MAINSTATUSNO=@MAINSTATUSNO";
		
		static readonly string getHospMainStatusCommandText = @"Select * from HOSPDININGTBLMAINSTATUS where MAINSTATUSNO=@MAINSTATUSNO";
		static readonly string getHospGuiStatusCommandText = @"Select * From HOSPSTATUSCOLORSETLINE Where COLORSETID=@COLORSETID and GUISTATUSNO=@GUISTATUSNO";
		static readonly string getHospTypeByIdCommandText = @"Select * From HOSPTYPE where HOSPITALITYTYPE=@HOSPITALITYTYPE and STORENO=@STORENO";
		static readonly string getHospTypesCommandText = @"Select * from HOSPTYPE where STORENO=@STORENO";
		static readonly string getGuiStatusDescriptionByIdCommandText = @"Select DESCRIPTION From HOSPSTATUSCOLORSET Where COLORSETID=@COLORSETID";
		static readonly string getActionDescriptionByIdCommandText = @"Select DESCRIPTION From HOSPSTATUSACTIONSET Where ACTIONSETID=@ACTIONSETID";
		static readonly string getRestaurantMenuTypesByStoreIdCommandText = @"Select * From RESTAURANTMENUTYPE Where STOREID=@STOREID";
		static readonly string getRestaurantMenuTypeByIdsCommandText = @"Select * From RESTAURANTMENUTYPE Where STOREID=@STOREID And ORDERID=@ORDERID";
		static readonly string getDefaultHospTypeIdByStoreIdAndStaffIdCommandText = @"Select DEFAULTHOSPTYPE from STAFFSTORELINK where STOREID=@STOREID and STAFFID=@STAFFID";
		static readonly string getHospStandardTextCommandText = @"Select ID, DESCRIPTION from HOSPSTANDARDTEXT";


		/// <summary>
		/// Returns the staff member's default hospitality type for the store, or an empty string
		/// when no link row exists; the loop keeps overwriting, so with several matching rows the
		/// last one read wins, and a NULL column becomes an empty string via DBNull.ToString.
		/// </summary>
		public string GetDefaultHospTypeIdByStaffAndStore(string staffId, string storeId)
		{
			string hospType = string.Empty;
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getDefaultHospTypeIdByStoreIdAndStaffIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@STOREID", DbType.String).Value = storeId;
				sqlCommand.Parameters.Add("@STAFFID", DbType.String).Value = staffId;
				
				SqliteDataReader reader = sqlCommand.ExecuteReader();
				while (reader.Read())
				{
					hospType = reader["DEFAULTHOSPTYPE"].ToString();
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return hospType;
			}
			catch (Exception ex)
			{
				// Failures here carry a dedicated status code, unlike the GenericError used by
				// most other lookups.
				throw new POSSQLException(SQLStatusCode.GetDefaultHospTypeIdError, ex);
			}
		}

		/// <summary>
		/// Private helper for GetHospMainStatus; returns an empty list, not null, when the set
		/// defines no actions for that status.
		/// </summary>
		List<HospAction> GetHospActionsForHospMainStatus(string actionSetId, string mainStatusNo)
		{
			List<HospAction> actions = new List<HospAction>();
			HospActionFactory actionsFactory = new HospActionFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospActionsByIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@MAINSTATUSNO", DbType.String).Value = mainStatusNo;
				sqlCommand.Parameters.Add("@ACTIONSETID", DbType.String).Value = actionSetId;

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				while (reader.Read())
				{
					actions.Add(actionsFactory.BuildEntity(reader));
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return actions;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// Returns null when no colour-set line matches; only the first matching row is mapped.
		/// </summary>
		public HospGuiStatus GetHospGuiStatus(string colorSetId, string guiStatusNo)
		{
			HospGuiStatus hospGuiStatus = null;
			HospGuiStatusFactory hospGuiStatusFactory = new HospGuiStatusFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospGuiStatusCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@COLORSETID", DbType.String).Value = colorSetId;
				sqlCommand.Parameters.Add("@GUISTATUSNO", DbType.String).Value = guiStatusNo;

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					hospGuiStatus = hospGuiStatusFactory.BuildEntity(reader);
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return hospGuiStatus;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// actionSetId is not part of the status query; it only selects which actions get attached.
		/// Returns null when the status number is unknown, in which case no action query runs.
		/// </summary>
		public HospMainStatus GetHospMainStatus(string actionSetId, string mainStatusNo)
		{
			HospMainStatusFactory mainStatusFactory = new HospMainStatusFactory();
			HospMainStatus mainStatus = null;
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospMainStatusCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@MAINSTATUSNO", DbType.String).Value = mainStatusNo;
				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					mainStatus = mainStatusFactory.BuildEntity(reader);
					// Runs while this reader is still open and uses the built status's Id rather
					// than the mainStatusNo argument. A failure inside is already a
					// POSSQLException and is wrapped again as GenericError by the catch below.
					mainStatus.Actions = GetHospActionsForHospMainStatus(actionSetId, mainStatus.Id);
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return mainStatus;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// Looks up one type within one store; null when absent.
		/// </summary>
		public HospType GetHospTypeById(string hospitalityTypeId, string storeId)
		{
			HospType hospType = null;
			HospTypeFactory hospTypeFactory = new HospTypeFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospTypeByIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@HOSPITALITYTYPE", DbType.String).Value = hospitalityTypeId;
				sqlCommand.Parameters.Add("@STORENO", DbType.String).Value = storeId;
				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					hospType = hospTypeFactory.BuildEntity(reader);
					// The factory leaves both descriptions empty, so these two extra queries are
					// what fill them; a set id with no match leaves its description empty.
					hospType.StatusActionSetDescription = GetActionDescriptionById(hospType.ActionSetId);
					hospType.GuiStatusSetDescription = GetGuiStatusDescriptionById(hospType.ColorSetId);
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return hospType;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// Returns the store's types, optionally narrowed by filterString, a '|'-separated list of
		/// type ids; a null or empty filter returns every type for the store.
		/// </summary>
		public List<HospType> GetHospTypes(string storeId, string filterString)
		{
			List<string> types = new List<string>();
			if (!string.IsNullOrEmpty(filterString))
			{
				// Example: "DINE|TAKE" gives ["DINE", "TAKE"]; "DINE||TAKE" also adds an empty
				// entry, which matches only a row whose type column is empty or NULL.
				foreach (var type in filterString.Split(new[] { '|' }))
				{
					types.Add(type);
				}
			}
			List<HospType> hospTypes = new List<HospType>();
			HospTypeFactory hospTypeFactory = new HospTypeFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospTypesCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@STORENO", DbType.String).Value = storeId;

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				while (reader.Read())
				{
					// Filtering happens in memory after the store query, with case-sensitive exact
					// matching, and before the entity is built so skipped rows cost no description
					// queries.
					if (types.Count > 0)
					{
						string type = reader["HOSPITALITYTYPE"].ToString();
						if (!types.Contains(type))
							continue;
					}
					HospType hospType = hospTypeFactory.BuildEntity(reader);
					// Two more queries per kept row, each run while the list reader is open; with
					// N kept types this makes 2N extra queries.
					hospType.StatusActionSetDescription = GetActionDescriptionById(hospType.ActionSetId);
					hospType.GuiStatusSetDescription = GetGuiStatusDescriptionById(hospType.ColorSetId);
					hospTypes.Add(hospType);
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return hospTypes;
			}
			catch (Exception ex)
			{
				// Nested description failures arrive here as POSSQLException too and get wrapped
				// again under GetHospTypesError.
				throw new POSSQLException(SQLStatusCode.GetHospTypesError, ex);
			}
		}

		/// <summary>
		/// Returns the colour set's description, or an empty string when the id matches nothing.
		/// </summary>
		string GetGuiStatusDescriptionById(string colorSetId)
		{
			string guiStatusDescription = string.Empty;
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getGuiStatusDescriptionByIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@COLORSETID", DbType.String).Value = colorSetId;
				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					guiStatusDescription = reader["Description"].ToString();
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return guiStatusDescription;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// Same pattern for the action set's description; empty string when not found.
		/// </summary>
		string GetActionDescriptionById(string actionSetId)
		{
			string actionDescription = string.Empty;
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getActionDescriptionByIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@ACTIONSETID", DbType.String).Value = actionSetId;
				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					actionDescription = reader["Description"].ToString();
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return actionDescription;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// All menu types for the store, possibly empty, in the order the reader yields them.
		/// </summary>
		public List<RestaurantMenuType> GetRestaurantMenuTypesByStoreId(string storeId)
		{
			List<RestaurantMenuType> restaurantMenuTypes = new List<RestaurantMenuType>();
			RestaurantMenuTypeFactory factory = new RestaurantMenuTypeFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getRestaurantMenuTypesByStoreIdCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@STOREID", DbType.String).Value = storeId;

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				while (reader.Read())
				{
					restaurantMenuTypes.Add(factory.BuildEntity(reader));
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return restaurantMenuTypes;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}
		}

		/// <summary>
		/// One menu type by store and order id; null when absent, and only the first row if several
		/// match.
		/// </summary>
		public RestaurantMenuType GetRestaurantMenuTypeByIds(string storeId, string orderId)
		{
			RestaurantMenuType restaurantMenuType = null;
			RestaurantMenuTypeFactory factory = new RestaurantMenuTypeFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getRestaurantMenuTypeByIdsCommandText, sqlConnection);
				sqlCommand.Parameters.Add("@STOREID", DbType.String).Value = storeId;
				sqlCommand.Parameters.Add("@ORDERID", DbType.String).Value = orderId;

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				if (reader.Read())
				{
					restaurantMenuType = factory.BuildEntity(reader);
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return restaurantMenuType;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}			
		}

		/// <summary>
		/// Reads every standard text with no store or other filter; each comes back unselected from
		/// the factory.
		/// </summary>
		public List<HospStandardText> GetStandardTexts()
		{
			List<HospStandardText> hospStandardTexts = new List<HospStandardText>();
			HospStandardTextFactory factory = new HospStandardTextFactory();
			try
			{
				SqliteConnection sqlConnection = SqliteHelper.DatabaseConnection();
				SqliteCommand sqlCommand = new SqliteCommand(getHospStandardTextCommandText, sqlConnection);

				SqliteDataReader reader = sqlCommand.ExecuteReader();
				while (reader.Read())
				{
					hospStandardTexts.Add(factory.BuildEntity(reader));
				}
				reader.Close();
				sqlCommand.Dispose();
				SqliteHelper.CloseDBConnection(sqlConnection);
				return hospStandardTexts;
			}
			catch (Exception ex)
			{
				throw new POSSQLException(SQLStatusCode.GenericError, ex);
			}			
		}
	}
}
