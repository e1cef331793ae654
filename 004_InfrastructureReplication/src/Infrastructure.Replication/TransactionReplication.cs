/*
 * Sends locally stored transactions to the POS web service one at a time, attaching each
 * transaction's lines and discount lines before the call. Local rows for a transaction are deleted
 * only after the service accepts it. Transactions sent before a failure are already removed, and
 * the rest remain for the next Save. Service errors are rethrown as new exceptions.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace Infrastructure.Replication
{
    public class TransactionReplication : BaseReplication
    {
        private TransRepository importRepository;
        private TransactionLineRepository transactionLineRepository;
        private TransactionDiscountLineRepository transactionDiscountLineRepository;
        
        public TransactionReplication()
        {
            // The tables are created before the repositories are constructed, so the queries in
            // Save run against existing tables.
            DB.CreateTables("");
            importRepository = new TransRepository();
            transactionLineRepository = new TransactionLineRepository();
            transactionDiscountLineRepository = new TransactionDiscountLineRepository();
        }

        public void Save()
        {
            DordaViaServicePCL.POS service = new DordaViaServicePCL.POS();
            List<ReplicateTransaction> transes = importRepository.ReplicateTrans();

            // currId holds the id of the transaction being sent, so the catch block knows which
            // one failed.
            var currId = "";
            try 
            {
                foreach (ReplicateTransaction trans in transes)
                {
                    List<ReplicateTransactionLine> transLines = transactionLineRepository.ReplicateTransactionLines(trans.Id);
                    List<ReplicateTransactionDiscountLine> transDiscLines = transactionDiscountLineRepository.ReplicateTransactionDiscountLines(trans.Id);

                    trans.TransactionLines = transLines;
                    trans.TransactionDiscountLines = transDiscLines;
                    currId = trans.Id;

                    // A failure here leaves this transaction and its lines in the local tables.
                    service.ReplicateTransaction(trans);
                    
                    // Lines and discount lines are deleted before the transaction header.
                    foreach (var tLine in transLines)
                        transactionLineRepository.Delete(tLine.Id);
                    foreach (var tdLine in transDiscLines)
                        transactionDiscountLineRepository.Delete(tdLine.Id);

                    importRepository.Delete(trans.Id);
                }
            }
            catch (DordaViaServicePCL.DordaViaException exc)
            {
                Exception exNew;
                // When the receipt id already exists on the server, the local copy of the current
                // transaction is removed through each repository's Delete with currId, and the
                // status code is kept on the rethrown exception.
                if (exc.StatusCode == DordaVia.Contracts.Data.StatusCode.ReceiptIdExists)
                {
                    exNew = new DordaViaServicePCL.DordaViaException(DordaVia.Contracts.Data.StatusCode.ReceiptIdExists, exc.Message, null);
                    transactionLineRepository.Delete(currId);
                    transactionDiscountLineRepository.Delete(currId);
                    importRepository.Delete(currId);
                }
                else
                {
                    // Any other service error is rethrown as a plain Exception that carries only
                    // the message.
                    exNew = new Exception(exc.Message);
                }
                throw exNew;
            }
        }

    }
}
