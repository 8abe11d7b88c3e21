// Stand-in for the game's Android activity and the soft keyboard that it shows. Unity's bridge
// reaches it as com.unity3d.player.UnityPlayer.currentActivity. Type and PressDone are the user's
// side.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        // The height of the keyboard on screen while it is shown.
        public const int KeyboardHeight = 540;

        private string text = string.Empty;
        private bool active;
        private bool done;

        public void showSoftInput(string initialText, int type, bool correction, bool multiline, bool secure, bool alert, string placeholder, int keyboardtype)
        {
            text = initialText;
            active = true;
            done = false;
        }

        public bool qdkeyboardIsActive() { return active; }

        public void qdkeyboardSetActive(bool value) { active = value; }

        public int qdKeyboardGetHeight() { return active ? KeyboardHeight : 0; }

        public bool qdkeyboardIsDone() { return done; }

        public string qdkeyboardGetText() { return text; }

        public void qdkeyboardSetText(string value) { text = value; }

        public void Type(string typed) { text += typed; }

        public void PressDone() { done = true; active = false; }
    }
}
