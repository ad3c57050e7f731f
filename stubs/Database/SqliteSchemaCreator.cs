// Stand-in for the SQL Server schema of the database the files are written for (the migrations
// are SQL Server's and EF6's SQLite provider can't create a database): creates the tables of a
// DbContext's own model on SQLite from the store model that EdmxWriter writes.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Stubs.DatabaseStandIn
{
    /// <summary>
    /// Plain CREATE TABLE statements: each entity table's columns (store type, NOT NULL), its
    /// key, and the foreign keys of the model's associations. A single identity key becomes
    /// INTEGER PRIMARY KEY (SQLite's rowid), so EF's INSERT reads the new id back.
    /// </summary>
    public static class SqliteSchemaCreator
    {
        /// <summary>
        /// Only tables absent from sqlite_master are created; an existing table is left unchanged
        /// even when its columns differ from the model, and no indexes are made, whereas EF6's own
        /// database creation on SQL Server also indexes foreign key columns.
        /// </summary>
        public static int CreateMissingTables(DbContext context)
        {
            int created = 0;
            foreach (KeyValuePair<string, string> table in CreateTableStatements(context))
            {
                long exists = context.Database.SqlQuery<long>(
                    "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", table.Key).Single();
                if (exists == 0)
                {
                    context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, table.Value);
                    created++;
                }
            }
            return created;
        }

        /// <summary>Table name to its CREATE TABLE statement, for every entity set of the model.</summary>
        public static IDictionary<string, string> CreateTableStatements(DbContext context)
        {
            XElement schema = StoreSchema(context);
            XNamespace ns = schema.Name.Namespace;
            XElement container = schema.Element(ns + "EntityContainer");

            Dictionary<string, XElement> types = schema.Elements(ns + "EntityType")
                .ToDictionary(e => (string)e.Attribute("Name"));
            // entity set name -> (table name, entity type)
            Dictionary<string, string> tableOfSet = new Dictionary<string, string>();
            Dictionary<string, XElement> typeOfSet = new Dictionary<string, XElement>();
            foreach (XElement set in container.Elements(ns + "EntitySet"))
            {
                string name = (string)set.Attribute("Name");
                tableOfSet[name] = (string)set.Attribute("Table") ?? name;
                typeOfSet[name] = types[LocalName((string)set.Attribute("EntityType"))];
            }

            Dictionary<string, List<string>> foreignKeys = ForeignKeys(schema, container, tableOfSet);
            Dictionary<string, string> statements = new Dictionary<string, string>();
            foreach (KeyValuePair<string, XElement> set in typeOfSet)
            {
                string table = tableOfSet[set.Key];
                List<string> fks;
                foreignKeys.TryGetValue(set.Key, out fks);
                statements[table] = CreateTable(table, set.Value, fks ?? new List<string>());
            }
            return statements;
        }

        private static XElement StoreSchema(DbContext context)
        {
            XDocument edmx;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                    EdmxWriter.WriteEdmx(context, writer);
                stream.Position = 0;
                edmx = XDocument.Load(stream);
            }
            XElement storageModels = edmx.Descendants().First(e => e.Name.LocalName == "StorageModels");
            return storageModels.Elements().First(e => e.Name.LocalName == "Schema");
        }

        private static string CreateTable(string table, XElement type, List<string> foreignKeys)
        {
            XNamespace ns = type.Name.Namespace;
            List<string> keys = type.Element(ns + "Key").Elements(ns + "PropertyRef")
                .Select(k => (string)k.Attribute("Name")).ToList();
            List<string> lines = new List<string>();
            bool rowidKey = false;
            foreach (XElement property in type.Elements(ns + "Property"))
            {
                string name = (string)property.Attribute("Name");
                bool identity = (string)property.Attribute("StoreGeneratedPattern") == "Identity";
                if (identity && keys.Count == 1 && keys[0] == name)
                {
                    lines.Add(Quote(name) + " INTEGER PRIMARY KEY");
                    rowidKey = true;
                    continue;
                }
                string line = Quote(name) + " " + (string)property.Attribute("Type");
                if ((string)property.Attribute("Nullable") == "false")
                    line += " NOT NULL";
                lines.Add(line);
            }
            if (!rowidKey)
                lines.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(Quote)) + ")");
            lines.AddRange(foreignKeys);

            StringBuilder sql = new StringBuilder();
            sql.Append("CREATE TABLE ").Append(Quote(table)).Append(" (\n    ");
            sql.Append(string.Join(",\n    ", lines));
            sql.Append("\n)");
            return sql.ToString();
        }

        /// <summary>Dependent entity set name -> its FOREIGN KEY clauses.</summary>
        private static Dictionary<string, List<string>> ForeignKeys(XElement schema, XElement container, Dictionary<string, string> tableOfSet)
        {
            XNamespace ns = schema.Name.Namespace;
            Dictionary<string, XElement> associations = schema.Elements(ns + "Association")
                .ToDictionary(a => (string)a.Attribute("Name"));
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
            foreach (XElement associationSet in container.Elements(ns + "AssociationSet"))
            {
                XElement association = associations[LocalName((string)associationSet.Attribute("Association"))];
                XElement constraint = association.Element(ns + "ReferentialConstraint");
                if (constraint == null)
                    continue;
                XElement principal = constraint.Element(ns + "Principal");
                XElement dependent = constraint.Element(ns + "Dependent");
                Func<XElement, string> setOfRole = role => (string)associationSet.Elements(ns + "End")
                    .First(e => (string)e.Attribute("Role") == (string)role.Attribute("Role")).Attribute("EntitySet");
                string principalSet = setOfRole(principal);
                string dependentSet = setOfRole(dependent);

                XElement principalEnd = association.Elements(ns + "End")
                    .First(e => (string)e.Attribute("Role") == (string)principal.Attribute("Role"));
                XElement onDelete = principalEnd.Element(ns + "OnDelete");
                bool cascade = onDelete != null && (string)onDelete.Attribute("Action") == "Cascade";

                string clause = "FOREIGN KEY (" + Columns(dependent) + ") REFERENCES "
                    + Quote(tableOfSet[principalSet]) + " (" + Columns(principal) + ")"
                    + (cascade ? " ON DELETE CASCADE" : "");
                List<string> list;
                if (!result.TryGetValue(dependentSet, out list))
                    result[dependentSet] = list = new List<string>();
                list.Add(clause);
            }
            return result;
        }

        private static string Columns(XElement role)
        {
            return string.Join(", ", role.Elements(role.Name.Namespace + "PropertyRef")
                .Select(p => Quote((string)p.Attribute("Name"))));
        }

        private static string LocalName(string qualified)
        {
            return qualified.Substring(qualified.LastIndexOf('.') + 1);
        }

        private static string Quote(string identifier)
        {
            return "[" + identifier.Replace("]", "]]") + "]";
        }
    }
}
