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
            ExpandStars(tokens, tableColumns);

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
                    case Kind.Date:
                        sb.Append('\'').Append(ToIsoDate(t.Text.Trim('#')) ?? t.Text.Trim('#')).Append('\'');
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

        public static string ToIsoDate(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.ToString(DateFormat, CultureInfo.InvariantCulture);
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
            string iso = ToIsoDate(literal.Text.Substring(1, literal.Text.Length - 2).Replace("''", "'"));
            if (iso != null) literal.Text = "'" + iso + "'";
        }

        /// <summary>Jet names a column that two tables of a join bring under one name "Table.Column"; SQLite would repeat the bare name.</summary>
        private static void ExpandStars(List<Token> tokens, Func<string, IList<KeyValuePair<string, string>>> tableColumns)
        {
            int select = tokens.FindIndex(t => t.Text.ToUpperInvariant() == "SELECT");
            int from = tokens.FindIndex(t => t.Text.ToUpperInvariant() == "FROM");
            if (select < 0 || from < select) return;
            var stars = new List<int>();
            for (int k = select + 2; k < from; k++)
            {
                if (tokens[k].Text == "*" && tokens[k - 1].Text == "." && tokens[k - 2].Kind == Kind.Ident) stars.Add(k - 2);
            }
            if (stars.Count == 0) return;

            // names of the other items of the select list
            var names = new List<string>();
            var item = new List<Token>();
            for (int k = select + 1; k <= from; k++)
            {
                if (k == from || tokens[k].Text == ",")
                {
                    var words = item.Where(t => t.Kind != Kind.Space).ToList();
                    if (words.Count > 0 && words.Last().Text != "*") names.Add(Unbracket(words.Last().Text));
                    item.Clear();
                }
                else item.Add(tokens[k]);
            }
            var expansions = stars.Select(s => new { Index = s, Table = Unbracket(tokens[s].Text), Columns = tableColumns(Unbracket(tokens[s].Text)).Select(c => c.Key).ToList() }).ToList();
            foreach (var e in expansions.Where(x => x.Columns.Count > 0))
            {
                var parts = e.Columns.Select(c =>
                {
                    bool clash = names.Contains(c, StringComparer.OrdinalIgnoreCase)
                        || expansions.Any(o => o != e && o.Columns.Contains(c, StringComparer.OrdinalIgnoreCase));
                    return e.Table + ".[" + c + "]" + (clash ? " AS [" + e.Table + "." + c + "]" : "");
                });
                tokens[e.Index] = new Token(Kind.Space, string.Join(", ", parts));
                tokens[e.Index + 1] = new Token(Kind.Space, "");
                tokens[e.Index + 2] = new Token(Kind.Space, "");
            }
        }
    }
}
