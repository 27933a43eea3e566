/*
 * Runs the final-documents data repair on a temporary copy of database.json and checks the result.
 * The sales contract for PC-11 and SUPPLIER-A must end up with file-1 plus a clone of file-2 that
 * has its own id, a single SalesContract owner and one tag. Document 4 must be archived, and sales
 * contract 1 must be left with no final documents. A second run must leave the file unchanged.
 */
using System;
using System.IO;
using System.Linq;
using AlneDex.Entities.Marketplace.Tendering;
using Vortal.CommonLibrary.Entities.Documents;
using Xunit;

namespace AlneDex.Database.Marketplace.DataRepair.CloneSalesContractFinalDocuments
{
    public class CloneSalesContractFinalDocumentsDataRepairTests
    {
        [Fact]
        public void MainClonesMissingFinalDocumentsAndArchivesUnmatchedOnes()
        {
            string databasePath = Path.GetTempFileName();
            File.Copy("database.json", databasePath, true);
            // Set before Main, because repositories read the database path from this variable on
            // every access.
            Environment.SetEnvironmentVariable("VORTAL_DATABASE", databasePath);

            CloneSalesContractFinalDocumentsDataRepair.Main(new string[0]);

            SalesContract contract = SalesContractGenerated.Repository.GetSalesContractForProcurementContract("PC-11", "SUPPLIER-A");
            // Sorted, so the check does not depend on the order in which documents are stored.
            Assert.Equal(new string[] { "file-1", "file-2" }, contract.FinalDocuments.Select(document => document.FileId).Order());
            Document clone = contract.FinalDocuments.Single(document => document.FileId == "file-2");
            Assert.Equal(5, clone.Id);
            // Assert.Single fails if the clone has no owner or more than one, and returns the only
            // owner otherwise.
            Owner owner = Assert.Single(clone.Owners);
            Assert.Equal(("SC-2", "SalesContract"), (owner.Code, owner.OwnerType));
            Assert.Equal("SalesContractDocumentId:2", Assert.Single(clone.Tags).Name);
            Assert.True(DocumentGenerated.Repository.GetById(4).Archived);
            Assert.Empty(SalesContractGenerated.Repository.GetById(1).FinalDocuments);

            string repairedDatabase = File.ReadAllText(databasePath);
            // A repeat run that writes an identical file shows the repair found nothing left to
            // change.
            CloneSalesContractFinalDocumentsDataRepair.Main(new string[0]);
            Assert.Equal(repairedDatabase, File.ReadAllText(databasePath));
        }
    }
}
