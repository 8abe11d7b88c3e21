/*
 * Native-only Android keyboard wrapper with no engine fallback. Every property except fontColor
 * and wasCanceled calls a method on the current Unity player activity through JNI. The
 * eight-argument Open shows the soft input, while the positioned Open only creates or returns the
 * shared instance. Because the state is held on the Java side, the properties reflect whatever the
 * activity reports, whichever overload was called.
 */
using UnityEngine;
 
public class QKeyboard {

  
    /// <summary>
    /// Lazily created singleton returned by both Open overloads.
    /// </summary>
    private static QKeyboard instance;
    /// <summary>
    /// Only stored and returned by fontColor; nothing here sends it to the activity.
    /// </summary>
    private Color mFontColor;

    /// <summary>
    /// Ignores all of its arguments and shows nothing; it only ensures the instance exists and
    /// returns it.
    /// </summary>
    public static QKeyboard Open(float x, float y, float width, int fontSize, string holder, string text, int keyboardType, float anchorHorizontal, float anchorVertical)
    {    
        if (instance == null)
        {
            instance = new QKeyboard();
        }
        return instance;
    }


    /// <summary>
    /// There is no type check here: keyboardtype is always forwarded as the last argument, while
    /// type, correction, multiline, alert and placeholder are replaced by fixed values.
    /// </summary>
    public static QKeyboard Open(string initialText, int type,bool correction, bool multiline, bool secure, bool alert, string placeholder, int keyboardtype)
    {    
        if (instance == null)
        {
            instance = new QKeyboard();
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call( "showSoftInput", new object[]
            {
                initialText,0,false,false,secure,false,string.Empty,keyboardtype
            } );
       
        return instance;
    }

    public void SetPosition( float x, float y)
    {

    }

    public static void SetUIScreenSize()
    {

    }

    public bool active
    {
        get
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return currentActivity.Call<bool>( "qdkeyboardIsActive" );
        }
        set
        {
            // Only closing is forwarded, by passing false to qdkeyboardSetActive; setting true is
            // ignored.
            if (value == false)
            {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call( "qdkeyboardSetActive", value );	
            }
        }
    }

    public bool wasCanceled
    {
        // No cancel state is queried, so this always reports not canceled.
        get { return false;}
    }

    public Color fontColor
    {
        get
        {
            return this.mFontColor;
        }
        set
        {
            this.mFontColor = value;
        }
    }

    public int akeyboardheight
    {
        get
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return currentActivity.Call<int>( "qdKeyboardGetHeight" );
        }
    }


    public bool done
    {
        get
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return currentActivity.Call<bool>( "qdkeyboardIsDone" );
        }
    }


    public string text
    {
        get
        {
            // Each access creates new Java proxies for the class and the activity, so reading text
            // every frame repeats this lookup.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return currentActivity.Call<string>( "qdkeyboardGetText" );
        }
        set
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call( "qdkeyboardSetText", value );
        }
    }


}
