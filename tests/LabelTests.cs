/*
 * Checks how TMPNGUIAdapter carries label settings over to TextMeshPro: the components it adds,
 * its own transparent quad, widget and container size, overflow modes, anchor rules, render queue
 * from depth, and the text style, colour, line and effect settings. Every test starts from
 * Scene.Label, which gives a 400 by 90 label with font size 30 and the text "Hi".
 */
using TMPro;
using UnityEngine;
using Xunit;

public class LabelTests
{
    [Fact]
    public void AddingTheLabelBringsTextMeshProAndFillsTransparentGeometry()
    {
        var label = Scene.Label("Hi");
        Assert.NotNull(label.GetComponent<TextContainer>());
        Assert.Same(label.textMeshPro, label.GetComponent<TextMeshPro>());
        Assert.Equal(4, label.geometry.verts.size);
        // The widget's own quad has alpha 0 at all four corners, so it shows nothing and the
        // visible text comes from TextMeshPro.
        Assert.Equal(new byte[] { 0, 0, 0, 0 }, new[] { label.geometry.cols[0].a, label.geometry.cols[1].a, label.geometry.cols[2].a, label.geometry.cols[3].a });
        Assert.Equal(WidgetType.TMPro, label.widgetType);
        // The widget's material is the renderer's shared material, so queue changes below reach
        // what is drawn.
        Assert.Same(label.GetComponent<MeshRenderer>().sharedMaterial, label.material);
        Assert.NotNull(label.material);
    }

    [Fact]
    public void SizeFollowsNGUIOrTheLaidOutText()
    {
        var label = Scene.Label("Hi");
        Assert.Equal(new Vector2(400, 90), label.textContainer.size);
        label.width = 200;
        label.gameObject.SendMessage("Update");
        // The text container takes the widget's size: 400 by 90 at first, then 200 once the width
        // changes and Update has run.
        Assert.Equal(new Vector2(200, 90), label.textContainer.size);

        // Glyphs of a 25 font are 12.5 wide and 25 tall.
        label.fontSize = 25;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.text = "abc\nde";
        // The widest line is three 12.5 glyphs, 37.5, which becomes a width of 38; two 25-tall
        // lines give a height of 50.
        Assert.Equal((38, 50), (label.width, label.height));
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        label.textContainer.width = 50;
        label.text = "abcdefghi";
        // Wrapped at 50, a line holds four 12.5 glyphs, so nine glyphs make three lines and a
        // height of 75, while the width keeps its earlier 38.
        Assert.Equal((38, 75), (label.width, label.height));
    }

    [Fact]
    public void OverflowModesSetTextMeshPro()
    {
        var label = Scene.Label("Hi");
        var tmp = label.textMeshPro;
        label.overflowMethod = UILabel.Overflow.ClampContent;
        // Clamping turns off auto sizing and wrapping, truncates overflow and sets no auto fit.
        Assert.Equal((false, false, TextOverflowModes.Truncate, AutoFitting.None), (tmp.enableAutoSizing, tmp.enableWordWrapping, tmp.OverflowMode, label.textContainer.autoFitting));
        label.overflowMethod = UILabel.Overflow.ShrinkContent;
        // Shrinking turns on auto sizing with a maximum of 300, ten times the label size of 30
        // (the same factor seen in StyleMapsOntoTextMeshPro), and a minimum of 150, half of it.
        Assert.Equal((true, false, 300f, 150f, AutoFitting.None), (tmp.enableAutoSizing, tmp.enableWordWrapping, tmp.fontSizeMax, tmp.fontSizeMin, label.textContainer.autoFitting));
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        Assert.Equal((false, false, TextOverflowModes.Overflow, AutoFitting.WidthAndHeight), (tmp.enableAutoSizing, tmp.enableWordWrapping, tmp.OverflowMode, label.textContainer.autoFitting));
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        // Both resize modes let text overflow; ResizeFreely fits width and height without
        // wrapping, and ResizeHeight wraps and fits only the height.
        Assert.Equal((false, true, TextOverflowModes.Overflow, AutoFitting.Height), (tmp.enableAutoSizing, tmp.enableWordWrapping, tmp.OverflowMode, label.textContainer.autoFitting));
    }

    [Fact]
    public void AnchorsThatUpdateEveryFrameAndResizeModesExcludeEachOther()
    {
        var label = Scene.Label("Hi");
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        label.anchorType = UIRect.AnchorType.Unified;
        label.gameObject.SendMessage("Update");
        // A resize mode does not survive unified anchors once Update runs, and the label falls
        // back to shrinking.
        Assert.Equal(UILabel.Overflow.ShrinkContent, label.overflowMethod);

        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        // Anchors update on enable by default, and then ResizeFreely is kept; only after switching
        // to updating every frame does the next Update change it to shrinking.
        Assert.Equal(UIRect.AnchorUpdate.OnEnable, label.updateAnchors);
        label.gameObject.SendMessage("Update");
        label.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
        label.gameObject.SendMessage("Update");
        Assert.Equal(UILabel.Overflow.ShrinkContent, label.overflowMethod);
    }

    [Fact]
    public void RenderQueueReachesTheTextOnUILayer()
    {
        var label = Scene.Label("Hi");
        Assert.Equal(5, label.gameObject.layer);
        // The label sits on layer 5, the UI layer, and its own draw call's renderer stays off.
        Assert.False(label.drawCall.RendererEnable());
        Assert.Equal(3000, label.material.renderQueue);
        label.depth = 4;
        // The render queue is 3000 plus the widget depth.
        Assert.Equal(3004, label.material.renderQueue);
        label.enabled = false;
        label.material.renderQueue = 0;
        label.enabled = true;
        // Re-enabling the label writes the queue from its depth again after it was changed by
        // hand.
        Assert.Equal(3004, label.material.renderQueue);
    }

    [Fact]
    public void RenderQueueGoesOnlyToTheCurrentChildren()
    {
        var label = Scene.Label("Hi");
        var icon = new GameObject("Icon");
        icon.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        icon.transform.parent = label.transform;
        label.depth = 1;
        // A child renderer gets the label's queue, 3000 plus depth 1, and the label's layer.
        Assert.Equal((3001, 5), (icon.GetComponent<MeshRenderer>().sharedMaterial.renderQueue, icon.layer));
        icon.transform.parent = null;
        label.depth = 2;
        // Once unparented, the icon keeps its old queue of 3001 while the label moves to 3002.
        Assert.Equal((3001, 3002), (icon.GetComponent<MeshRenderer>().sharedMaterial.renderQueue, label.material.renderQueue));
    }

    [Fact]
    public void StyleMapsOntoTextMeshPro()
    {
        var label = Scene.Label("Hi");
        var tmp = label.textMeshPro;
        label.fontSize = 3;
        // Label font sizes are ten times smaller than TextMeshPro sizes.
        Assert.Equal(30f, tmp.fontSize);
        tmp.fontSize = 30.5f;
        // Reading back 30.5 divides by ten and gives the whole number 3.
        Assert.Equal(3, label.fontSize);
        Assert.Equal((14f, 1f), (TMPNGUIAdapter.TMPFS2DynamicFS(300), TMPNGUIAdapter.TMPFS2DynamicFS(20)));
        label.fontStyle = FontStyle.BoldAndItalic;
        Assert.Equal(FontStyles.Bold | FontStyles.Italic, tmp.fontStyle);
        label.alignment = NGUIText.Alignment.Right;
        Assert.Equal(TextAlignmentOptions.Right, tmp.alignment);
        tmp.alignment = TextAlignmentOptions.Midline;
        // TextMeshPro's Midline reads back as Center.
        Assert.Equal(NGUIText.Alignment.Center, label.alignment);
        label.color = new Color(1, 0, 0);
        label.text = "Hello";
        label.supportEncoding = false;
        // Colour and text pass through, and turning encoding off turns off rich text.
        Assert.Equal((new Color(1, 0, 0), "Hello", false), (tmp.color, tmp.text, tmp.richText));
        label.finalAlpha = 0.5f;
        label.finalAlpha = 0.5005f;
        // The 0.5005 write leaves tmp.color with alpha exactly 0.5, and the stub's Color compares
        // channels exactly.
        Assert.Equal(new Color(1, 0, 0, 0.5f), tmp.color);
        label.gradientTop = new Color(0, 0, 1);
        label.gradientBottom = new Color(0, 1, 0);
        label.applyGradient = true;
        // The top gradient colour shows up at topRight and the bottom one at bottomLeft, with the
        // vertex gradient turned on.
        Assert.Equal((new Color(0, 0, 1), new Color(0, 1, 0), true), (tmp.colorGradient.topRight, tmp.colorGradient.bottomLeft, tmp.enableVertexGradient));
        Assert.True(label.multiLine);
        tmp.maxVisibleLines = 1;
        // Limiting TextMeshPro to one visible line reads back as a single-line label with a line
        // limit of 1.
        Assert.Equal((false, 1), (label.multiLine, label.maxLineCount));
    }

    [Fact]
    public void EffectsGoToOutlineAndUnderlay()
    {
        var label = Scene.Label("Hi");
        var tmp = label.textMeshPro;
        var red = new Color(1, 0, 0);
        label.effectColor = red;
        label.effectStyle = UILabel.Effect.Outline;
        // Outline sets an outline width of 0.2 in the effect colour, and the style reads back from
        // TextMeshPro.
        Assert.Equal((0.2f, red, UILabel.Effect.Outline), (tmp.outlineWidth, tmp.outlineColor, label.effectStyle));
        label.effectStyle = UILabel.Effect.Outline8;
        label.effectColor = Color.white;
        // Outline8 doubles the width to 0.4, and a colour set after the style still reaches the
        // outline.
        Assert.Equal((0.4f, Color.white, UILabel.Effect.Outline8), (tmp.outlineWidth, tmp.outlineColor, label.effectStyle));
        label.effectStyle = UILabel.Effect.None;
        // Setting no effect clears both the outline width and the underlay.
        Assert.Equal((0f, new Vector4(), UILabel.Effect.None), (tmp.outlineWidth, tmp.underlayVec, label.effectStyle));
    }

    [Fact]
    public void ShadowReadsBackAndTakesNewColours()
    {
        var label = Scene.Label("Hi");
        var tmp = label.textMeshPro;
        label.effectStyle = UILabel.Effect.Outline;
        label.effectStyle = UILabel.Effect.Shadow;
        Assert.Equal(UILabel.Effect.Shadow, label.effectStyle);
        // Shadow moves from outline to underlay, with the underlay set to (0.5, 0.5, 0.5, 0).
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.5f, 0), tmp.underlayVec);
        var blue = new Color(0, 0, 1);
        label.effectColor = blue;
        Assert.Equal(blue, tmp.underlayColor);
        // While the shadow is on, the effect colour goes to the underlay and not to the outline.
        Assert.NotEqual(blue, tmp.outlineColor);
    }
}
