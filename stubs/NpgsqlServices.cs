// Stand-in for EntityFramework6.Npgsql, which no registry serves: an Entity Framework 6 provider for PostgreSQL
// over Npgsql. It creates the tables of a model and turns exactly the command trees that BlankContext and
// EF's migration history send into SQL (queries, inserts, updates, deletes); anything else throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Npgsql;

namespace NpgsqlEF6
{
   public class NpgsqlServices : DbProviderServices
   {
      public static readonly NpgsqlServices Instance = new NpgsqlServices();

      protected override string GetDbProviderManifestToken(DbConnection connection)
      {
         return "PostgreSQL";
      }

      protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
      {
         return new NpgsqlManifest();
      }

      protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
      {
         return CreateCommandDefinition(new SqlGenerator().Generate(commandTree));
      }

      protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
      {
         var container = storeItemCollection.GetItems<EntityContainer>().Single();
         var script = new StringBuilder();
         foreach (var set in container.EntitySets)
         {
            var columns = set.ElementType.Properties.Select(p => Quote(p.Name) + " "
               + (p.StoreGeneratedPattern == StoreGeneratedPattern.Identity ? "serial" : p.TypeName) + (p.Nullable ? "" : " NOT NULL"));
            script.AppendLine("CREATE TABLE " + Table(set) + " (" + string.Join(", ", columns)
               + ", PRIMARY KEY (" + Names(set.ElementType.KeyMembers) + "));");
         }
         foreach (var set in container.AssociationSets)
         {
            var constraint = set.ElementType.ReferentialConstraints.Single();
            script.AppendLine("ALTER TABLE " + Table(set.AssociationSetEnds[constraint.ToRole.Name].EntitySet)
               + " ADD FOREIGN KEY (" + Names(constraint.ToProperties) + ") REFERENCES "
               + Table(set.AssociationSetEnds[constraint.FromRole.Name].EntitySet) + " (" + Names(constraint.FromProperties) + ");");
         }
         return script.ToString();
      }

      protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
      {
         // This stub only runs the table script over the given connection and ignores the timeout.
         // The real provider first creates the database named in the connection and then its
         // tables.
         Execute(connection, DbCreateDatabaseScript(null, storeItemCollection), null);
      }

      protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
      {
         // This stub counts the model's tables in the current schema. The real provider instead
         // asks the server whether the database named by the connection exists, so an existing but
         // empty database reads as missing here.
         var tables = storeItemCollection.GetItems<EntityContainer>().Single().EntitySets.Select(s => s.Table ?? s.Name).ToArray();
         return Convert.ToInt32(Execute(connection, "SELECT COUNT(*) FROM information_schema.tables"
            + " WHERE table_schema = current_schema() AND table_name = ANY(@tables)", tables)) == tables.Length;
      }

      private static object Execute(DbConnection connection, string sql, string[] tables)
      {
         bool wasOpen = connection.State == ConnectionState.Open;
         if (!wasOpen) connection.Open();
         try
         {
            using (var command = (NpgsqlCommand)connection.CreateCommand())
            {
               command.CommandText = sql;
               if (tables != null) command.Parameters.AddWithValue("tables", tables);
               return command.ExecuteScalar();
            }
         }
         finally
         {
            if (!wasOpen) connection.Close();
         }
      }

      internal static string Quote(string name)
      {
         return "\"" + name.Replace("\"", "\"\"") + "\"";
      }

      internal static string Table(EntitySetBase set)
      {
         return Quote(set.Table ?? set.Name);
      }

      private static string Names(IEnumerable<EdmMember> members)
      {
         return string.Join(", ", members.Select(m => Quote(m.Name)));
      }
   }

   internal class NpgsqlManifest : DbXmlEnabledProviderManifest
   {
      /// <summary>
      /// The manifest offers only these six store types. GetStoreType throws for any other kind,
      /// such as decimal or Guid, which the real provider maps to numeric and uuid.
      /// </summary>
      private const string Xml = @"<ProviderManifest Namespace=""PostgreSQL"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""int4"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""int8"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""bool"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""text"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""1073741823"" DefaultValue=""1073741823"" Constant=""false"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""timestamp"" PrimitiveTypeKind=""DateTime"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""6"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""bytea"" PrimitiveTypeKind=""Binary"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""1073741823"" DefaultValue=""1073741823"" Constant=""false"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
  </Types>
  <Functions />
</ProviderManifest>";

      public NpgsqlManifest() : base(XmlReader.Create(new StringReader(Xml)))
      {
      }

      public override TypeUsage GetEdmType(TypeUsage storeType)
      {
         return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToEdmPrimitiveType[storeType.EdmType.Name]);
      }

      public override TypeUsage GetStoreType(TypeUsage edmType)
      {
         var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
         return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().Single(t => t.PrimitiveTypeKind == kind));
      }

      protected override XmlReader GetDbInformation(string informationType)
      {
         // This stub has no store schema or mapping information, which the real manifest serves
         // for these requests.
         throw new NotSupportedException(informationType);
      }
   }

   internal class SqlGenerator
   {
      private static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
      {
         { DbExpressionKind.And, "AND" }, { DbExpressionKind.Equals, "=" }
      };

      private readonly NpgsqlCommand _command = new NpgsqlCommand();

      public NpgsqlCommand Generate(DbCommandTree tree)
      {
         if (tree is DbQueryCommandTree query)
         {
            foreach (var parameter in query.Parameters)
            {
               _command.Parameters.Add(new NpgsqlParameter { ParameterName = parameter.Key });
            }
            _command.CommandText = Select(query.Query);
         }
         else if (tree is DbInsertCommandTree insert)
         {
            var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            _command.CommandText = "INSERT INTO " + Target(insert.Target) + " (" + string.Join(", ", clauses.Select(Column))
               + ") VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")" + Returning(insert.Returning);
         }
         else if (tree is DbUpdateCommandTree update)
         {
            _command.CommandText = "UPDATE " + Target(update.Target) + " SET "
               + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Column(c) + " = " + Sql(c.Value)))
               + " WHERE " + Sql(update.Predicate);
         }
         else if (tree is DbDeleteCommandTree delete)
         {
            _command.CommandText = "DELETE FROM " + Target(delete.Target) + " WHERE " + Sql(delete.Predicate);
         }
         else
         {
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
         }
         return _command;
      }

      private string Select(DbExpression e)
      {
         switch (e.ExpressionKind)
         {
            case DbExpressionKind.Scan:
               return "SELECT * FROM " + NpgsqlServices.Table(((DbScanExpression)e).Target);
            case DbExpressionKind.Filter:
               var filter = (DbFilterExpression)e;
               return "SELECT * FROM " + From(filter.Input.Expression, filter.Input.VariableName) + " WHERE " + Sql(filter.Predicate);
            case DbExpressionKind.Project:
               var project = (DbProjectExpression)e;
               return "SELECT " + Columns((DbNewInstanceExpression)project.Projection) + " FROM " + From(project.Input.Expression, project.Input.VariableName);
            case DbExpressionKind.Sort:
               var sort = (DbSortExpression)e;
               return "SELECT * FROM " + From(sort.Input.Expression, sort.Input.VariableName) + " ORDER BY "
                  + string.Join(", ", sort.SortOrder.Select(k => Sql(k.Expression) + (k.Ascending ? "" : " DESC")));
            case DbExpressionKind.Limit:
               var limit = (DbLimitExpression)e;
               return Select(limit.Argument) + " LIMIT " + Sql(limit.Limit);
            case DbExpressionKind.GroupBy:
               var group = (DbGroupByExpression)e;
               if (group.Keys.Count > 0) break;
               var row = (RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType;
               return "SELECT " + string.Join(", ", group.Aggregates.Select((a, i) => Aggregate(a) + " AS " + NpgsqlServices.Quote(row.Properties[i].Name)))
                  + " FROM " + From(group.Input.Expression, group.Input.VariableName);
         }
         throw new NotSupportedException(e.ExpressionKind.ToString());
      }

      private string From(DbExpression input, string alias)
      {
         return (input is DbScanExpression scan ? NpgsqlServices.Table(scan.Target) : "(" + Select(input) + ")") + " AS " + NpgsqlServices.Quote(alias);
      }

      private string Aggregate(DbAggregate aggregate)
      {
         if (aggregate is DbFunctionAggregate function && function.Function.Name == "Count")
         {
            return "CAST(COUNT(" + Sql(aggregate.Arguments[0]) + ") AS int4)";
         }
         throw new NotSupportedException(aggregate.ToString());
      }

      private string Columns(DbNewInstanceExpression instance)
      {
         var row = (RowType)instance.ResultType.EdmType;
         return string.Join(", ", instance.Arguments.Select((a, i) => Sql(a) + " AS " + NpgsqlServices.Quote(row.Properties[i].Name)));
      }

      private static string Target(DbExpressionBinding target)
      {
         return NpgsqlServices.Table(((DbScanExpression)target.Expression).Target) + " AS " + NpgsqlServices.Quote(target.VariableName);
      }

      private static string Column(DbSetClause clause)
      {
         return NpgsqlServices.Quote(((DbPropertyExpression)clause.Property).Property.Name);
      }

      private string Returning(DbExpression returning)
      {
         return returning == null ? "" : " RETURNING " + Columns((DbNewInstanceExpression)returning);
      }

      private string Sql(DbExpression e)
      {
         string op;
         if (e is DbBinaryExpression binary && Operators.TryGetValue(e.ExpressionKind, out op))
         {
            return "(" + Sql(binary.Left) + " " + op + " " + Sql(binary.Right) + ")";
         }
         switch (e.ExpressionKind)
         {
            case DbExpressionKind.Property:
               var property = (DbPropertyExpression)e;
               return Sql(property.Instance) + "." + NpgsqlServices.Quote(property.Property.Name);
            case DbExpressionKind.VariableReference:
               return NpgsqlServices.Quote(((DbVariableReferenceExpression)e).VariableName);
            case DbExpressionKind.ParameterReference:
               return "@" + ((DbParameterReferenceExpression)e).ParameterName;
            case DbExpressionKind.Constant:
               var name = "p" + _command.Parameters.Count;
               _command.Parameters.AddWithValue(name, ((DbConstantExpression)e).Value);
               return "@" + name;
            case DbExpressionKind.Null:
               return "NULL";
            case DbExpressionKind.Not:
               return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
            case DbExpressionKind.IsNull:
               return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
         }
         throw new NotSupportedException(e.ExpressionKind.ToString());
      }
   }
}
