namespace GALVATIX.DL
{
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SQLite;

    /// <summary>
    /// Entity Framework finds this configuration beside ReformasEntities. The netstandard build of
    /// SQLiteConnection does not name its provider factory, so SQLite connections are answered
    /// with SQLiteFactory and every other connection as the framework would.
    /// </summary>
    public class ReformasConfiguration : DbConfiguration
    {
        public ReformasConfiguration()
        {
            SetProviderFactoryResolver(new ResolutorFactoria());
        }

        private class ResolutorFactoria : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                    return SQLiteFactory.Instance;

                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
