// Stand-in for Microsoft SQL Server's T-SQL: turns what the client sends into PostgreSQL statements.
// "exec[ute] schema.Proc @a = v, …" calls the PostgreSQL function of that name with named arguments;
// N'…' and 0x… literals become PostgreSQL's; anything else passes as it is.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    // Sql: the PostgreSQL text; Functions: the (schema, name) of the functions it calls, whose declared result
    // column types tell which columns are of the tinyint domain.
    record Statement(string Sql, List<(string Schema, string Name)> Functions);

    static class TSql
    {
        private static readonly Regex ExecRx = new(@"^\s*exec(ute)?\s+(?<name>[^\s(;]+)(?<args>.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // A batch's first statement may call a procedure without exec: "schema.Proc @a = v, …"
        private static readonly Regex BareExecRx = new(@"^\s*(?<name>[\w\[\]]+\.[\w\[\]]+)(?<args>(\s+@.*?)?)[\s;]*$", RegexOptions.Singleline);
        private static readonly Regex ArgRx = new(@"^\s*(@(?<name>\w+)\s*=)?\s*(?<value>.*?)(\s+out(put)?)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex NumberRx = new(@"^[+-]?(\d+\.?\d*|\.\d+)(e[+-]?\d+)?$", RegexOptions.IgnoreCase);
        private static readonly Regex CallRx = new(@"\b([A-Za-z_]\w*)\s*\.\s*([A-Za-z_]\w*)\s*\(");

        // Splits a batch at newlines and semicolons outside quotes: each exec is a statement of its own; the text
        // between execs goes to PostgreSQL in one piece.
        public static List<Statement> Split(string batch)
        {
            var list = new List<Statement>();
            var plain = new StringBuilder();
            void Flush()
            {
                var s = plain.ToString();
                if (s.Trim().Trim(';') != "")
                    list.Add(new Statement(Literals(s), CallRx.Matches(s).Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToList()));
                plain.Clear();
            }
            foreach (var piece in Pieces(batch, "\n;"))
            {
                var m = ExecRx.Match(piece);
                if (!m.Success && list.Count == 0 && plain.ToString().Trim() == "")
                    m = BareExecRx.Match(piece);
                if (!m.Success)
                    plain.Append(piece);
                else
                {
                    Flush();
                    list.Add(Call(m.Groups["name"].Value, Pieces(m.Groups["args"].Value.Trim(), ",").Select(a =>
                    {
                        var am = ArgRx.Match(a.TrimEnd(','));
                        return (am.Groups["name"].Value, Arg(am.Groups["value"].Value));
                    })));
                }
            }
            Flush();
            return list;
        }

        // "SELECT * FROM proc(name => value, …)"; a null value leaves the argument out (its default applies).
        public static Statement Call(string proc, IEnumerable<(string Name, string Value)> args)
        {
            var parts = proc.Replace("[", "").Replace("]", "").Split('.');
            string name = parts[^1], schema = parts.Length > 1 ? parts[^2] : "";
            var list = args.Where(a => a.Value != null)
                .Select(a => a.Name == "" ? a.Value : $"\"{a.Name.TrimStart('@').ToLowerInvariant()}\" => {a.Value}");
            return new Statement($"SELECT * FROM {(schema == "" ? "" : schema + ".")}{name}({string.Join(", ", list)})",
                new List<(string, string)> { (schema, name) });
        }

        // An exec argument: numbers and strings go as untyped literals, so PostgreSQL takes them as the type of
        // the function's parameter (int, smallint, boolean, timestamp, …).
        private static string Arg(string v)
        {
            if (v.Equals("default", StringComparison.OrdinalIgnoreCase))
                return null;
            return NumberRx.IsMatch(v) ? "'" + v + "'" : Literals(v);
        }

        // The pieces of s, each ending with its separator, split outside quotes, brackets, parentheses and comments.
        private static IEnumerable<string> Pieces(string s, string separators)
        {
            int start = 0, depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'' || c == '"' || c == '[')
                    i = End(s, i) - 1;
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                    i = s.IndexOf('\n', i) is int e && e >= 0 ? e - 1 : s.Length - 1;
                else if (c == '(' || c == ')')
                    depth += c == '(' ? 1 : -1;
                else if (depth == 0 && separators.IndexOf(c) >= 0)
                {
                    yield return s.Substring(start, i + 1 - start);
                    start = i + 1;
                }
            }
            if (start < s.Length)
                yield return s.Substring(start);
        }

        // The index after the quoted text that starts at i ('…' and "…" with doubled quotes, […]).
        private static int End(string s, int i)
        {
            char q = s[i] == '[' ? ']' : s[i];
            for (int j = i + 1; j < s.Length; j++)
                if (s[j] == q)
                {
                    if (j + 1 < s.Length && s[j + 1] == q && q != ']')
                        j++;
                    else
                        return j + 1;
                }
            return s.Length;
        }

        private static bool IsWord(string s, int i) => i >= 0 && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@');

        // N'…' becomes '…', 0x0A1B… becomes '\x0a1b…'::bytea (0x0 as 0x00); quoted text and comments stay as they are.
        public static string Literals(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\'' && !IsWord(s, i - 1))
                    continue;
                int j = i + 1;
                if (c == '\'' || c == '"')
                    j = End(s, i);
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                    j = s.IndexOf('\n', i) is int e && e >= 0 ? e : s.Length;
                else if (c == '0' && i + 1 < s.Length && (s[i + 1] == 'x' || s[i + 1] == 'X') && !IsWord(s, i - 1))
                {
                    for (j = i + 2; j < s.Length && Uri.IsHexDigit(s[j]); j++) { }
                    b.Append("'\\x").Append((j - i) % 2 == 1 ? "0" : "").Append(s, i + 2, j - i - 2).Append("'::bytea");
                    i = j - 1;
                    continue;
                }
                b.Append(s, i, j - i);
                i = j - 1;
            }
            return b.ToString();
        }

        // An RPC parameter's value as PostgreSQL text input.
        public static string PgText(object v) => v switch
        {
            null => null,
            bool x => x ? "1" : "0",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
            DateTimeOffset d => d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture),
            double d => d.ToString("R", CultureInfo.InvariantCulture),
            float f => f.ToString("R", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => v.ToString()
        };
    }
}
