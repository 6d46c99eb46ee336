/*
 * Reads validation rules from an OLE DB database through Dapper, using a connection string fetched
 * once when the service is constructed, and adds a helper that turns a null sequence into an empty
 * one.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Dapper;
using DAL.Models;

namespace DAL.Services
{
    public static class Extensions
    {
        // expose an extension method to IEnumerable<T> which returns empty enumerable when
        // the source is null.

        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {

            // Returning Enumerable.Empty lets callers run foreach or LINQ over a possibly null
            // sequence without a null check.
            return source ?? Enumerable.Empty<T>();

        }


    }
    public class ValidationRuleService

    {

        private string _ConnectionString;



        public ValidationRuleService()
        {
            _ConnectionString = ConnectionStringService.GetConnectionString();
        }

        public IEnumerable<ValidationRuleModel> GetAllRules()
        {

            using (IDbConnection db = new OleDbConnection(_ConnectionString))
            {
                db.Open();
                var query = @"select * from ValidationRule";


                // Dapper's Query buffers results by default, so the rows are read before the using
                // block closes the connection.
                return db.Query<ValidationRuleModel>(query);
            }
        }
    }

}
