/*
 * Checks a TMPNGUIAdapter label used through IInputable: which text it reports as processed, which
 * character index a point hits, the caret and selection quads that PrintOverlay builds, and which
 * glyphs the font offers. InputLabel makes each label size itself to its text, and IndexAt takes
 * points in the label's own space. So every expected position follows from glyph sizes: the
 * label's widest line, of n 15-wide glyphs, spans x -7.5n to 7.5n, and lines are 30 tall around
 * the middle. Overlay quads are read from UIGeometry vertices in the order top left, bottom left,
 * bottom right, top right.
 */
using nk;
using UnityEngine;
using Xunit;

public class InputTests
{
    /// <summary>An inputable label that takes the size of its text: 30 tall lines, 15 wide glyphs.</summary>
    static TMPNGUIAdapter InputLabel(string text, NGUIText.Alignment alignment)
    {
        var label = Scene.Label("");
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.alignment = alignment;
        // Input is turned on before the text is set, because processedText follows the text only
        // while inputable is true, as the first test shows.
        label.inputable = true;
        ((IInputable)label).text = text;
        return label;
    }

    static int IndexAt(IInputable input, float x, float y)
    {
        // The point is moved from the label's local space to world space here, so expected indices
        // stay the same wherever the label is placed.
        return input.GetCharacterIndexAtPosition(input.transform.TransformPoint(new Vector3(x, y)), false);
    }

    [Fact]
    public void ProcessedTextFollowsOnlyWhileInputable()
    {
        var label = InputLabel("a<b>c\nd", NGUIText.Alignment.Left);
        // With input on, encoding is off, so the markup in the text stays in processedText exactly
        // as typed.
        Assert.False(label.supportEncoding);
        Assert.Equal("a<b>c\nd", label.processedText);
        label.inputable = false;
        label.text = "x";
        // While inputable is false, new text leaves processedText at its last input value.
        Assert.Equal("a<b>c\nd", label.processedText);
        label.inputable = true;
        label.text = "y";
        Assert.Equal("y", label.processedText);
        // Once the label is destroyed, writes to its TextMeshPro component no longer reach
        // processedText.
        Object.Destroy(label);
        label.textMeshPro.text = "z";
        Assert.Equal("y", label.processedText);
    }

    [Fact]
    public void HitTestOnALabelAwayFromTheOrigin()
    {
        var label = InputLabel("abc", NGUIText.Alignment.Left);
        label.transform.localPosition = new Vector3(40, 20);
        // In the label's own space 'b' spans x -7.5 to 7.5, and the line's middle is y 0.
        Assert.Equal(2, IndexAt(label, 5, 0));
        // x -5 is left of b's middle at 0, so the nearer stop is the one before b, index 1; x 5
        // lies right of that middle and gives 2.
        Assert.Equal(1, IndexAt(label, -5, 0));
        // Centred, spaces get no stop: e spans 52.5 to 67.5.
        label.alignment = NGUIText.Alignment.Center;
        label.text = "a b c d e";
        // Nine glyphs span -67.5 to 67.5, and x 63 is past e's middle at 60, so the index is 9,
        // after the last character.
        Assert.Equal(9, IndexAt(label, 63, 0));
        label.text = "";
        Assert.Equal(0, IndexAt(label, 5, 0));
        label.text = "abc";
        label.textMeshPro.font = null;
        // With no font there is nothing to hit, and the index falls back to 0 as it does for empty
        // text.
        Assert.Equal(0, IndexAt(label, 5, 0));
    }

    [Fact]
    public void RightAlignedLine()
    {
        var label = InputLabel("abc", NGUIText.Alignment.Right);
        Assert.Equal(2, IndexAt(label, 5, 0));
        var highlight = new UIGeometry();
        ((IInputable)label).PrintOverlay(0, 2, null, highlight, Color.white, Color.white);
        // The selection runs from a's left edge at -22.5 to b's right edge at 7.5, and each end is
        // widened by 1.
        Assert.Equal((-23.5f, 8.5f), (highlight.verts[0].x, highlight.verts[2].x));
        // "ab c": the space's stop is 0 to 15, left of c's.
        label.text = "ab c";
        // In the 60-wide line, x 5 is nearer the space's left stop at 0 than its right stop at 15,
        // so the index is 2, before the space.
        Assert.Equal(2, IndexAt(label, 5, 0));
    }

    [Fact]
    public void SpaceAfterALineBreak()
    {
        // "b c" is the second line: b from -22.5, the space from -7.5, c from 7.5; its middle is y -15.
        var label = InputLabel("a\nb c", NGUIText.Alignment.Left);
        // Counting the newline, the space is index 3; x 3 is past its middle at 0, so the index is
        // 4, the stop before c.
        Assert.Equal(4, IndexAt(label, 3, -15));
        var caret = new UIGeometry();
        ((IInputable)label).PrintOverlay(4, 4, caret, null, Color.white, Color.white);
        // The caret's top-left vertex sits 1 left of c's start at 7.5, at the top of the second
        // line, y 0.
        Assert.Equal(new Vector3(6.5f, 0), caret.verts[0]);
    }

    [Fact]
    public void CaretAndSelectionOnTheirLine()
    {
        var label = InputLabel("abcd", NGUIText.Alignment.Left);
        IndexAt(label, 0, 0);
        var caret = new UIGeometry();
        var highlight = new UIGeometry();
        ((IInputable)label).PrintOverlay(1, 3, caret, highlight, Color.white, new Color(0, 0, 1, 0.5f));
        // The line spans y -15 to 15; characters start at x -30, 15 apart.
        Assert.Equal(new[] { new Vector3(14, 15), new Vector3(14, -15), new Vector3(16, -15), new Vector3(16, 15) }, caret.verts.buffer[..4]);
        // The selection runs from b's start at -15 to d's start at 15, widened by 1 on each side;
        // the caret above is 2 wide around the stop at the selection's end, x 15.
        Assert.Equal(new[] { new Vector3(-16, 15), new Vector3(-16, -15), new Vector3(16, -15), new Vector3(16, 15) }, highlight.verts.buffer[..4]);
        // The selection colour's 0.5 alpha becomes 127.5 on the 0 to 255 scale and is stored as
        // 128.
        Assert.Equal((byte)128, highlight.cols[0].a);
        label.text = "";
        ((IInputable)label).PrintOverlay(0, 0, caret, highlight, Color.white, Color.white);
        // With empty text, neither the caret nor the selection gets any vertices.
        Assert.Equal((0, 0), (caret.verts.size, highlight.verts.size));
    }

    [Fact]
    public void CaretAfterTheLastCharacterOfTwoLines()
    {
        var label = InputLabel("ab\ncd", NGUIText.Alignment.Left);
        IndexAt(label, 0, 0);
        var caret = new UIGeometry();
        ((IInputable)label).PrintOverlay(5, 5, caret, null, Color.white, Color.white);
        // Both lines are 30 wide, so d ends at x 15; the caret is 2 wide around that stop and
        // spans only the second line, y 0 to -30.
        Assert.Equal(new[] { new Vector3(14, 0), new Vector3(14, -30), new Vector3(16, -30), new Vector3(16, 0) }, caret.verts.buffer[..4]);
    }

    [Fact]
    public void GlyphsOfTheFont()
    {
        IInputable label = InputLabel("abc", NGUIText.Alignment.Left);
        Assert.True(label.GlyphAvailable('A'));
        // The font in use lacks the accented letter until the label switches to a dynamic font.
        Assert.False(label.GlyphAvailable('\u00e9'));
        ((TMPNGUIAdapter)label).textMeshPro.isUsingDynamicFont = true;
        Assert.True(label.GlyphAvailable('\u00e9'));
    }
}
