/*
 * Static helpers that reach Android Java code through Unity's JNI bridge. They read the OS SDK
 * level, network state, device locale and store and leaderboard identifiers from a native helper
 * class, make two native callouts that return nothing, and open a share sheet for a screenshot.
 * Most methods check for the Android platform first and return a fallback (false, an empty string
 * or a fixed message) or do nothing elsewhere, so on other platforms they never touch the bridge.
 * mGetSDKLevel makes no platform check, and ShareScreenshot checks only for the editor.
 */
using UnityEngine;

public class clAndroidTools : MonoBehaviour
{
    public clAndroidTools()
    {
    }

    ///<summary>
    ///Devuelbe el nivle del SDK que tiene este dispositivo ...
    ///</summary>
    public static int mGetSDKLevel()
    {
        // Reads the static int android.os.Build.VERSION.SDK_INT through raw JNI; "$" names the
        // nested VERSION class and "I" is the JNI signature for int.
        var clazz = AndroidJNI.FindClass("android.os.Build$VERSION");
        var fieldID = AndroidJNI.GetStaticFieldID(clazz, "SDK_INT", "I");
        var SDK_INT = AndroidJNI.GetStaticIntField(clazz, fieldID);
        // The class handle is a JNI local reference; it is released here so repeated calls do not
        // pile up references.
        AndroidJNI.DeleteLocalRef(clazz);

        return SDK_INT;
    }

    ///<summary>
    ///Return if App has internet access or not
    ///Solo sirve para dispositivo android ..? 
    ///</summary>
    public static bool mIsConnected()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The native helper takes the current activity as its Context, which is read from
            // Unity's player class.
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

            AndroidJavaClass _aActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _activityContext = _aActivity.GetStatic<AndroidJavaObject>("currentActivity");

            bool _call = _aClass.CallStatic<bool>("mIsConnected", _activityContext);
            // The Java proxies are disposed once the call returns, which releases their
            // references; the result has already been copied into a plain bool.
            _activityContext.Dispose();
            _aActivity.Dispose();
            _aClass.Dispose();

            return _call;

        }
        // Off Android this reports "not connected", which is why mNoAds consults it only on
        // Android.
        return false;
    }

    ///<summary>
    ///Devuelbe el idioma del dispositivo, no la app
    ///</summary>
    public static string mGetAndroidLocaleLanguageCode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

            string _lang = string.Empty;

            _lang = _aClass.CallStatic<string>("mGetLocaleLanguageCode");


            return _lang;
        }

        // Off Android the caller gets this message text rather than an empty string, so code
        // comparing the result with a language code simply finds no match.
        return "Not on Android Platform when requesting locale";
    }

    ///<summary>
    ///Devuelbe la localizacion del dispositivo ->?
    ///</summary>
    public static string mGetAndroidLocaleCountryCode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
            string _country = string.Empty;
            _country = _aClass.CallStatic<string>("mGetLocaleCountryCode");

            return _country;
        }

        // Same fallback text as the language getter.
        return "Not on Android Platform when requesting locale";
    }

    ///<summary>
    ///Validar el producto ...
    ///</summary>
    public static string mGetProductSKU(string theSku)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

            // Passes the given SKU to the native helper and returns its reply unchanged.
            return _aClass.CallStatic<string>("mGetProductSKU", theSku);
        }

        return string.Empty;
    }

    ///<summary>
    ///Devuelve la publik key para el android ..
    ///</summary>
    public static string mGetAppPublicKey()
    {
        // Like the other getters, this returns an empty string off Android, so callers should read
        // empty as "unavailable".
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

            return _aClass.CallStatic<string>("mGetAppPublicKey");
        }

        return string.Empty;
    }

    ///<summary>
    ///Devuelve el ID del leaderboard para el googleplayservice
    ///</summary>
    public static string mGetGoogleLeaderboardID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

            // The identifier is supplied by the native helper; nothing is stored on the C# side.
            return _aClass.CallStatic<string>("mGetGoogleLeaderboardID");
        }

        return string.Empty;
    }

    ///<summary>
    ///Rellamada al FB
    ///</summary>
    public static void mCallFacebook()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
            AndroidJavaClass _aActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _activityContext = _aActivity.GetStatic<AndroidJavaObject>("currentActivity");

            // Hands the current activity to a native method and gets nothing back.
            _aClass.CallStatic("mCallFacebookCalvora", _activityContext);
        }
    }

    ///<summary>
    ///Rellamada al KetchAPP ad
    ///</summary>
    public static void mCallKetchappInterstitiel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass _aClass = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
            AndroidJavaClass _aActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _activityContext = _aActivity.GetStatic<AndroidJavaObject>("currentActivity");

            // Same pattern as mCallFacebook, but calling a different native method.
            _aClass.CallStatic("mCreateKetchappInterstitiel", _activityContext);
        }
    }

    ///<summary>
    ///Comparte captura de pantallaa las RRSS del android ...
    ///</summary>
    public static void ShareScreenshot(Texture2D screenTexture, string messageTxt, string subjectTxt)
    {
        //Take Screenshot and Save
        byte[] dataToSave = screenTexture.EncodeToPNG();

        // The file is named from the local time to the second, so two shares within the same
        // second write to the same file.
        string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        // The PNG is saved under persistentDataPath on every platform, including the editor; only
        // the share step below is skipped there.
        System.IO.File.WriteAllBytes(destination, dataToSave);

        //Attaching Screenshot and Sharing
        if (!Application.isEditor)
        {
            // Builds an ACTION_SEND intent that carries the saved file as EXTRA_STREAM plus the
            // text and subject, typed image/png, and starts it from the current activity so the
            // system offers apps that accept it.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            // Intent's builder methods return the intent itself, hence Call<AndroidJavaObject>;
            // the returned proxies are not used.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);


            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), messageTxt);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subjectTxt);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass _aActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _activityContext = _aActivity.GetStatic<AndroidJavaObject>("currentActivity");

            _activityContext.Call("startActivity", intentObject);
        }
    }
}
