// Stand-in for Unity's UnityEngine.UI.Text (engine not available here): no glyphs, sizes from a simple width rule.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    /// <summary>
    /// A label. With no font engine, its preferred size is measured by a plain rule: a CJK or full-width
    /// character is fontSize wide, any other fontSize / 2; rich-text tags take no room.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private static readonly Regex s_RichTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in s_RichTag.Replace(m_Text, "").Split('\n'))
                {
                    float width = 0f;
                    foreach (char c in line)
                    {
                        width += IsWide(c) ? fontSize : fontSize * 0.5f;
                    }
                    widest = Mathf.Max(widest, width);
                }
                return widest;
            }
        }

        private static bool IsWide(char c)
        {
            return (c >= '\u1100' && c <= '\u115F')
                || (c >= '\u2E80' && c <= '\uA4CF')
                || (c >= '\uAC00' && c <= '\uD7A3')
                || (c >= '\uF900' && c <= '\uFAFF')
                || (c >= '\uFE30' && c <= '\uFE4F')
                || (c >= '\uFF00' && c <= '\uFF60')
                || (c >= '\uFFE0' && c <= '\uFFE6');
        }
    }
}
