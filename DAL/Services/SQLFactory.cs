using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DAL.Services
{
    /// <summary>
    /// Builds SQL text from an entity's public properties by reflection. Each value is written into
    /// the statement as a literal.
    /// </summary>
    public class SQLFactory
    {
        /// <summary>
        /// Column and value lists are filled in the same loop, so position N in each always belongs
        /// to the same property. A property named like primaryKey, in any case, is left out; an
        /// empty primaryKey keeps every property.
        /// </summary>
        public static string BuildSQLInsertQuery<T>(T entity, string tableName, string primaryKey = "" ) where T : class
        {
            PropertyInfo[] props = entity.GetType().GetProperties();
            List<string> propNames = new List<string>();
            List<string> propValues = new List<string>();

            //build the query
            foreach (PropertyInfo prop in props)
            {
                if (string.IsNullOrEmpty(primaryKey) || (primaryKey.ToLower() != prop.Name.ToLower()))
                {
                    //add prop name
                    propNames.Add(prop.Name);
                    //add property Values
                    //if its null just let it thru
                    
                    if (prop.GetValue(entity, null) != null)
                    {
                        // An empty ToString result is written as NULL, so an empty string property
                        // is stored as NULL, not ''.
                        if (!string.IsNullOrEmpty(prop.GetValue(entity, null).ToString()))
                        {
                            // Types are matched by name. Boolean is written bare, as True or
                            // False. A Nullable<bool> property has the type name Nullable`1, so it
                            // goes to the quoted branch.
                            if (prop.PropertyType.Name.ToLower().Contains("bool"))
                            {

                                propValues.Add(prop.GetValue(entity, null).ToString().Replace("'", "''") );
                            }
                            else if (prop.PropertyType.Name.ToLower().Contains("guid") )
                            {

                                // A Guid becomes an unquoted braced literal, e.g.
                                // {420F54E6-FB83-46E1-85D8-0638E07B7B82}.
                                propValues.Add("{"+prop.GetValue(entity, null).ToString().Replace("'", "''") + "}");
                            }
                            else
                            {
                                // Everything else, numbers and dates included, is quoted using its
                                // current-culture ToString. Embedded quotes are doubled, so O'Neil
                                // becomes 'O''Neil'.
                                propValues.Add("'" + prop.GetValue(entity, null).ToString().Replace("'", "''") + "'");
                            }
                        }
                        else
                        {
                            propValues.Add("NULL");
                        }
                    }
                    else
                    {
                        propValues.Add("NULL");
                    }
                }
            }

            //concatinate all prop names
            string columnName = string.Join(", ", propNames);

            //concantinate all values
            //example:
            //{ 420F54E6-FB83-46E1-85D8-0638E07B7B82}, 
            //{ 50C2915E-83F4-4391-A30E-069632F944D8}, 
            //'DESCRIPTION', NULL
            //
            string values = string.Join(", ", propValues);

            //add parenthisis around colum names and values
            //done this way so that the csv values are in sync
            columnName = "(" + columnName + ") ";
            values = "(" + values + ") ";

            //build the SQL Query - insert into properties (prop1, ... propN) Values (prop1Val,...promNVal)
            string sql = "INSERT INTO " + tableName + columnName + " VALUES " + values + ";";

            // Example: "INSERT INTO Shapes(ShapeType, TotalSqFt)  VALUES ('Rect', '120') ;".
            return sql;
        }

        /// <summary>
        /// The WHERE column is the property carrying an attribute whose type name contains
        /// "keyattribute"; primaryKey only supplies the value it is compared to. Every other
        /// property becomes "Name = value" in SET, formatted as in the insert builder.
        /// </summary>
        public static string BuildSQLUpdateQuery<T>(T entity, string tableName, string primaryKey) where T : class
        {

            PropertyInfo[] props = entity.GetType().GetProperties();

            string pKey = "";
            string valueString = "";

            foreach (PropertyInfo prop in props)
            {
                foreach (object attr in prop.GetCustomAttributes(true))
                {
                    if(attr.GetType().Name.ToLower().Contains("keyattribute"))
                    { 
                        pKey = prop.Name;
                    }
                }
                // The attribute scan runs before this check in the same iteration, so the key
                // property itself is always left out of SET. If several properties carry the
                // attribute, the last one becomes the WHERE column.
                if (prop.Name != pKey)
                {
                    //add property Values
                    //if its null just let it thru
                    valueString += prop.Name + " = ";
                    if (prop.GetValue(entity, null) != null)
                    { 
                        if (!string.IsNullOrEmpty(prop.GetValue(entity, null).ToString()))
                        {
                            string val;
                            if (prop.PropertyType.Name.ToLower().Contains("bool"))
                            {
                                val = prop.GetValue(entity, null).ToString().Replace("'", "''");
                            }
                            else if (prop.PropertyType.Name.ToLower().Contains("guid"))
                            {

                                val = "{" + prop.GetValue(entity, null).ToString().Replace("'", "''") + "}";
                            }
                            else
                            {
                                val = "'" + prop.GetValue(entity, null).ToString().Replace("'", "''") + "'";
                            }

                            valueString += val + ", ";
                            if (prop.Name == pKey)
                            {
                                primaryKey = val;
                            }
                        }
                        else
                        {
                            valueString = valueString + "NULL, ";

                        }
                    }
                    else
                    {
                        valueString = valueString + "NULL, ";
                    }
                }

            }
            //if ID is a guid we need to convert it to have curly braces
            Guid guid;
            // A Guid string gets braces, a whole number stays bare, and anything else is quoted
            // with its quotes doubled. For example, "42" -> 42 and "A-1" -> 'A-1'.
            if (Guid.TryParse(primaryKey, out guid))
            {
                primaryKey = "{"+ primaryKey + "}";
            }
            else if (!long.TryParse(primaryKey, out _))
            {
                //any other key is written as a text value, as the SET values are
                primaryKey = "'" + primaryKey.Replace("'", "''") + "'";
            }

            //abuse to sql may result if we don't cleanse the string before we send it
            string sql = "UPDATE " + tableName + " SET ";
            // Drops the trailing ", ". An entity with no non-key property leaves valueString
            // empty, and Substring then throws ArgumentOutOfRangeException.
            sql += valueString.Substring(0, valueString.Length - 2);
            sql = sql + " WHERE(" + pKey + " = " + primaryKey + ");";

            return sql;
        }
        /// <summary>
        /// Only the entity's property names are used, not its values. The result is a parameterized
        /// insert, to be run with a parameter object whose members match those names.
        /// </summary>
        public static string BuildSQLBulkInsertQuery<T>(T entity, string tableName) where T : class
        {

            PropertyInfo[] props = entity.GetType().GetProperties();
            List<string> propNames = new List<string>();

            //build the query
            foreach (PropertyInfo prop in props)
            {

                    //add prop name
                    propNames.Add(prop.Name);
            }
            //concatinate all prop names
            string columnName = string.Join(", ", propNames);

            //concantinate all prop names with an @ for values
             string values = string.Join(", @", propNames);

            //add parenthisis around colum names and values
            //done this way so that the csv values are in sync
            columnName = "(" + columnName + ") ";
            // Join puts "@" only between names, so the first name is prefixed here: A, B gives
            // "(@A, @B) ".
            values = "(@" + values + ") ";
            //build the SQL Query - insert into properties (prop1, ... propN) Values (prop1Val,...promNVal)
            string sql = "INSERT INTO " + tableName + columnName + " VALUES " + values + ";";

            return sql;
        }
    }
}
