// Stand-in for SQL-DMO (COM, namespace SQLDMO), which no registry serves. It lists the SQL Server
// instances installed on this machine, as the registry names them, as registered servers of one server
// group; where there are none (any machine without SQL Server, or without a Windows registry) it lists
// no group. Written for this project from the calls its code makes; it is not the vendor's code.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SQLDMO
{
    public class ApplicationClass
    {
        private const string InstanceNamesKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";

        public ApplicationClass()
        {
            var servers = new List<RegisteredServer>();
            foreach (var instance in LocalInstanceNames())
            {
                var name = instance.Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase)
                    ? Environment.MachineName
                    : Environment.MachineName + "\\" + instance;
                servers.Add(new RegisteredServer(name));
            }

            var groups = new List<ServerGroup>();
            if (servers.Count > 0)
                groups.Add(new ServerGroup(new RegisteredServers(servers)));
            ServerGroups = new ServerGroups(groups);
        }

        public ServerGroups ServerGroups { get; private set; }

        private static IEnumerable<string> LocalInstanceNames()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(InstanceNamesKey))
                    return key == null ? new string[0] : key.GetValueNames();
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
    }

    /// <summary>Server groups, numbered from 1.</summary>
    public class ServerGroups
    {
        private readonly IList<ServerGroup> _groups;

        internal ServerGroups(IList<ServerGroup> groups)
        {
            _groups = groups;
        }

        public int Count
        {
            get { return _groups.Count; }
        }

        public ServerGroup Item(int index)
        {
            return _groups[index - 1];
        }
    }

    public class ServerGroup
    {
        internal ServerGroup(RegisteredServers registeredServers)
        {
            RegisteredServers = registeredServers;
        }

        public RegisteredServers RegisteredServers { get; private set; }
    }

    /// <summary>Registered servers of a group, numbered from 1.</summary>
    public class RegisteredServers
    {
        private readonly IList<RegisteredServer> _servers;

        internal RegisteredServers(IList<RegisteredServer> servers)
        {
            _servers = servers;
        }

        public int Count
        {
            get { return _servers.Count; }
        }

        public RegisteredServer Item(int index)
        {
            return _servers[index - 1];
        }
    }

    public class RegisteredServer
    {
        internal RegisteredServer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
