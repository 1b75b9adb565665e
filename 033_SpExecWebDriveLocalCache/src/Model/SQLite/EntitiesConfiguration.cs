namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Infrastructure;
    using System.Data.SQLite;
    using System.Data.SQLite.EF6;

    /// <summary>
    /// Registers the SQLite provider that the entity connection string of the local cache names ("System.Data.SQLite.EF6"),
    /// in code, so that no application configuration file has to list it. EF finds it beside <see cref="Entities"/>.
    /// </summary>
    public class EntitiesConfiguration : DbConfiguration
    {
        public EntitiesConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderFactoryResolver(new FactoryResolver());
        }

        /// <summary>Tells EF the factory of an open connection, which the registry of provider factories does not know here.</summary>
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                    return SQLiteFactory.Instance;
                return connection is EntityConnection ? EntityProviderFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
