// Stand-in for the Jet/ACE OLE DB engine (part of the System.Data.OleDb stand-in): turns the Jet SQL that the program
// writes into SQLite's, which the stand-in connection hands on to.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        private enum Kind { Space, Str, Ident, Number, Date, Guid, Param, Punct }

        private sealed class Token
        {
            public Kind Kind;
            public string Text;
            public Token(Kind kind, string text) { Kind = kind; Text = text; }
        }

        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly Regex GuidPattern = new Regex("[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}");

        /// <summary>Translates one Jet statement (or several separated by ';'); placeholders become $p0, $p1, ... in order.</summary>
        public static string Translate(string sql, Func<string, IList<KeyValuePair<string, string>>> tableColumns, out int parameterCount)
        {
            List<Token> tokens = Tokenize(sql);
            ConvertDateValues(tokens, tableColumns);
            UnqualifySetColumns(tokens);
            NameColumns(tokens, tableColumns);

            var sb = new StringBuilder();
            string limit = null;
            parameterCount = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                switch (t.Kind)
                {
                    case Kind.Guid:
                        sb.Append('\'').Append(GuidPattern.Match(t.Text).Value.ToLowerInvariant()).Append('\'');
                        break;
                    // A date that neither culture reads goes on as its quoted text unchanged,
                    // where Jet rejects the literal as a syntax error.
                    case Kind.Date:
                        // Jet reads a #date# month/day/year in every locale
                        sb.Append('\'').Append(ToIsoDate(t.Text.Trim('#'), CultureInfo.InvariantCulture, CultureInfo.CurrentCulture) ?? t.Text.Trim('#')).Append('\'');
                        break;
                    case Kind.Param:
                        sb.Append("$p").Append(parameterCount++);
                        break;
                    case Kind.Ident:
                        string word = t.Text.ToUpperInvariant();
                        bool qualified = Previous(tokens, i)?.Text == ".";
                        if (!qualified && word == "TRUE") sb.Append("-1");
                        else if (!qualified && word == "FALSE") sb.Append('0');
                        else if (word == "ALIKE") sb.Append("LIKE");
                        else if (word == "@@IDENTITY") sb.Append("last_insert_rowid()");
                        else if (word == "DELETE" && Next(tokens, i)?.Text == "*") { sb.Append(t.Text); i = tokens.IndexOf(Next(tokens, i), i); }
                        else if (word == "SELECT" && Next(tokens, i)?.Text.ToUpperInvariant() == "TOP")
                        {
                            int top = tokens.IndexOf(Next(tokens, i), i);
                            Token count = Next(tokens, top);
                            limit = count.Text;
                            sb.Append(t.Text);
                            i = tokens.IndexOf(count, top);
                        }
                        else sb.Append(t.Text);
                        break;
                    case Kind.Punct:
                        // Only a + with a quoted literal on either side becomes ||. A + between
                        // two text columns stays numeric addition in SQLite, where Jet joins the
                        // texts.
                        if (t.Text == "+" && (Previous(tokens, i)?.Kind == Kind.Str || Next(tokens, i)?.Kind == Kind.Str)) sb.Append("||");
                        else sb.Append(t.Text);
                        break;
                    default:
                        sb.Append(t.Text);
                        break;
                }
            }
            string result = sb.ToString();
            if (limit != null)
            {
                result = result.TrimEnd();
                bool semicolon = result.EndsWith(";");
                result = result.TrimEnd(';').TrimEnd() + " LIMIT " + limit + (semicolon ? ";" : "");
            }
            return result;
        }

        /// <summary>The date of a text, read in the first of the cultures that reads it, as text that sorts as a date.</summary>
        private static string ToIsoDate(string text, params CultureInfo[] cultures)
        {
            DateTime date;
            foreach (CultureInfo culture in cultures)
            {
                if (DateTime.TryParse(text, culture, DateTimeStyles.None, out date)) return date.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            return null;
        }

        private static Token Previous(List<Token> tokens, int i)
        {
            for (int j = i - 1; j >= 0; j--) if (tokens[j].Kind != Kind.Space) return tokens[j];
            return null;
        }

        private static Token Next(List<Token> tokens, int i)
        {
            for (int j = i + 1; j < tokens.Count; j++) if (tokens[j].Kind != Kind.Space) return tokens[j];
            return null;
        }

        private static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(Kind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '\'')
                {
                    i++;
                    while (i < sql.Length && !(sql[i] == '\'' && (i + 1 >= sql.Length || sql[i + 1] != '\''))) i += sql[i] == '\'' ? 2 : 1;
                    i++;
                    tokens.Add(new Token(Kind.Str, sql.Substring(start, Math.Min(i, sql.Length) - start)));
                }
                else if (c == '[')
                {
                    i = sql.IndexOf(']', i) + 1;
                    if (i == 0) i = sql.Length;
                    tokens.Add(new Token(Kind.Ident, sql.Substring(start, i - start)));
                }
                else if (c == '#')
                {
                    i = sql.IndexOf('#', i + 1) + 1;
                    if (i == 0) i = sql.Length;
                    tokens.Add(new Token(Kind.Date, sql.Substring(start, i - start)));
                }
                else if (c == '{')
                {
                    int depth = 0;
                    do
                    {
                        if (sql[i] == '{') depth++;
                        if (sql[i] == '}') depth--;
                        i++;
                    } while (depth > 0 && i < sql.Length);
                    tokens.Add(new Token(Kind.Guid, sql.Substring(start, i - start)));
                }
                else if (c == '?')
                {
                    i++;
                    tokens.Add(new Token(Kind.Param, "?"));
                }
                else if (c == '@' || char.IsLetter(c) || c == '_')
                {
                    i++;
                    if (c == '@' && i < sql.Length && sql[i] == '@') i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_')) i++;
                    string text = sql.Substring(start, i - start);
                    tokens.Add(new Token(c == '@' && !text.StartsWith("@@") ? Kind.Param : Kind.Ident, text));
                }
                else if (char.IsDigit(c))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
                }
                else
                {
                    // A double quote goes on as punctuation, so SQLite first reads "..." as a
                    // column name, where Jet reads it as a text literal.
                    i++;
                    tokens.Add(new Token(Kind.Punct, c.ToString()));
                }
            }
            return tokens;
        }

        private static string Unbracket(string name)
        {
            return name.TrimStart('[').TrimEnd(']');
        }

        private static bool IsDateType(string type)
        {
            return type != null && (type.ToUpperInvariant().Contains("DATE") || type.ToUpperInvariant().Contains("TIME"));
        }

        /// <summary>Dates that the program writes as quoted text in the current culture are stored so that they compare and sort as dates.</summary>
        private static void ConvertDateValues(List<Token> tokens, Func<string, IList<KeyValuePair<string, string>>> tableColumns)
        {
            var words = tokens.Where(t => t.Kind != Kind.Space).ToList();
            if (words.Count < 4) return;
            string verb = words[0].Text.ToUpperInvariant();
            if (verb == "INSERT" && words[1].Text.ToUpperInvariant() == "INTO")
            {
                var columns = tableColumns(Unbracket(words[2].Text));
                int open = words.FindIndex(3, t => t.Text == "(");
                int values = words.FindIndex(3, t => t.Text.ToUpperInvariant() == "VALUES");
                if (open < 0 || values < 0) return;
                var names = words.Skip(open + 1).Take(values - open - 1).Where(t => t.Kind == Kind.Ident).Select(t => Unbracket(t.Text)).ToList();
                int column = 0, depth = 0;
                for (int k = values + 2; k < words.Count && column < names.Count; k++)
                {
                    Token t = words[k];
                    if (t.Text == "(") depth++;
                    else if (t.Text == ")") { if (depth-- == 0) break; }
                    else if (t.Text == "," && depth == 0) column++;
                    else if (t.Kind == Kind.Str && IsDateType(TypeOf(columns, names[column]))) ConvertDate(t);
                }
            }
            else if (verb == "UPDATE")
            {
                var columns = tableColumns(Unbracket(words[1].Text));
                for (int k = 2; k + 2 < words.Count; k++)
                {
                    if (words[k].Kind == Kind.Ident && words[k + 1].Text == "=" && words[k + 2].Kind == Kind.Str
                        && IsDateType(TypeOf(columns, Unbracket(words[k].Text))))
                    {
                        ConvertDate(words[k + 2]);
                    }
                }
            }
        }

        /// <summary>Jet takes "UPDATE T SET T.Column = ..."; SQLite takes the column of the SET clause unqualified.</summary>
        private static void UnqualifySetColumns(List<Token> tokens)
        {
            var words = tokens.Where(t => t.Kind != Kind.Space).ToList();
            if (words.Count < 3 || words[0].Text.ToUpperInvariant() != "UPDATE") return;
            string table = words[1].Text;
            int set = words.FindIndex(t => t.Text.ToUpperInvariant() == "SET");
            int where = words.FindIndex(t => t.Text.ToUpperInvariant() == "WHERE");
            if (set < 0) return;
            if (where < 0) where = words.Count;
            for (int k = set + 1; k + 2 < where; k++)
            {
                if (string.Equals(words[k].Text, table, StringComparison.OrdinalIgnoreCase) && words[k + 1].Text == "." && words[k + 2].Kind == Kind.Ident)
                {
                    words[k].Text = "";
                    words[k + 1].Text = "";
                }
            }
        }

        private static string TypeOf(IList<KeyValuePair<string, string>> columns, string name)
        {
            return columns.FirstOrDefault(c => string.Equals(c.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        private static void ConvertDate(Token literal)
        {
            string iso = ToIsoDate(literal.Text.Substring(1, literal.Text.Length - 2).Replace("''", "'"), CultureInfo.CurrentCulture, CultureInfo.InvariantCulture);
            if (iso != null) literal.Text = "'" + iso + "'";
        }

        /// <summary>Jet names each column of the select list by its own name, and a column of "Table.*" whose name another column
        /// brings too "Table.Column"; SQLite would repeat the bare name, or number it over nested joins ("State:1").</summary>
        private static void NameColumns(List<Token> tokens, Func<string, IList<KeyValuePair<string, string>>> tableColumns)
        {
            int select = tokens.FindIndex(t => t.Text.ToUpperInvariant() == "SELECT");
            int from = tokens.FindIndex(t => t.Text.ToUpperInvariant() == "FROM");
            if (select < 0 || from < select) return;

            // the items of the select list: "Table.*", "Table.Column", or any other with the name it gets
            var items = new List<SelectItem>();
            int begin = select + 1, depth = 0;
            for (int k = select + 1; k <= from; k++)
            {
                if (k < from && tokens[k].Text == "(") depth++;
                else if (k < from && tokens[k].Text == ")") depth--;
                else if (k == from || (tokens[k].Text == "," && depth == 0))
                {
                    var words = tokens.Skip(begin).Take(k - begin).Where(t => t.Kind != Kind.Space).ToList();
                    if (words.Count > 0) items.Add(new SelectItem(words, tableColumns));
                    begin = k + 1;
                }
            }
            var names = items.SelectMany(x => x.Names).ToList();
            Func<string, bool> clash = name => names.Count(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) > 1;
            foreach (SelectItem item in items.Where(x => x.Table != null))
            {
                item.Last.Text = string.Join(", ", item.Columns.Select(c => item.Table + ".[" + c + "] AS [" + (item.Star && clash(c) ? item.Table + "." + c : c) + "]"));
                item.Dot.Text = "";
                item.First.Text = "";
            }
        }

        private sealed class SelectItem
        {
            public Token First, Dot, Last;
            public string Table;
            public bool Star;
            public List<string> Columns;
            public List<string> Names = new List<string>();

            public SelectItem(List<Token> words, Func<string, IList<KeyValuePair<string, string>>> tableColumns)
            {
                int n = words.Count;
                bool qualified = n >= 3 && words[n - 2].Text == "." && words[n - 3].Kind == Kind.Ident;
                Star = qualified && words[n - 1].Text == "*";
                if (Star)
                {
                    Columns = tableColumns(Unbracket(words[n - 3].Text)).Select(c => c.Key).ToList();
                }
                else if (qualified && words[n - 1].Kind == Kind.Ident)
                {
                    Columns = new List<string> { Unbracket(words[n - 1].Text) };
                }
                if (Columns != null && Columns.Count > 0)
                {
                    First = words[n - 3];
                    Dot = words[n - 2];
                    Last = words[n - 1];
                    Table = Unbracket(First.Text);
                    Names.AddRange(Columns);
                }
                else if (words[n - 1].Kind == Kind.Ident) Names.Add(Unbracket(words[n - 1].Text));
            }
        }
    }
}
