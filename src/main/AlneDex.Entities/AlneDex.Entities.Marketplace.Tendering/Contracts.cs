/*
 * Defines procurement and sales contracts as entities that each carry a list of final documents,
 * with one static repository per contract type. A sales contract refers to its procurement
 * contract by that contract's unique identifier. SalesContractRepository locates a sales contract
 * by pairing that identifier with the supplier company code.
 */
using Vortal.CommonLibrary.Collections;
using Vortal.CommonLibrary.Entities;
using Vortal.CommonLibrary.Entities.Documents;

namespace AlneDex.Entities.Marketplace.Tendering
{
    public class ProcurementContract : BaseEntity
    {
        public string UniqueIdentifier { get; set; }
        public string SupplierCompanyCode { get; set; }
        /// <summary>
        /// Starts as an empty list, so a contract built in code never has a null document list.
        /// </summary>
        public EntityList<Document> FinalDocuments { get; set; } = new EntityList<Document>();
    }

    public static class ProcurementContractGenerated
    {
        /// <summary>
        /// One shared instance, so every caller reaches procurement contracts through the same
        /// repository object.
        /// </summary>
        public static readonly Repository<ProcurementContract> Repository = new Repository<ProcurementContract>();
    }

    public class SalesContract : BaseEntity
    {
        public string UniqueIdentifier { get; set; }
        public string ProcurementContractUniqueIdentifier { get; set; }
        public string SupplierCompanyCode { get; set; }
        public EntityList<Document> FinalDocuments { get; set; } = new EntityList<Document>();
    }

    public class SalesContractRepository : Repository<SalesContract>
    {
        public SalesContract GetSalesContractForProcurementContract(string procurementContractUniqueIdentifier, string supplierCompanyCode)
        {
            // Returns the first stored contract that matches both the procurement identifier and
            // the supplier code, or null when none matches.
            return GetAll().Find(contract => contract.ProcurementContractUniqueIdentifier == procurementContractUniqueIdentifier && contract.SupplierCompanyCode == supplierCompanyCode);
        }
    }

    public static class SalesContractGenerated
    {
        public static readonly SalesContractRepository Repository = new SalesContractRepository();
    }
}
