/*
 * Serializable ScriptableObject storing four corner colours, with constructors that fill them as
 * all white, as one colour, or as four given colours.
 */
namespace TMPro {
    [System.Serializable]
    public class TMP_ColorGradient : UnityEngine.ScriptableObject {
        public UnityEngine.Color topLeft;
        public UnityEngine.Color topRight;
        public UnityEngine.Color bottomLeft;
        public UnityEngine.Color bottomRight;

        /// <summary>
        /// Unity's ScriptableObject.CreateInstance runs this parameterless constructor, so a fresh
        /// instance starts white.
        /// </summary>
        public TMP_ColorGradient() {
            UnityEngine.Color c = UnityEngine.Color.white;
            topLeft = c;
            topRight = c;
            bottomLeft = c;
            bottomRight = c;
        }

        public TMP_ColorGradient(UnityEngine.Color color) {
            topLeft = color;
            topRight = color;
            bottomLeft = color;
            bottomRight = color;
        }

        /// <summary>
        /// Arguments run top-left, top-right, bottom-left, bottom-right, in the same order as the
        /// fields.
        /// </summary>
        public TMP_ColorGradient(UnityEngine.Color color0, UnityEngine.Color color1, UnityEngine.Color color2, UnityEngine.Color color3) {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }
}
