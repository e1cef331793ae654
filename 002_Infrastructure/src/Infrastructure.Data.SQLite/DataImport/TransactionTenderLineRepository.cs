/*
 * Loads and deletes tender lines stored in TRANSTENDERLINE, where ID holds the owning
 * transaction's id and several rows can share it. GetTransactionTenderLineDTOs returns
 * TenderLineDTO objects for one id. Each row carries EFT card data, enum-typed type and status
 * columns, and the receipt-info dictionary as an undeserialized string. Delete removes all rows
 * for one id, and DeleteAll clears the table.
 */
using System;
using System.Data;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Data.Common;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using static MelriVik.Mobile.POS.Core.Domain.Payments.CardPayment;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TransactionTenderLineRepository
    {
        public List<TenderLineDTO> GetTransactionTenderLineDTOs(string id)
        {
            try
            {
                var retTranLines = new List<TenderLineDTO>();

                var sql = @"SELECT * FROM TRANSTENDERLINE WHERE ID = @ID";

                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    // A null id is bound as an empty string, so the query still runs and returns
                    // only rows whose ID equals that value.
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = id ?? string.Empty });
                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            retTranLines.Add(ReaderToTransactionTenderLineDTO(reader));
                        }
                    }
                }
                return retTranLines;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The VerificationMethod, PaymentTransactionType and AuthorizationStatus casts unbox
        /// directly, so the boxed value must be exactly each enum's underlying type or the cast
        /// throws InvalidCastException. The same happens for any NULL in a cast column. VOIDED goes
        /// through Convert.ToBoolean, so 0 or 1 becomes false or true. RECEIPTINFODICT is copied as
        /// text and not parsed here.
        /// </summary>
        private TenderLineDTO ReaderToTransactionTenderLineDTO(DbDataReader reader)
        {
            return new TenderLineDTO
            {
                amount = Convert.ToDecimal(reader["AMOUNT"]),
                currencyCode = (String)reader["CURRENCYCODE"],
                EFTAuthCode = (String)reader["EFTAUTHCODE"],
                EFTCardName = (String)reader["EFTCARDNAME"],
                EFTCardNumber = (String)reader["EFTCARDNUMBER"],
                EFTCardType = (String)reader["EFTCARDTYPE"],
                EFTMessage = (String)reader["EFTMESSAGE"],
                EFTTransactionId = (String)reader["EFTTRANSACTIONID"],
                EFTVerificationMethod = (VerificationMethod)reader["EFTVerificationMethod"],
                TransactionType = (PaymentTransactionType)reader["TRANSACTIONTYPE"],
                AuthorizationStatus = (AuthorizationStatus)reader["AUTHORIZATIONSTATUS"],
                lineNo = (int)reader["LINENO"],
                tenderTypeId = (String)reader["TENDERTYPEID"],
                terminalId = (String)reader["TERMINALID"],
                storeId = (String)reader["STOREID"],
                voided = Convert.ToBoolean(reader["VOIDED"]),
                serializedReceiptInfoDict = (String)reader["RECEIPTINFODICT"],
            };
        }

        /// <summary>
        /// Filters on ID only, so every tender line of that transaction is removed at once.
        /// </summary>
        public void Delete(string Id)
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from TRANSTENDERLINE where ID = @ID";
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Removes all rows from TRANSTENDERLINE in one statement on its own connection.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from TRANSTENDERLINE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
