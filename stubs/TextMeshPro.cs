// Stand-in for the TextMeshPro text renderer (TMPro): the text component, its container and the
// layout data that the project's scripts read. Text is laid out on a fixed grid, not rendered:
// each line is fontSize / 10 tall and each glyph half as wide.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public enum AutoFitting { None, Width, Height, WidthAndHeight }

    public enum TextOverflowModes { Overflow, Truncate }

    // In rows of four: left, centre, right, justified.
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified,
        Left, Center, Right, Justified,
        BottomLeft, Bottom, BottomRight, BottomJustified,
        BaselineLeft, Baseline, BaselineRight, BaselineJustified,
        MidlineLeft, Midline, MidlineRight, MidlineJustified,
        CaplineLeft, Capline, CaplineRight, CaplineJustified,
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

    public enum TMP_TextElementType { Character, Sprite }

    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;

        public VertexGradient(Color topLeft, Color topRight, Color bottomLeft, Color bottomRight)
        {
            this.topLeft = topLeft; this.topRight = topRight; this.bottomLeft = bottomLeft; this.bottomRight = bottomRight;
        }
    }

    public struct TMP_Vertex
    {
        public Vector3 position;
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public TMP_TextElementType elementType;
        public bool isVisible;
        public int lineNumber;
        public TMP_Vertex vertex_BL;
        public TMP_Vertex vertex_TR;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public class TMP_TextInfo
    {
        public TMP_CharacterInfo[] characterInfo;
        public int characterCount;
        public TMP_LineInfo[] lineInfo;
        public int lineCount;
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public readonly Dictionary<int, char> characterDictionary = new Dictionary<int, char>();
    }

    public class TextChangedEvent
    {
        private readonly List<Action<UnityEngine.Object>> handlers = new List<Action<UnityEngine.Object>>();

        public void Add(Action<UnityEngine.Object> handler) { handlers.Add(handler); }

        public void Remove(Action<UnityEngine.Object> handler) { handlers.Remove(handler); }

        public void Call(UnityEngine.Object sender)
        {
            foreach (var handler in handlers.ToArray()) handler(sender);
        }
    }

    /// <summary>The text's rect, centred on its object. A change of size fires OnContainerSizeChanged.</summary>
    public class TextContainer : MonoBehaviour
    {
        private Vector2 mSize = new Vector2(100, 100);

        public AutoFitting autoFitting;
        public Action<float, float> OnContainerSizeChanged;

        public float width { get { return mSize.x; } set { size = new Vector2(value, mSize.y); } }

        public float height { get { return mSize.y; } set { size = new Vector2(mSize.x, value); } }

        public Vector2 size
        {
            get { return mSize; }
            set
            {
                if (value.x == mSize.x && value.y == mSize.y) return;
                mSize = value;
                if (OnContainerSizeChanged != null) OnContainerSizeChanged(value.x, value.y);
            }
        }
    }

    [RequireComponent(typeof(TextContainer))]
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : MonoBehaviour
    {
        private string mText = string.Empty;
        private TMP_TextInfo mTextInfo;
        private object mLayoutKey;
        private float mLaidOutWidth;

        public float fontSize = 36, fontSizeMin, fontSizeMax;
        public bool enableAutoSizing;
        public bool enableWordWrapping = true;
        public TextOverflowModes OverflowMode;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public FontStyles fontStyle;
        public bool richText = true;
        public int maxVisibleLines = int.MaxValue;
        public Color color = Color.white;
        public VertexGradient colorGradient = new VertexGradient(Color.white, Color.white, Color.white, Color.white);
        public bool enableVertexGradient;
        public float outlineWidth;
        public Color outlineColor;
        public Vector4 underlayVec;
        public Color underlayColor;
        public bool isUsingDynamicFont;
        public Font dynamicFont;
        public TMP_FontAsset font = new TMP_FontAsset();
        public readonly TextChangedEvent THIS_TEXT_CHANGED_EVENT = new TextChangedEvent();

        public TextMeshPro()
        {
            // Every font here lists codes 32 to 126, each mapped to itself, while a TextMeshPro
            // font asset holds the glyphs it was built with.
            for (int c = 32; c <= 126; c++) font.characterDictionary[c] = (char)c;
        }

        void Awake()
        {
            // A blank material stands in for the font asset's material, which TextMeshPro gives
            // the renderer.
            GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "TextMeshPro material" };
        }

        /// <summary>
        /// With the container's autoFitting on, the container takes the laid-out width and/or
        /// height; then the text-changed event fires.
        /// </summary>
        public string text
        {
            get { return mText; }
            set
            {
                mText = value ?? string.Empty;
                var container = GetComponent<TextContainer>();
                var fit = container.autoFitting;
                if (fit != AutoFitting.None)
                {
                    float laidOutHeight = textInfo.lineCount * fontSize / 10;
                    container.size = new Vector2(fit == AutoFitting.Height ? container.width : mLaidOutWidth, fit == AutoFitting.Width ? container.height : laidOutHeight);
                }
                // The text-changed event fires at once inside the setter here, while TextMeshPro
                // raises its text-changed event when it regenerates the mesh.
                THIS_TEXT_CHANGED_EVENT.Call(this);
            }
        }

        /// <summary>The layout of the current text and settings.</summary>
        public TMP_TextInfo textInfo
        {
            // Reading textInfo lays the text out again whenever the text or a setting in the key
            // has changed since the last read. TextMeshPro fills textInfo only when it generates
            // its mesh, so until then it can still hold the old layout.
            get
            {
                var container = GetComponent<TextContainer>();
                var key = (mText, fontSize, enableWordWrapping, alignment, richText, container.width, container.height);
                if (!key.Equals(mLayoutKey))
                {
                    mTextInfo = Layout(container);
                    mLayoutKey = key;
                }
                return mTextInfo;
            }
        }

        // Lines break at '\n' and, with word wrapping, where the next glyph would pass the
        // container's width. Tags are skipped while rich text is on. Spaces and line breaks are laid
        // out but not visible.
        TMP_TextInfo Layout(TextContainer container)
        {
            float lineHeight = fontSize / 10, glyphWidth = lineHeight / 2;
            var chars = new List<TMP_CharacterInfo>();
            var lineWidths = new List<float> { 0 };
            for (int i = 0; i < mText.Length; i++)
            {
                char c = mText[i];
                int tagEnd = richText && c == '<' ? mText.IndexOf('>', i) : -1;
                if (tagEnd > i)
                {
                    i = tagEnd;
                    continue;
                }
                int line = lineWidths.Count - 1;
                if (c != '\n' && enableWordWrapping && lineWidths[line] > 0 && lineWidths[line] + glyphWidth > container.width)
                {
                    lineWidths.Add(0);
                    line++;
                }
                var info = new TMP_CharacterInfo { character = c, elementType = TMP_TextElementType.Character, isVisible = c > ' ', lineNumber = line };
                info.vertex_BL.position = new Vector3(lineWidths[line], -(line + 1) * lineHeight);
                if (c == '\n') lineWidths.Add(0); else lineWidths[line] += glyphWidth;
                info.vertex_TR.position = new Vector3(lineWidths[line], -line * lineHeight);
                chars.Add(info);
            }
            mLaidOutWidth = lineWidths.Max();

            int count = chars.Count;
            var textInfo = new TMP_TextInfo { characterCount = count, lineCount = count == 0 ? 0 : chars[count - 1].lineNumber + 1 };
            textInfo.lineInfo = new TMP_LineInfo[textInfo.lineCount];
            int column = (int)alignment % 4;
            for (int i = count - 1; i >= 0; i--)
            {
                var info = chars[i];
                float lineWidth = lineWidths[info.lineNumber];
                float dx = column == 1 ? -lineWidth / 2 : column == 2 ? container.width / 2 - lineWidth : -container.width / 2;
                info.vertex_BL.position = new Vector3(info.vertex_BL.position.x + dx, info.vertex_BL.position.y + container.height / 2);
                info.vertex_TR.position = new Vector3(info.vertex_TR.position.x + dx, info.vertex_TR.position.y + container.height / 2);
                chars[i] = info;
                textInfo.lineInfo[info.lineNumber].firstCharacterIndex = i;
                if (i == count - 1 || chars[i + 1].lineNumber != info.lineNumber) textInfo.lineInfo[info.lineNumber].lastCharacterIndex = i;
            }
            // A spare entry past the last character.
            chars.Add(new TMP_CharacterInfo());
            textInfo.characterInfo = chars.ToArray();
            return textInfo;
        }
    }
}
