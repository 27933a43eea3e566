// Stands in for the maker's Vortal.CommonLibrary: documents, their owners and tags, and their repository.
using System.Collections.Generic;
using System.Text.Json;
using Vortal.CommonLibrary.Collections;
using Vortal.CommonLibrary.Entities.Common;

namespace Vortal.CommonLibrary.Entities.Documents
{
    public class Document : BaseEntity
    {
        public string FileId { get; set; }
        public EntityList<Owner> Owners { get; set; }
        public EntityList<Tag> Tags { get; set; } = new EntityList<Tag>();
        public bool Archived { get; set; }

        public Document Clone(EntityCloneConfiguration configuration)
        {
            Document clone = JsonSerializer.Deserialize<Document>(JsonSerializer.Serialize(this));
            if (configuration.MarkAsNew)
            {
                clone.Id = 0;
            }
            if (configuration.CleanParents)
            {
                clone.Owners = null;
            }
            return clone;
        }
    }

    public class Owner
    {
        public string Code { get; set; }
        public string OwnerType { get; set; }
    }

    public class Tag
    {
        public string Name { get; set; }
    }

    public class DocumentRepository : Repository<Document>
    {
        public void DocumentSetArchivedState(EntityIdListDataRecord documentIds)
        {
            List<Document> documents = GetAll().FindAll(document => documentIds.Contains(document.Id));
            foreach (Document document in documents)
            {
                document.Archived = true;
            }
            Save(documents);
        }
    }

    public static class DocumentGenerated
    {
        public static readonly DocumentRepository Repository = new DocumentRepository();
    }
}
