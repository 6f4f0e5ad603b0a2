// Stand-in for Microsoft's SQL Server Compact client (System.Data.SqlServerCe), with only the
// types and members that MetaDataEditor and SqlTreeViewItem call. There is no engine behind it:
// opening a connection or filling or updating a table throws SqlCeException. The photo database
// itself goes through Entity Framework and the real SQL Server Compact 4.0 provider, which this
// assembly, named Stubs, never shadows.
using System;
using System.Collections.Generic;
using System.Data;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message) : base(message)
        {
        }

        internal static SqlCeException NoEngine()
        {
            return new SqlCeException("SQL Server Compact is not available: this build has no database engine.");
        }
    }

    public class SqlCeConnection
    {
        public ConnectionState State
        {
            get { return ConnectionState.Closed; }
        }

        public void Open()
        {
            throw SqlCeException.NoEngine();
        }
    }

    public class SqlCeParameter
    {
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        private readonly Dictionary<string, SqlCeParameter> parameters = new Dictionary<string, SqlCeParameter>();

        public SqlCeParameter Add(string name, SqlDbType type, int size, string sourceColumn)
        {
            SqlCeParameter parameter = new SqlCeParameter();
            parameters[name] = parameter;
            return parameter;
        }

        public SqlCeParameter this[string name]
        {
            get { return parameters[name]; }
        }
    }

    public class SqlCeCommand
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeParameterCollection Parameters { get; private set; }
    }

    public class SqlCeDataAdapter
    {
        public SqlCeDataAdapter()
        {
        }

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText, connection);
        }

        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            throw SqlCeException.NoEngine();
        }

        public int Fill(DataTable dataTable)
        {
            throw SqlCeException.NoEngine();
        }

        public int Update(DataTable dataTable)
        {
            throw SqlCeException.NoEngine();
        }
    }

    public class SqlCeCommandBuilder
    {
        public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
        {
        }

        public string QuotePrefix { get; set; }
        public string QuoteSuffix { get; set; }
    }
}
