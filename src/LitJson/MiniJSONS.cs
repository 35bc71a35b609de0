using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LitJson
{
    /// <summary>
    /// The app's small JSON reader: objects as Dictionary&lt;string, object&gt;, arrays as
    /// List&lt;object&gt;, strings, numbers (long when integral, else double), true/false and null.
    /// </summary>
    public static class MiniJSONS
    {
        /// <summary>
        /// The value of the JSON text, or null when the text is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            Parser parser = new Parser(json);
            try
            {
                object value = parser.ParseValue();
                parser.SkipWhite();
                // Text after the value makes the whole text invalid.
                return parser.AtEnd ? value : null;
            }
            catch (System.FormatException)
            {
                return null;
            }
        }

        private class Parser
        {
            private readonly string text;
            private int pos;

            public Parser(string text)
            {
                this.text = text;
            }

            public bool AtEnd
            {
                get { return pos >= text.Length; }
            }

            public void SkipWhite()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                {
                    pos++;
                }
            }

            private char Peek()
            {
                if (pos >= text.Length)
                {
                    throw new System.FormatException("unexpected end");
                }
                return text[pos];
            }

            private void Expect(char c)
            {
                if (Peek() != c)
                {
                    throw new System.FormatException("expected " + c);
                }
                pos++;
            }

            public object ParseValue()
            {
                SkipWhite();
                char c = Peek();
                switch (c)
                {
                    case '{': return ParseObject();
                    case '[': return ParseArray();
                    case '"': return ParseString();
                    case 't': ParseWord("true"); return true;
                    case 'f': ParseWord("false"); return false;
                    case 'n': ParseWord("null"); return null;
                    default:
                        if (c == '-' || (c >= '0' && c <= '9'))
                        {
                            return ParseNumber();
                        }
                        throw new System.FormatException("unexpected " + c);
                }
            }

            private void ParseWord(string word)
            {
                if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
                {
                    throw new System.FormatException("expected " + word);
                }
                pos += word.Length;
            }

            private Dictionary<string, object> ParseObject()
            {
                Dictionary<string, object> obj = new Dictionary<string, object>();
                Expect('{');
                SkipWhite();
                if (Peek() == '}')
                {
                    pos++;
                    return obj;
                }
                while (true)
                {
                    SkipWhite();
                    string key = ParseString();
                    SkipWhite();
                    Expect(':');
                    obj[key] = ParseValue();
                    SkipWhite();
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect('}');
                    return obj;
                }
            }

            private List<object> ParseArray()
            {
                List<object> list = new List<object>();
                Expect('[');
                SkipWhite();
                if (Peek() == ']')
                {
                    pos++;
                    return list;
                }
                while (true)
                {
                    list.Add(ParseValue());
                    SkipWhite();
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(']');
                    return list;
                }
            }

            private string ParseString()
            {
                Expect('"');
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    char c = Peek();
                    pos++;
                    if (c == '"')
                    {
                        return sb.ToString();
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    char e = Peek();
                    pos++;
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (pos + 4 > text.Length)
                            {
                                throw new System.FormatException("bad \\u escape");
                            }
                            int code;
                            if (!int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            {
                                throw new System.FormatException("bad \\u escape");
                            }
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default:
                            throw new System.FormatException("bad escape " + e);
                    }
                }
            }

            private object ParseNumber()
            {
                int start = pos;
                bool integral = true;
                while (pos < text.Length)
                {
                    char c = text[pos];
                    if (c >= '0' && c <= '9' || c == '-' || c == '+')
                    {
                        pos++;
                    }
                    else if (c == '.' || c == 'e' || c == 'E')
                    {
                        integral = false;
                        pos++;
                    }
                    else
                    {
                        break;
                    }
                }
                string s = text.Substring(start, pos - start);
                long l;
                if (integral && long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                throw new System.FormatException("bad number " + s);
            }
        }
    }
}
