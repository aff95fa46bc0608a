// Stand-in for the gudusoft.gsqlparser library, which can't be had here: the SQL held in C# or VB
// string literals.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace gudusoft.gsqlparser
{
    public class TLzLangConverter
    {
        public TLzLangConverter(object owner)
        {
        }

        /// <summary>"…" with its escapes, and verbatim @"…" with "" for a quote.</summary>
        public string DoFromCSharp(string code)
        {
            return Literals(code, true);
        }

        /// <summary>"…" with "" for a quote, as C#'s verbatim strings.</summary>
        public string DoFromVb(string code)
        {
            return Literals(code, false);
        }

        private static string Literals(string code, bool csharp)
        {
            var literals = new List<string>();
            for (int i = 0; i < code.Length; i++)
            {
                bool verbatim = !csharp || (code[i] == '@' && i + 1 < code.Length && code[i + 1] == '"');
                if (csharp && verbatim) i++;
                if (code[i] != '"') continue;
                var sb = new StringBuilder();
                for (i++; i < code.Length; i++)
                {
                    char c = code[i];
                    if (c == '"' && !(verbatim && i + 1 < code.Length && code[i + 1] == '"')) break;
                    if (c == '"' || (!verbatim && c == '\\' && i + 1 < code.Length))
                    {
                        c = code[++i];
                        if (!verbatim) c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c == '0' ? '\0' : c;
                    }
                    sb.Append(c);
                }
                literals.Add(sb.ToString());
            }
            return string.Join("\r\n", string.Join("\n", literals).Replace("\r\n", "\n").Split('\n').Select(l => l.TrimEnd()));
        }
    }
}
