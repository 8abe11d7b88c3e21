/*
 * Checks the two keyboard wrappers and their Open methods. When the last Open argument is 1, the
 * activity's own keyboard is used and driven through UnityPlayer.currentActivity. When it is 0 or
 * 2, an engine keyboard is opened and kept in the static mKeyboard, which the tests drive with
 * Type, PressDone and Cancel. The tests follow text both ways and the done, canceled, active and
 * height values.
 */
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class KeyboardTests
{
    [Fact]
    public void EngineKeyboard()
    {
        var keyboard = QAndroidKeyboard.Open("", 0, false, false, false, false, "", 0);
        // With the static device cleared, the returned wrapper reports inactive and empty text, so
        // its answers depend on mKeyboard.
        QAndroidKeyboard.mKeyboard = null;
        Assert.False(keyboard.active);
        Assert.Equal("", keyboard.text);

        keyboard = QAndroidKeyboard.Open("abc", 0, true, true, true, true, "hint", 0);
        var device = QAndroidKeyboard.mKeyboard;
        // The engine keyboard takes the text and the secure flag, while the reported height stays
        // 0.
        Assert.Equal(("abc", true, true, 0), (device.text, device.secure, keyboard.active, keyboard.akeyboardheight));
        keyboard.text = "abd";
        device.Type("!");
        // Text set on the wrapper replaces the device's text, and typing then appends to it.
        Assert.Equal("abd!", keyboard.text);
        device.PressDone();
        // Done closes the keyboard without counting as a cancel.
        Assert.Equal((true, false, false), (keyboard.done, keyboard.active, keyboard.wasCanceled));

        keyboard = QAndroidKeyboard.Open("x", 0, false, false, false, false, "", 0);
        QAndroidKeyboard.mKeyboard.Cancel();
        // A cancel sets wasCanceled but not done.
        Assert.Equal((false, true), (keyboard.done, keyboard.wasCanceled));

        keyboard = QAndroidKeyboard.Open("x", 0, false, false, false, false, "", 0);
        keyboard.active = false;
        // Turning the wrapper off closes the device too.
        Assert.False(QAndroidKeyboard.mKeyboard.active);
    }

    [Fact]
    public void EngineKeyboardOfAnyOtherTypeCloses()
    {
        var keyboard = QAndroidKeyboard.Open("x", 0, false, false, false, false, "", 2);
        Assert.True(QAndroidKeyboard.mKeyboard.active);
        keyboard.active = false;
        Assert.False(QAndroidKeyboard.mKeyboard.active);
    }

    [Fact]
    public void NativeKeyboardThroughQAndroidKeyboard()
    {
        var keyboard = QAndroidKeyboard.Open("abc", 0, false, false, true, false, "", 1);
        // For the activity keyboard, the height comes from UnityPlayerActivity.KeyboardHeight
        // while open and drops to 0 once done.
        Assert.Equal(("abc", true, UnityPlayerActivity.KeyboardHeight, false), (keyboard.text, keyboard.active, keyboard.akeyboardheight, keyboard.done));
        keyboard.text = "ab";
        UnityPlayer.currentActivity.Type("!");
        UnityPlayer.currentActivity.PressDone();
        Assert.Equal(("ab!", true, false, 0, false), (keyboard.text, keyboard.done, keyboard.active, keyboard.akeyboardheight, keyboard.wasCanceled));
    }

    [Fact]
    public void QKeyboardDrivesTheActivity()
    {
        var keyboard = QKeyboard.Open("abc", 0, false, false, false, false, "", 1);
        Assert.Equal(("abc", true, UnityPlayerActivity.KeyboardHeight), (keyboard.text, keyboard.active, keyboard.akeyboardheight));
        keyboard.text = "abd";
        keyboard.fontColor = new Color(1, 0, 0);
        // Text and font colour set on the wrapper are passed on to the activity.
        Assert.Equal(("abd", new Color(1, 0, 0)), (UnityPlayer.currentActivity.qdkeyboardGetText(), keyboard.fontColor));
        keyboard.active = true;
        keyboard.active = false;
        // Turning the keyboard off closes it and zeroes the height without marking it canceled.
        Assert.Equal((false, 0, false), (keyboard.active, keyboard.akeyboardheight, keyboard.wasCanceled));
        QKeyboard.Open("x", 0, false, false, false, false, "", 1);
        UnityPlayer.currentActivity.PressDone();
        Assert.True(keyboard.done);
        // The first keyboard sees done after a second Open and PressDone, and the nine-argument
        // Open returns that same object, so these Open calls share one instance.
        Assert.Same(keyboard, QKeyboard.Open(0, 0, 100, 20, "", "", 0, 0, 0));
    }
}
