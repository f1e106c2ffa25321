using CymeVik.Common.Core;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class ConnectionStringAndUrlTests
    {
        [Fact]
        public void APasswordWithASemicolonStaysOneValueInTheConnectionString()
        {
            var manager = new SqlServerConnectionStringManager("Data Source=db;Initial Catalog=app;User ID=app");
            manager.Password = "pa;ss";

            var read = new SqlServerConnectionStringManager(manager.ConnectionString);

            Assert.Equal("pa;ss", read.Password);
            Assert.Equal(new[] { "db", "app", "app" }, new[] { read.DataSource, read.InitialCatalog, read.UserId });
            Assert.Equal("pa;ss", new SqlServerConnectionStringManager(
                new System.Data.SqlClient.SqlConnectionStringBuilder { DataSource = "db", Password = "pa;ss" }.ConnectionString).Password);
        }
    }
}
