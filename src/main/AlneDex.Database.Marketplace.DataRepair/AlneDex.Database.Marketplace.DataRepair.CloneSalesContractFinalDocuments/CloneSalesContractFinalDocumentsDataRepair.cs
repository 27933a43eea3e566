/*
 * Makes the final documents of the sales contract linked to procurement contract 11 match that
 * procurement contract's final documents. It finds the sales contract by the procurement
 * contract's unique identifier and supplier company code, then compares both sets of final
 * documents by FileId. Procurement documents missing from the sales contract are cloned as new
 * documents owned by the sales contract. Sales contract documents with no procurement match are
 * removed from the contract and archived. Saving, archiving and persisting run inside one
 * TransactionScope that is completed only after the contract is persisted.
 */
using System;
using System.Collections.Generic;
using Vortal.CommonLibrary.Collections;
using Vortal.CommonLibrary.Common;
using Vortal.CommonLibrary.BusinessTransactions;
using System.Transactions;
using Vortal.CommonLibrary.Entities;
using Vortal.CommonLibrary.Entities.Documents;
using Vortal.CommonLibrary.Entities.Common;
using AlneDex.Entities.Marketplace.Tendering;

namespace AlneDex.Database.Marketplace.DataRepair.CloneSalesContractFinalDocuments
{
    public class CloneSalesContractFinalDocumentsDataRepair
    {
        /// <summary>
        /// Ignores its arguments and runs the repair once.
        /// </summary>
        public static void Main(string[] args)
        {
            ExecuteInternal();
        }

        public static void ExecuteInternal()
        {
            long procurementContractId = 11;
            ProcurementContract procurementContract = ProcurementContractGenerated.Repository.GetById(procurementContractId);
            EntityList<Document> procurementContractFinalDocuments = new EntityList<Document>();
            // The final documents are copied into an EntityList because the comparison method
            // takes that type.
            procurementContractFinalDocuments.AddRange(procurementContract.FinalDocuments);

            SalesContract contract = SalesContractGenerated.Repository.GetSalesContractForProcurementContract(procurementContract.UniqueIdentifier, procurementContract.SupplierCompanyCode);

            EntityList<Document> documentsToAdd = new EntityList<Document>();
            EntityList<Document> documentsToDelete = new EntityList<Document>();
            // Both lists are filled in place by the call, so its return value is not needed here.
            updateContractFinalDocuments(contract, documentsToAdd, documentsToDelete, procurementContractFinalDocuments);

            EntityIdListDataRecord filesToArchiveList = new EntityIdListDataRecord();
            // Removal changes only the in-memory FinalDocuments collection until Persist runs
            // inside the transaction. The loop enumerates documentsToDelete rather than
            // contract.FinalDocuments, so removing items does not alter the collection being
            // enumerated. Each removed document's Id is also queued for archiving.
            if (documentsToDelete.Count > 0)
            {
                foreach (Document doc in documentsToDelete)
                {
                    filesToArchiveList.Add(doc.Id);
                    contract.FinalDocuments.Remove(doc);
                }
            }

            string transactionName = "AlneDex.Database.Marketplace.DataRepair.CloneSalesContractFinalDocuments";
            ApplicationInfo applicationInfo = new ApplicationInfo() { ClientApplicationName = ApplicationNamesEnum.CMSCore, ClientApplicationDateTime = DateTime.UtcNow };
            SessionInfo sessionInfo = new SessionInfo() { CultureCode = "en", TimeZoneCode = "gmt", LanguageCode = "en", ResponsibleUser = "SYSTEM", LoggedCompanyCode = "VORTAL" };

            using (BusinessTransaction businessTransaction = new BusinessTransaction(transactionName, applicationInfo, sessionInfo, new ProcessInfo(), false))
            {
                businessTransaction.ShouldCreateLog = false;
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, BaseEntity.DefaultTransactionOptions))
                {
                    // The clones are saved through the repository first and only then attached to
                    // the contract, which Persist writes afterwards.
                    if (documentsToAdd.Count > 0)
                    {
                        DocumentGenerated.Repository.Save(documentsToAdd);
                        contract.FinalDocuments.AddRange(documentsToAdd);
                    }
                    if (filesToArchiveList.Count > 0)
                    {
                        DocumentGenerated.Repository.DocumentSetArchivedState(filesToArchiveList);
                    }

                    contract.Persist();
                    // Complete is the last step, so if saving, archiving or persisting throws, the
                    // scope is disposed without completing and the transaction is rolled back.
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Indexes both document sets by FileId and takes the set differences in each direction.
        /// Dictionary.Add throws if either set holds two documents with the same FileId. For
        /// example, procurement {A, B} and sales {B, C} queue a clone of A for adding and C for
        /// deleting, and leave B untouched. The returned list is the same object passed in as
        /// documentsToAddToSalesContract.
        /// </summary>
        private static EntityList<Document> updateContractFinalDocuments(SalesContract contract, EntityList<Document> documentsToAddToSalesContract, EntityList<Document> documentsToDeleteOnSalesContract, EntityList<Document> procurementContractFinalDocuments)
        {
            Dictionary<string, Document> contractDocumentsDictionary = new Dictionary<string, Document>();
            Dictionary<string, Document> salesContractDocumentsDictionary = new Dictionary<string, Document>();
            foreach (Document document in procurementContractFinalDocuments)
            {
                contractDocumentsDictionary.Add(document.FileId, document);
            }
            foreach (Document salesContractDocument in contract.FinalDocuments)
            {
                salesContractDocumentsDictionary.Add(salesContractDocument.FileId, salesContractDocument);
            }
            foreach (string fileId in contractDocumentsDictionary.Keys)
            {
                if (!salesContractDocumentsDictionary.ContainsKey(fileId))
                {
                    Document newDocument = createNewDocumentToAddToSalesContract(contractDocumentsDictionary[fileId], contract.UniqueIdentifier);
                    documentsToAddToSalesContract.Add(newDocument);
                }
            }
            foreach (string fileId in salesContractDocumentsDictionary.Keys)
            {
                if (!contractDocumentsDictionary.ContainsKey(fileId))
                {
                    Document unmatchedDocument = salesContractDocumentsDictionary[fileId];
                    documentsToDeleteOnSalesContract.Add(unmatchedDocument);
                }
            }
            return documentsToAddToSalesContract;
        }

        /// <summary>
        /// Creates new final document to store at SalesContract.
        /// </summary>
        /// <param name="procurementContractFinalDocument"> Source final document from procurement contract.</param>
        /// <param name="salesContractIdentifier">SalesContractUniqueIdentifier</param>
        /// <returns>Clone of ProcurementContractFinalDocument containing also information of its source final document from procurement contract.</returns>
        private static Document createNewDocumentToAddToSalesContract(Document procurementContractFinalDocument, string salesContractIdentifier)
        {
            Document salesContractFinalDocument = procurementContractFinalDocument.Clone(new EntityCloneConfiguration() { MarkAsNew = true, CleanParents = true });
            // The clone may have no Owners list, so one is created before the sales contract owner
            // is added.
            if (salesContractFinalDocument.Owners == null)
            {
                salesContractFinalDocument.Owners = new EntityList<Owner>();
            }
            salesContractFinalDocument.Owners.Add(new Owner()
            {
                Code = salesContractIdentifier,
                OwnerType = "SalesContract"
            });
            // The tag records the Id of the procurement document the clone came from. For example,
            // a source Id of 42 gives "SalesContractDocumentId:42".
            salesContractFinalDocument.Tags.Add(new Tag()
            {
                Name = "SalesContractDocumentId:" + procurementContractFinalDocument.Id.ToString(),
            });
            return salesContractFinalDocument;
        }
    }
}
