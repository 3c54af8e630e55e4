// Stand-in for the Unity engine's TextAsset (engine not shipped): the bytes of a text or binary file, read as text (UTF-8).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes;
            this.name = name;
        }

        // Decoded as UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                int lStart = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, lStart, m_Bytes.Length - lStart);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
