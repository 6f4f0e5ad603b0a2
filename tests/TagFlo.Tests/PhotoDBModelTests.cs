/*
 * Checks that the Entity Framework model embedded in the program agrees with its generated entity
 * classes, its assembly relationship attributes and its connection string. The constructor loads
 * the conceptual, store and mapping schemas from the program's manifest resources into one
 * workspace that each test reads. The class tests compare attributes with the model item by item,
 * and the query test builds Entity SQL over the workspace and asks for its store text without
 * executing it.
 */
using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using TagFlo;
using Xunit;
using DataClasses = System.Data.Objects.DataClasses;

namespace TagFlo.Tests
{
    /// <summary>
    /// Reads the model the program embeds with Entity Framework 6's loader, since Mono's copy of
    /// the framework's own lacks its schema files. The store schema is read against SQL Server's
    /// provider, whose types SQL Server Compact's share.
    /// </summary>
    public class PhotoDBModelTests
    {
        /// <summary>
        /// The assembly whose manifest resources, configuration file and relationship attributes
        /// the tests read.
        /// </summary>
        private static readonly Assembly program = typeof(Photo).Assembly;
        /// <summary>
        /// Only the classes listed here are checked one by one against the model.
        /// </summary>
        private static readonly Type[] entityClasses =
            { typeof(Photo), typeof(Path), typeof(PhotoSet), typeof(SmartSet), typeof(SmartSetFilter), typeof(Tag), typeof(TagSet) };

        private readonly EdmItemCollection conceptual;
        private readonly MetadataWorkspace workspace;

        public PhotoDBModelTests()
        {
            // The mapping collection needs both the conceptual and the store collections, so these
            // are built first; the workspace then gets each through a delegate.
            conceptual = new EdmItemCollection(new[] { Read("PhotoDBModel.csdl") });
            StoreItemCollection store = new StoreItemCollection(new[] { Read("PhotoDBModel.ssdl") });
            StorageMappingItemCollection mapping = new StorageMappingItemCollection(conceptual, store, new[] { Read("PhotoDBModel.msl") });
            workspace = new MetadataWorkspace(() => conceptual, () => store, () => mapping);
        }

        private static XmlReader Read(string resource)
        {
            // If no resource has exactly this name the stream is null, and the StreamReader
            // constructor throws.
            string text = new StreamReader(program.GetManifestResourceStream(resource)).ReadToEnd();
            // The replacement matches only this exact attribute text; if it differs, the schema is
            // loaded unchanged with the Compact provider.
            text = text.Replace("Provider=\"System.Data.SqlServerCe.4.0\" ProviderManifestToken=\"4.0\"",
                "Provider=\"System.Data.SqlClient\" ProviderManifestToken=\"2008\"");
            return XmlReader.Create(new StringReader(text));
        }

        [Fact]
        public void ConnectionStringNamesTheEmbeddedModelAndTheCompactDatabase()
        {
            // Reads the configuration file that sits beside the program assembly, not the test
            // runner's own.
            string connection = ConfigurationManager.OpenExeConfiguration(program.Location)
                .ConnectionStrings.ConnectionStrings["PhotoDBEntities"].ConnectionString;
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder(connection);

            foreach (string resource in builder.Metadata.Split('|'))
            {
                Assert.NotNull(program.GetManifestResourceStream(resource.Replace("res://*/", "")));
            }
            Assert.Equal("System.Data.SqlServerCe.4.0", builder.Provider);
            Assert.Equal(@"Data Source=|DataDirectory|\PhotoDB.sdf", builder.ProviderConnectionString);
        }

        [Fact]
        public void EntityClassesMatchTheModel()
        {
            EntityContainer container = conceptual.GetEntityContainer("PhotoDBEntities");
            foreach (Type entityClass in entityClasses)
            {
                var typeAttribute = entityClass.GetCustomAttribute<DataClasses.EdmEntityTypeAttribute>();
                EntityType entity = conceptual.GetItem<EntityType>(typeAttribute.NamespaceName + "." + typeAttribute.Name);
                // Exactly one entity set must hold this type, and the PhotoDBEntities context must
                // expose a property with that set's name.
                Assert.Single(container.BaseEntitySets, s => s.ElementType == entity &&
                    typeof(PhotoDBEntities).GetProperty(s.Name) != null);

                int scalars = 0;
                foreach (PropertyInfo property in entityClass.GetProperties())
                {
                    var scalar = property.GetCustomAttribute<DataClasses.EdmScalarPropertyAttribute>();
                    if (scalar != null)
                    {
                        scalars++;
                        // Indexing by name throws when the model has no such property, which fails
                        // the test.
                        EdmProperty modelProperty = entity.Properties[property.Name];
                        Assert.Equal(scalar.IsNullable, modelProperty.Nullable);
                        Assert.Equal(scalar.EntityKeyProperty, entity.KeyMembers.Contains(property.Name));
                        // Nullable wrappers are removed first, so an int? property matches an
                        // Int32 model type; nullability was compared just above.
                        Assert.Equal(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType,
                            ((PrimitiveType)modelProperty.TypeUsage.EdmType).ClrEquivalentType);
                    }

                    var navigation = property.GetCustomAttribute<DataClasses.EdmRelationshipNavigationPropertyAttribute>();
                    if (navigation != null)
                    {
                        NavigationProperty modelNavigation = entity.NavigationProperties[property.Name];
                        Assert.Equal(navigation.RelationshipName, modelNavigation.RelationshipType.Name);
                        Assert.Equal(navigation.TargetRoleName, modelNavigation.ToEndMember.Name);
                    }
                }
                // Together with the name lookups, equal counts mean a model property with no
                // matching class property also fails.
                Assert.Equal(entity.Properties.Count, scalars);
            }
        }

        [Fact]
        public void RelationshipAttributesMatchTheModelsAssociations()
        {
            var relationships = program.GetCustomAttributes<DataClasses.EdmRelationshipAttribute>().ToList();

            // The counts must match, and every attribute must name an existing association whose
            // two ends agree.
            Assert.Equal(conceptual.GetItems<AssociationType>().Count, relationships.Count);
            foreach (var relationship in relationships)
            {
                AssociationType association = conceptual.GetItem<AssociationType>(relationship.RelationshipNamespaceName + "." + relationship.RelationshipName);
                AssertEnd(association.AssociationEndMembers[relationship.Role1Name], relationship.Role1Multiplicity, relationship.Role1Type);
                AssertEnd(association.AssociationEndMembers[relationship.Role2Name], relationship.Role2Multiplicity, relationship.Role2Type);
            }
        }

        private static void AssertEnd(AssociationEndMember end, System.Data.Metadata.Edm.RelationshipMultiplicity multiplicity, Type type)
        {
            // The attribute's multiplicity and the model's come from two different enum types, so
            // they are compared by name.
            Assert.Equal(multiplicity.ToString(), end.RelationshipMultiplicity.ToString());
            // An association end's type is a reference type, so its element type's name is
            // compared with the class name.
            Assert.Equal(type.Name, ((RefType)end.TypeUsage.EdmType).ElementType.Name);
        }

        /// <summary>
        /// The Where clauses ImportWorker, MetaDataWorker, TagDialog and SelectionPanel run.
        /// </summary>
        [Theory]
        [InlineData("Photos", "it.FullFilename = @value")]
        [InlineData("Paths", "it.FullPath = @value")]
        [InlineData("Tags", "it.TagName = @value")]
        [InlineData("SmartSets", "it.SmartSetName = @value")]
        public void QueriesTheProgramRunsTranslateToStoreQueries(string entitySet, string where)
        {
            // The SqlConnection is never opened; it only supplies the provider that turns Entity
            // SQL into store SQL.
            EntityConnection connection = new EntityConnection(workspace, new SqlConnection());
            EntityCommand command = connection.CreateCommand();
            command.CommandText = "SELECT VALUE it FROM PhotoDBEntities." + entitySet + " AS it WHERE " + where;
            // The parameter is added without the @ that the query text uses.
            command.Parameters.AddWithValue("value", "x");

            // ToTraceString translates the command into store SQL; the test checks that the
            // translation succeeds and keeps the WHERE clause.
            Assert.Contains("WHERE", command.ToTraceString());
        }
    }
}
