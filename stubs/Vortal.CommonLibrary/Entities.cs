// Stands in for the maker's Vortal.CommonLibrary: entities and their repository, kept in the JSON file named by VORTAL_DATABASE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Transactions;

namespace Vortal.CommonLibrary.Entities
{
    public class BaseEntity
    {
        public static readonly TransactionOptions DefaultTransactionOptions = new TransactionOptions();

        public long Id { get; set; }

        public void Persist()
        {
            new Repository<BaseEntity>().Save(new BaseEntity[] { this });
        }
    }

    public class EntityCloneConfiguration
    {
        public bool MarkAsNew { get; set; }
        public bool CleanParents { get; set; }
    }

    public class Repository<T> where T : BaseEntity
    {
        public T GetById(long id)
        {
            return GetAll().Find(entity => entity.Id == id);
        }

        public void Save(IEnumerable<T> entities)
        {
            JsonNode database = ReadDatabase();
            foreach (T entity in entities)
            {
                JsonArray rows = database[entity.GetType().Name].AsArray();
                if (entity.Id == 0)
                {
                    entity.Id = rows.Select(row => (long)row["Id"]).DefaultIfEmpty().Max() + 1;
                }
                rows.Remove(rows.FirstOrDefault(row => (long)row["Id"] == entity.Id));
                rows.Add(JsonSerializer.SerializeToNode(entity, entity.GetType()));
            }
            File.WriteAllText(DatabasePath, database.ToJsonString(new JsonSerializerOptions() { WriteIndented = true }));
        }

        protected List<T> GetAll()
        {
            return ReadDatabase()[typeof(T).Name].Deserialize<List<T>>();
        }

        private static string DatabasePath
        {
            get { return Environment.GetEnvironmentVariable("VORTAL_DATABASE"); }
        }

        private static JsonNode ReadDatabase()
        {
            return JsonNode.Parse(File.ReadAllText(DatabasePath));
        }
    }
}
