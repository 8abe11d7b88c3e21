/*
 * Members that a label exposes so another component can place it, edit its text, map a world point
 * to a character index, fill caret and highlight geometry for a selection, and test whether a
 * character has a glyph.
 */
using UnityEngine;

namespace nk
{
    /// <summary>
    /// The label that an NGUI input field drives.
    /// </summary>
    public interface IInputable
    {
        UIWidget.Pivot pivot
        {
            get;
            set;
        }
        Transform cachedTransform
        {
            get;
        }
        Transform transform
        {
            get;
        }
        GameObject cachedGameObject
        {
            get;
        }
        UIRoot root
        {
            get;
        }
        string text
        {
            get;
            set;
        }
        int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise);
        void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor);
        bool GlyphAvailable(char ch);
    }
}
