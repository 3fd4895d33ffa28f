// Stand-in for TextMesh Pro: TMP_Text, the base of the text components; it stores text and values, nothing renders (see README).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        [System.NonSerialized] public TMP_TextInfo textInfo = new TMP_TextInfo();

        public float fontSize = 36f;
        public FontStyles fontStyle;
        public int maxVisibleCharacters = 99999;
        public Vector4 margin;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        /// <summary>
        /// Nothing is laid out; only the character count (the text without its rich-text tags) is brought up to date.
        /// </summary>
        public virtual void ForceMeshUpdate()
        {
            int count = 0;
            bool inTag = false;
            string s = text ?? string.Empty;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '<')
                    inTag = true;
                else if (s[i] == '>' && inTag)
                    inTag = false;
                else if (!inTag)
                    count++;
            }
            textInfo.characterCount = count;
        }

        protected Material GetRenderedWidth()
        {
            return null;
        }

        protected Material GetRenderedHeight()
        {
            return null;
        }
    }
}
