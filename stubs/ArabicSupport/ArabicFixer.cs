// Stand-in for the ArabicSupport plug-in: ArabicFixer.Fix shapes Arabic letters into their joined
// presentation forms (isolated, final, initial, medial; lam-alef ligatures) and lays the text out
// right to left for a left-to-right renderer, keeping runs of Latin letters and digits in order.
// Text without Arabic letters passes unchanged.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Letters in Unicode order with the number of presentation forms each has (from U+FE80 on).
        static readonly string Letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
        static readonly int[] FormCounts = { 1, 2, 2, 2, 2, 4, 2, 4, 2, 4, 4, 4, 4, 4, 2, 2, 2, 2, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 2, 2, 4 };
        static readonly Dictionary<char, int> FirstForm = new Dictionary<char, int>();
        static readonly Dictionary<char, int> FormsOf = new Dictionary<char, int>();
        static readonly Dictionary<char, int> LamAlef = new Dictionary<char, int> { { '\u0622', 0xFEF5 }, { '\u0623', 0xFEF7 }, { '\u0625', 0xFEF9 }, { '\u0627', 0xFEFB } };

        static ArabicFixer()
        {
            int code = 0xFE80;
            for (int i = 0; i < Letters.Length; i++) { FirstForm[Letters[i]] = code; FormsOf[Letters[i]] = FormCounts[i]; code += FormCounts[i]; }
        }

        static bool IsLetter(char c) { return FormsOf.ContainsKey(c); }
        static bool JoinsNext(char c) { return FormsOf.TryGetValue(c, out var n) && n == 4; }

        public static string Fix(string str)
        {
            if (string.IsNullOrEmpty(str) || !str.Any(IsLetter)) return str;
            var shaped = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (!IsLetter(c)) { shaped.Append(c); continue; }
                bool prevJoins = i > 0 && JoinsNext(str[i - 1]);
                if (c == '\u0644' && i + 1 < str.Length && LamAlef.ContainsKey(str[i + 1]))
                {
                    shaped.Append((char)(LamAlef[str[i + 1]] + (prevJoins ? 1 : 0)));
                    i++;
                    continue;
                }
                bool nextJoins = JoinsNext(c) && i + 1 < str.Length && IsLetter(str[i + 1]);
                int form = FormsOf[c] == 1 ? 0 : prevJoins && nextJoins ? 3 : nextJoins ? 2 : prevJoins ? 1 : 0;
                shaped.Append((char)(FirstForm[c] + form));
            }
            // Right to left: the order of the runs is reversed; a run of Latin letters or digits keeps its own order.
            var runs = new List<string>();
            var text = shaped.ToString();
            for (int i = 0; i < text.Length;)
            {
                int j = i;
                if (char.IsAsciiLetterOrDigit(text[i])) { while (j < text.Length && (char.IsAsciiLetterOrDigit(text[j]) || (text[j] == '.' && j + 1 < text.Length && char.IsAsciiDigit(text[j + 1])))) j++; }
                else j = i + 1;
                runs.Add(text.Substring(i, j - i));
                i = j;
            }
            runs.Reverse();
            return string.Concat(runs.Select(r => r.Length == 1 ? Mirror(r[0]).ToString() : r));
        }
        static char Mirror(char c)
        {
            switch (c) { case '(': return ')'; case ')': return '('; case '[': return ']'; case ']': return '['; case '<': return '>'; case '>': return '<'; default: return c; }
        }
    }
}
