/*
 * Android text input behind one object, with two paths chosen by the keyboardtype passed to Open.
 * Type 1 calls methods on the current Unity player activity through JNI, and any other type opens
 * Unity's TouchScreenKeyboard. The choice lives in a static field, so every property read follows
 * the path of the latest Open call. Before any Open the engine path is taken with no keyboard, so
 * the getters return false, an empty string or 0.
 */
using UnityEngine;
 
//android平台上的输入映射
public class QAndroidKeyboard
{
    /// <summary>
    /// Single shared instance, created on the first Open and returned by every later call. It holds
    /// no state of its own, since all state is static.
    /// </summary>
    private static QAndroidKeyboard instance = null;

    /// <summary>
    /// Path selector: 1 means the native activity path, and anything else means the engine
    /// keyboard. Each Open overwrites it.
    /// </summary>
    static int mkeyboardtype  = 0;

    /// <summary>
    /// Engine keyboard from the latest non-native Open. It stays null until then, and native opens
    /// leave it unchanged, but the properties ignore it while the type is 1.
    /// </summary>
    public static TouchScreenKeyboard mKeyboard;


    /// <summary>
    /// The type, correction, multiline, alert and placeholder arguments are not forwarded on either
    /// path. Both paths send fixed values in their place and pass through only initialText and
    /// secure, plus keyboardtype on the native path.
    /// </summary>
    public static QAndroidKeyboard Open(string initialText, int type, bool correction, bool multiline, bool secure, bool alert, string placeholder, int keyboardtype)
    {
        if (instance == null)
        {
            instance = new QAndroidKeyboard();
        }
        mkeyboardtype = keyboardtype;
        if( mkeyboardtype == 1 )
        {
            // Resolves the current activity through the UnityPlayer class's static field on every
            // call, as each native-path property below also does.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call( "showSoftInput", new object[]
            {
                initialText,0,false,false,secure,false,string.Empty,mkeyboardtype
            } );
        }
        else
        {
            // Opens with the default type, no autocorrection, a single line, no alert and an empty
            // placeholder. Each call replaces mKeyboard with the new keyboard.
            mKeyboard = TouchScreenKeyboard.Open( initialText, TouchScreenKeyboardType.Default, false, false, secure, false, string.Empty );
        }
       

        return instance;
    }

    public void SetPosition( float x, float y )
    {

    }

    public static void SetUIScreenSize()
    {

    }

    public bool active
    {
        get
        {
            if( mkeyboardtype == 1 )
            {
                AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
                return currentActivity.Call<bool>( "qdkeyboardIsActive" );
            }
            else
            {
                // A null keyboard means no non-native Open has happened yet, so the keyboard reads
                // as inactive.
                if ( mKeyboard == null ) return false;
                return mKeyboard.active;
            }
           
        }
        set
        {
            // Only closing the engine keyboard (any keyboardtype but 1) is forwarded. Setting
            // true, or any set on the native path, does nothing.
            if ( mkeyboardtype != 1 && mKeyboard != null && value == false )
            {                
                mKeyboard.active = value;
            }
        }
    }

    public bool wasCanceled
    {
        get
        {
            if( mkeyboardtype == 1 )
            {
                // The native path has no cancel query, so it always reads as not canceled.
                return false;
            }
                if ( mKeyboard != null ) return mKeyboard.wasCanceled;
                return false;
            
         } 
    }

    public int akeyboardheight
    {
        get
        {
            if( mkeyboardtype == 1 )
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                return currentActivity.Call<int>( "qdKeyboardGetHeight" );
            }
            else
            {
                // Height is only queried on the native path; the engine path reports 0.
                return 0;
            }
        }
    }

    public bool done
    {
        get
        {
            if( mkeyboardtype == 1 )
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                return currentActivity.Call<bool>( "qdkeyboardIsDone" );
            }
            else
            {
                if ( mKeyboard == null ) return false;
                return mKeyboard.done;
            }
        }
    }
   

    public string text
    {
        get
        {
            if( mkeyboardtype == 1 )
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                return currentActivity.Call<string>( "qdkeyboardGetText" );
            }
            else
            {
                if ( mKeyboard == null ) return string.Empty;
                return mKeyboard.text;
            }
        }
        set
        {
            if( mkeyboardtype == 1 )
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call( "qdkeyboardSetText", value );
            }
            else
            {
                // Before any non-native Open, mKeyboard is null and setting text does nothing.
                if ( mKeyboard != null )
                    mKeyboard.text = value;
            }
            
        }
    }


}
