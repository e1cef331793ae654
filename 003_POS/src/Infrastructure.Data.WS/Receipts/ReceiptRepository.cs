/*
 * Asks the server, through the DordaViaServicePCL.POS facade, to print or email the receipt of one
 * transaction identified by store, terminal and transaction numbers. Each method builds its
 * request object, sends it on a new facade and returns nothing on success. Failures are rethrown
 * as plain Exception objects that carry only the original message.
 */
using DordaVia.Common.Util;
using DordaVia.Contracts.Data.POS;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Receipts
{
    public class ReceiptRepository
    {

        public ReceiptRepository(string clientSecurityToken)
		{
		} 

        /// <summary>
        /// Prints receipt remotely on server
        /// </summary>
        /// <param name="storeNo">Store number</param>
        /// <param name="terminalNo">Terminal number</param>
        /// <param name="transactionNo">Transaction number</param>
        public void PrintReceipt(string storeNo, string terminalNo, string transactionNo)
        {
            try
            {
                // A fresh facade for each call; the repository holds no state between print and
                // email requests.
                DordaViaServicePCL.POS facade = new DordaViaServicePCL.POS();
    
                PrinterRequest request = new PrinterRequest()
                {
                    StoreNo = storeNo,
                    TerminalNo = terminalNo,
                    TransactionNo = transactionNo
                };
    
                facade.PrintReceipt(request);
            }
    
            catch (DordaViaServicePCL.DordaViaException exc)
            {
                Exception newException;
    
                // Both branches build the same plain Exception from the message, so the StatusCode
                // does not change what the caller receives, and the original exception, type and
                // status are not attached.
                switch (exc.StatusCode)
                {
                    case DordaVia.Contracts.Data.StatusCode.UnknownError:
                        newException = new Exception(exc.Message);
                        break;
    
                    default:
                        newException = new Exception(exc.Message);
                        break;
                }
    
                // Not caught by the catch (Exception) clause below, since an exception thrown in a
                // catch block skips its sibling handlers.
                throw newException;	
            }
    
            catch (Exception exc)
            {
                // Every other failure, such as one from creating the facade or sending the
                // request, is likewise reduced to a new Exception with the same message and no
                // inner exception.
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Emails receipt
        /// </summary>
        /// <param name="storeNo">Store number</param>
        /// <param name="terminalNo">Terminal number</param>
        /// <param name="transactionNo">Transaction number</param>
        /// <param name="email">Email</param>
        public void EmailReceipt(string storeNo, string terminalNo, string transactionNo, string email)
        {
            try
            {
                DordaViaServicePCL.POS facade = new DordaViaServicePCL.POS();
    
                // Same pattern as PrintReceipt, with the recipient address added to the request;
                // the address is passed on as given, with no null or empty check here.
                EmailRequest request = new EmailRequest()
                {
                    StoreNo = storeNo,
                    TerminalNo = terminalNo,
                    TransactionNo = transactionNo,
                    Email = email
                };
    
                facade.EmailReceipt(request);
            }
    
            catch (DordaViaServicePCL.DordaViaException exc)
            {
                Exception newException;
    
                switch (exc.StatusCode)
                {
                    case DordaVia.Contracts.Data.StatusCode.UnknownError:
                        newException = new Exception(exc.Message);
                        break;
    
                    default:
                        newException = new Exception(exc.Message);
                        break;
                }
    
                throw newException;	
            }
    
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }
    }
}
