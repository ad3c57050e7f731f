// Stand-in for SQL Server's built-in CHARINDEX function, which SQLite lacks: EF6's SQLite provider
// turns string.Contains / IndexOf in LINQ into CHARINDEX(needle, haystack), so the stand-in gives
// every connection a scalar function of that name (registered by SqliteStandIn.Install).
using System;
using System.Data.SQLite;

namespace Stubs.DatabaseStandIn
{
    /// <summary>
    /// CHARINDEX(needle, haystack [, start]): the 1-based position of needle in haystack, searching
    /// from position start (1 when left out or below 1), 0 when not found or needle is empty (as
    /// SQL Server answers); NULL when an argument is NULL. The comparison is ordinal, so a case-insensitive search lower-cases both sides
    /// itself (as LINQ's ToLower() does in the query).
    /// </summary>
    [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class SqliteCharIndexFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args.Length > 3)
                throw new ArgumentException("CHARINDEX takes 2 or 3 arguments.");
            foreach (object arg in args)
                if (arg == null || arg is DBNull)
                    return DBNull.Value;
            string needle = Convert.ToString(args[0]);
            string haystack = Convert.ToString(args[1]);
            long start = args.Length == 3 ? Convert.ToInt64(args[2]) : 1;
            if (start < 1)
                start = 1;
            if (needle.Length == 0 || start > haystack.Length)
                return 0L;
            return (long)(haystack.IndexOf(needle, (int)start - 1, StringComparison.Ordinal) + 1);
        }
    }
}
