/*
 * Calls Java methods on the running Android activity through raw JNI and keeps a country-code
 * lookup table. Each wrapper attaches the calling thread and reads UnityPlayer.currentActivity. It
 * then looks up a method by name and JNI signature on the class at m_szPackageName and calls it
 * only when the activity is an instance of that class; otherwise it returns a fixed fallback or
 * does nothing. GetNationCode combines GetCountry with the table built by CreateNationCode, so
 * CreateNationCode must run first. SetInAppInit and GetInAppInitResult share one static string.
 */
using UnityEngine;
using System.Collections;

public class AndroidManager
{
    /// <summary>
    /// Stays null until CreateNationCode runs. Keys are the country strings GetNationCode looks up,
    /// and values are Define constants that GetNationCode unboxes as int.
    /// </summary>
    public static Hashtable m_mapNationCode;

    /// <summary>
    /// Starts empty and is written only by SetInAppInit, so GetInAppInitResult returns an empty
    /// string until that has been called.
    /// </summary>
    public static string m_strInAppInit = string.Empty;

    /// <summary>
    /// Class path in slash-separated form, as FindClass expects. Every wrapper resolves its Java
    /// method on this class and checks the current activity against it.
    /// </summary>
    static string m_szPackageName = "com/calbevia/BobsleighXFree/BobsleighXActivity";
    /// <summary>
    /// Calls the Java no-argument void method StartActivity on the current activity; when the
    /// activity is not an instance of m_szPackageName, nothing happens.
    /// </summary>
    public static void StartActivity()
    {
        // JNI calls need the calling thread attached to the Java VM; attaching a thread that is
        // already attached has no effect, so each wrapper can do this on every call.
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        // The descriptor Landroid/app/Activity; selects the static currentActivity field, which
        // holds the activity object that all calls below are made on.
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        // "()V" means no arguments and a void return; GetMethodID resolves an instance method, so
        // the call must go through an object, here the activity.
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "StartActivity", "()V");

        // Guards the call: if the running activity is not the expected class, the method ID does
        // not belong to it, so the call is skipped.
        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            // The Java method declares no parameters, so the single default element of this array
            // is not read.
            jvalue[] parameters = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Returns the string from the Java GetCountry method, or an empty string when the activity is
    /// not of the expected class. GetNationCode uses the result as a key into m_mapNationCode.
    /// </summary>
    public static string GetCountry()
    {
        // This starting value is replaced on both branches below, so it is never returned.
        string szRt = m_szPackageName;
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        // The "()Ljava/lang/String;" signature means the call returns a Java string reference,
        // read with CallObjectMethod.
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "GetCountry", "()Ljava/lang/String;");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            System.IntPtr szGetString = AndroidJNI.CallObjectMethod(obj_Activity, method_external, parameters);
            // GetStringUTFChars converts the returned Java string reference into a managed C#
            // string.
            szRt = AndroidJNI.GetStringUTFChars(szGetString);
        }
        else
        {
            szRt = string.Empty;
        }

        return szRt;
    }

    /// <summary>
    /// Returns the Java GetDeviceID result. When the guard fails, it returns the literal
    /// "GetDeviceID" rather than an empty string.
    /// </summary>
    public static string GetDeviceID()
    {
        // Fallback kept when the activity is not of the expected class; callers receive this
        // literal text in that case.
        string szRt = "GetDeviceID";
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "GetDeviceID", "()Ljava/lang/String;");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            System.IntPtr szGetString = AndroidJNI.CallObjectMethod(obj_Activity, method_external, parameters);
            szRt = AndroidJNI.GetStringUTFChars(szGetString);
        }
        return szRt;
    }
    /// <summary>
    /// Returns the Java GetMacAddress result. When the guard fails, it returns the literal
    /// "GetMacAddress".
    /// </summary>
    public static string GetMacAddress()
    {
        string szRt = "GetMacAddress";
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "GetMacAddress", "()Ljava/lang/String;");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            System.IntPtr szGetString = AndroidJNI.CallObjectMethod(obj_Activity, method_external, parameters);
            szRt = AndroidJNI.GetStringUTFChars(szGetString);
        }
        return szRt;
    }

    /// <summary>
    /// Returns the Java GetPhoneNumber result. When the guard fails, it returns the literal
    /// "GetPhoneNumber".
    /// </summary>
    public static string GetPhoneNumber()
    {
        string szRt = "GetPhoneNumber";
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "GetPhoneNumber", "()Ljava/lang/String;");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            System.IntPtr szGetString = AndroidJNI.CallObjectMethod(obj_Activity, method_external, parameters);
            szRt = AndroidJNI.GetStringUTFChars(szGetString);
        }
        return szRt;
    }

    /// <summary>
    /// Returns the Java GetAndroidID result. Like GetCountry, it returns an empty string when the
    /// activity is not of the expected class.
    /// </summary>
    public static string GetAndroidID()
    {
        // Replaced on both branches, so this starting value never reaches the caller.
        string szRt = m_szPackageName;
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "GetAndroidID", "()Ljava/lang/String;");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            System.IntPtr szGetString = AndroidJNI.CallObjectMethod(obj_Activity, method_external, parameters);
            szRt = AndroidJNI.GetStringUTFChars(szGetString);
        }
        else
        {
            szRt = string.Empty;
        }
        return szRt;
    }

    /// <summary>
    /// Reads a float from the Java getX method (signature "()F", no arguments, float return); it
    /// yields 100.0f when the guard fails.
    /// </summary>
    public static float GetXValue()
    {
        // Fallback returned when the activity is not of the expected class, so callers cannot tell
        // a real 100.0f from a skipped call.
        float fRt = 100.0f;
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "getX", "()F");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            // CallFloatMethod must match the F return type in the signature; a different
            // Call*Method variant would misread the value.
            fRt = AndroidJNI.CallFloatMethod(obj_Activity, method_external, parameters);
        }
        return fRt;
    }

    /// <summary>
    /// Same as GetXValue but calls getY; it falls back to 100.0f.
    /// </summary>
    public static float GetYValue()
    {
        float fRt = 100.0f;
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "getY", "()F");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            fRt = AndroidJNI.CallFloatMethod(obj_Activity, method_external, parameters);
        }
        return fRt;
    }
    /// <summary>
    /// Same as GetXValue but calls getZ; it falls back to 100.0f.
    /// </summary>
    public static float GetZValue()
    {
        float fRt = 100.0f;
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "getZ", "()F");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            fRt = AndroidJNI.CallFloatMethod(obj_Activity, method_external, parameters);
        }
        return fRt;
    }
    /// <summary>
    /// Calls the no-argument void Java method startVibrator on the activity when the guard passes.
    /// </summary>
    public static void StartVibrator()
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "startVibrator", "()V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Calls the no-argument void Java method stopVibrator on the activity when the guard passes.
    /// </summary>
    public static void StopVibrator()
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "stopVibrator", "()V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Calls the no-argument void Java method setSOSVibrator on the activity when the guard passes.
    /// </summary>
    public static void SetSOSVibrator()
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "setSOSVibrator", "()V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Passes nMilliSeconds as the single int argument of setTimeVibrator, whose signature is
    /// "(I)V". The value is forwarded unchanged, with no range check on this side.
    /// </summary>
    public static void SetTimeVibrator(int nMilliSeconds)
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "setTimeVibrator", "(I)V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            parameters[0].i = nMilliSeconds;
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Forwards six ints to setPatternVibrator "(IIIIII)V" in argument order. For example,
    /// SetPatternVibrator(1,2,3,4,5,6) fills parameters[0] to [5] with 1 to 6.
    /// </summary>
    public static void SetPatternVibrator(int n1St, int n2nd, int n3th, int n4th, int n5th, int n6th)
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "setPatternVibrator", "(IIIIII)V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[6];
            parameters[0].i = n1St;
            parameters[1].i = n2nd;
            parameters[2].i = n3th;
            parameters[3].i = n4th;
            parameters[4].i = n5th;
            parameters[5].i = n6th;
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }

    /// <summary>
    /// Builds a new table on each call, replacing any earlier one. It has one hundred entries, and
    /// the trailing comments number them 0 to 99 in insertion order. Hashtable.Add throws
    /// ArgumentException on a duplicate key, so each key may appear only once. Keys such as "52"
    /// and "72" are digit strings, so a two-letter country string never matches them.
    /// </summary>
    public static void CreateNationCode()
    {
        m_mapNationCode = new Hashtable();

        // Each value is boxed when stored; GetNationCode later unboxes it as int, so the stored
        // value's type must be int.
        m_mapNationCode.Add("GN", Define.NATION_CODE_GN);       // 0
        m_mapNationCode.Add("GR", Define.NATION_CODE_GR);       // 1
        m_mapNationCode.Add("ZA", Define.NATION_CODE_ZA);       // 2
        m_mapNationCode.Add("NL", Define.NATION_CODE_NL);       // 3
        m_mapNationCode.Add("NO", Define.NATION_CODE_NO);       // 4
        m_mapNationCode.Add("NZ", Define.NATION_CODE_NZ);       // 5
        m_mapNationCode.Add("NI", Define.NATION_CODE_NI);       // 6
        m_mapNationCode.Add("TW", Define.NATION_CODE_TW);       // 7
        m_mapNationCode.Add("KR", Define.NATION_CODE_KR);       // 8
        m_mapNationCode.Add("DK", Define.NATION_CODE_DK);       // 9
        m_mapNationCode.Add("DE", Define.NATION_CODE_DE);       // 10
        m_mapNationCode.Add("LV", Define.NATION_CODE_LV);       // 11
        m_mapNationCode.Add("RU", Define.NATION_CODE_RU);       // 12
        m_mapNationCode.Add("RO", Define.NATION_CODE_RO);       // 13
        m_mapNationCode.Add("LU", Define.NATION_CODE_LU);           // 14
        m_mapNationCode.Add("LT", Define.NATION_CODE_LT);       // 15
        m_mapNationCode.Add("MX", Define.NATION_CODE_MX);       // 16
        m_mapNationCode.Add("MT", Define.NATION_CODE_MT);       // 17

        m_mapNationCode.Add("US", Define.NATION_CODE_US);       // 18
        m_mapNationCode.Add("BE", Define.NATION_CODE_BE);       // 19
        m_mapNationCode.Add("BG", Define.NATION_CODE_BG);       // 20
        m_mapNationCode.Add("BR", Define.NATION_CODE_BR);       // 21
        m_mapNationCode.Add("SR", Define.NATION_CODE_SR);       // 22
        m_mapNationCode.Add("SN", Define.NATION_CODE_SN);       // 23
        m_mapNationCode.Add("SE", Define.NATION_CODE_SE);       // 24
        m_mapNationCode.Add("CH", Define.NATION_CODE_CH);       // 25
        m_mapNationCode.Add("ES", Define.NATION_CODE_ES);       // 26
        m_mapNationCode.Add("SK", Define.NATION_CODE_SK);       // 27
        m_mapNationCode.Add("SI", Define.NATION_CODE_SI);       // 28
        m_mapNationCode.Add("SG", Define.NATION_CODE_SG);       // 29
        m_mapNationCode.Add("AR", Define.NATION_CODE_AR);       // 30
        m_mapNationCode.Add("MG", Define.NATION_CODE_MG);       // 31
        m_mapNationCode.Add("IE", Define.NATION_CODE_IE);       // 32
        m_mapNationCode.Add("EE", Define.NATION_CODE_EE);       // 33
        m_mapNationCode.Add("GB", Define.NATION_CODE_GB);       // 34
        m_mapNationCode.Add("AU", Define.NATION_CODE_AU);       // 35
        m_mapNationCode.Add("AT", Define.NATION_CODE_AT);       // 36
        m_mapNationCode.Add("PH", Define.NATION_CODE_PH);       // 37
        m_mapNationCode.Add("IL", Define.NATION_CODE_IL);       // 38
        m_mapNationCode.Add("IT", Define.NATION_CODE_IT);       // 39

        m_mapNationCode.Add("IN", Define.NATION_CODE_IN);       // 40
        m_mapNationCode.Add("JP", Define.NATION_CODE_JP);       // 41
        m_mapNationCode.Add("CZ", Define.NATION_CODE_CZ);       // 42
        m_mapNationCode.Add("CM", Define.NATION_CODE_CM);       // 43
        m_mapNationCode.Add("CA", Define.NATION_CODE_CA);       // 44
        m_mapNationCode.Add("KE", Define.NATION_CODE_KE);       // 45
        m_mapNationCode.Add("CI", Define.NATION_CODE_CI);       // 46
        m_mapNationCode.Add("TH", Define.NATION_CODE_TH);       // 47
        m_mapNationCode.Add("PT", Define.NATION_CODE_PT);       // 48
        m_mapNationCode.Add("PL", Define.NATION_CODE_PL);       // 49
        m_mapNationCode.Add("FR", Define.NATION_CODE_FR);       // 50
        m_mapNationCode.Add("FI", Define.NATION_CODE_FI);       // 51
        m_mapNationCode.Add("52", Define.NATION_CODE_52);       // 52  
        m_mapNationCode.Add("HU", Define.NATION_CODE_HU);       // 53
        m_mapNationCode.Add("HK", Define.NATION_CODE_HK);       // 54
        m_mapNationCode.Add("CN", Define.NATION_CODE_CN);       // 55  

        m_mapNationCode.Add("AL", Define.NATION_CODE_AL);       // 56
        m_mapNationCode.Add("BS", Define.NATION_CODE_BS);       // 57
        m_mapNationCode.Add("BH", Define.NATION_CODE_BH);       // 58
        m_mapNationCode.Add("BO", Define.NATION_CODE_BO);       // 59
        m_mapNationCode.Add("BW", Define.NATION_CODE_BW);       // 60  
        m_mapNationCode.Add("CF", Define.NATION_CODE_CF);       // 61
        m_mapNationCode.Add("CL", Define.NATION_CODE_CL);       // 62
        m_mapNationCode.Add("CO", Define.NATION_CODE_CO);       // 63
        m_mapNationCode.Add("CR", Define.NATION_CODE_CR);       // 64
        m_mapNationCode.Add("HR", Define.NATION_CODE_HR);       // 65
        m_mapNationCode.Add("DM", Define.NATION_CODE_DM);       // 66
        m_mapNationCode.Add("DO", Define.NATION_CODE_DO);       // 67
        m_mapNationCode.Add("EC", Define.NATION_CODE_EC);       // 68
        m_mapNationCode.Add("EG", Define.NATION_CODE_EG);       // 69
        m_mapNationCode.Add("SV", Define.NATION_CODE_SV);       // 70
        m_mapNationCode.Add("GT", Define.NATION_CODE_GT);       // 71
        m_mapNationCode.Add("72", Define.NATION_CODE_72);       // 72
        m_mapNationCode.Add("HN", Define.NATION_CODE_HN);       // 73

        m_mapNationCode.Add("ID", Define.NATION_CODE_ID);       // 74
        m_mapNationCode.Add("JM", Define.NATION_CODE_JM);       // 75
        m_mapNationCode.Add("JO", Define.NATION_CODE_JO);       // 76
        m_mapNationCode.Add("KW", Define.NATION_CODE_KW);       // 77
        m_mapNationCode.Add("78", Define.NATION_CODE_78);       // 78
        m_mapNationCode.Add("79", Define.NATION_CODE_79);       // 79
        m_mapNationCode.Add("MY", Define.NATION_CODE_MY);       // 80
        m_mapNationCode.Add("MA", Define.NATION_CODE_MA);       // 81
        m_mapNationCode.Add("MZ", Define.NATION_CODE_MZ);       // 82
        m_mapNationCode.Add("83", Define.NATION_CODE_83);       // 83
        m_mapNationCode.Add("NG", Define.NATION_CODE_NG);       // 84
        m_mapNationCode.Add("OM", Define.NATION_CODE_OM);       // 85
        m_mapNationCode.Add("PA", Define.NATION_CODE_PA);       // 86
        m_mapNationCode.Add("PY", Define.NATION_CODE_PY);       // 87
        m_mapNationCode.Add("PE", Define.NATION_CODE_PE);       // 88
        m_mapNationCode.Add("QA", Define.NATION_CODE_QA);       // 89
        m_mapNationCode.Add("SA", Define.NATION_CODE_SA);       // 90

        m_mapNationCode.Add("91", Define.NATION_CODE_91);       // 91
        m_mapNationCode.Add("92", Define.NATION_CODE_92);       // 92
        m_mapNationCode.Add("TR", Define.NATION_CODE_TR);       // 93
        m_mapNationCode.Add("YU", Define.NATION_CODE_YU);       // 94
        m_mapNationCode.Add("VN", Define.NATION_CODE_VN);       // 95
        m_mapNationCode.Add("96", Define.NATION_CODE_96);       // 96
        m_mapNationCode.Add("97", Define.NATION_CODE_97);       // 97
        m_mapNationCode.Add("98", Define.NATION_CODE_98);       // 98
        // "UN" is also the key GetNationCode uses off Android, and Define.NATION_CODE_UN is its
        // fallback for unknown keys.
        m_mapNationCode.Add("UN", Define.NATION_CODE_UN);       // 99
    }
    /// <summary>
    /// Chooses a country key and maps it through m_mapNationCode. The key is "KR" in the editor,
    /// the GetCountry result on an Android player, and "UN" on other platforms. It throws
    /// NullReferenceException if CreateNationCode has not run, because the table is still null.
    /// </summary>
    public static uint GetNationCode()
    {
        // Starting value that both branches below overwrite.
        string szCountry = "UN";
        if (Application.isEditor == false)
        {
            // GetCountry uses JNI, so it is called only when the platform is Android; other
            // players use "UN".
            szCountry = (Application.platform == RuntimePlatform.Android) ? GetCountry() : "UN";
        }
        else
            szCountry = "KR";

        // A missing key falls back to Define.NATION_CODE_UN. For example, when GetCountry returns
        // an empty string, ContainsKey is false and the UN code is returned; for "KR", the boxed
        // Define.NATION_CODE_KR is unboxed to int, then converted to uint.
        return (uint)((m_mapNationCode.ContainsKey(szCountry) == true) ? (int)m_mapNationCode[szCountry] : Define.NATION_CODE_UN);
    }
    /// <summary>
    /// Passes nKind unchanged as the single int argument of setInstallPage "(I)V" when the guard
    /// passes.
    /// </summary>
    public static void SetInstallPage(int nKind)
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "setInstallPage", "(I)V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            parameters[0].i = nKind;
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Passes nPoint unchanged as the single int argument of buyPoint "(I)V". It returns nothing,
    /// so no outcome of the purchase is reported through this call.
    /// </summary>
    public static void BuyPoint(int nPoint)
    {
        AndroidJNI.AttachCurrentThread();
        System.IntPtr class_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(class_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        System.IntPtr obj_Activity = AndroidJNI.GetStaticObjectField(class_UnityPlayer, field_currentActivity);


        System.IntPtr class_external = AndroidJNI.FindClass(m_szPackageName);
        System.IntPtr method_external = AndroidJNI.GetMethodID(class_external, "buyPoint", "(I)V");

        if (AndroidJNI.IsInstanceOf(obj_Activity, class_external))
        {
            jvalue[] parameters = new jvalue[1];
            parameters[0].i = nPoint;
            AndroidJNI.CallVoidMethod(obj_Activity, method_external, parameters);
        }
    }
    /// <summary>
    /// Overwrites the stored string, so only the most recent value is kept for GetInAppInitResult.
    /// </summary>
    public static void SetInAppInit(string strResult)
    {
        m_strInAppInit = strResult;
    }

    /// <summary>
    /// Returns the last value given to SetInAppInit, or an empty string if it was never called.
    /// </summary>
    public static string GetInAppInitResult()
    {
        return m_strInAppInit;
    }
}
