// Stand-in for the Android device under Unity 4: AndroidJNI reaching the game's Java activity,
// jvalue, and Handheld. The activity answers the methods AndroidManager looks up by name: the
// country, the device's ids, the gyro (the host's tilt), the vibrator (recorded as device events)
// and billing's buyPoint, which answers unpaid through the Java side's callback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue
	{
		public int i;
	}

	/// <summary>The device's state, which the host sets and `show` prints.</summary>
	public static class Device
	{
		public static string Country = "US";
		public static string DeviceId = "000000000000000";
		public static string MacAddress = "00:00:00:00:00:00";
		public static string PhoneNumber = string.Empty;
		public static string AndroidId = "0000000000000000";
		public static Vector3 Tilt;
		public static readonly List<string> Events = new List<string>();
		static bool s_paidForTest;

		internal static void Reset()
		{
			Tilt = Vector3.zero;
			Events.Clear();
			s_paidForTest = false;
		}

		/// <summary>For a test's own call only: the store approves the next purchase.</summary>
		public static void ApproveNextPurchaseForTest()
		{
			s_paidForTest = true;
		}

		internal static void BuyPoint(int point)
		{
			Events.Add("buyPoint " + point);
			// The store answers through the Java side's UnitySendMessage, in a later frame:
			// 0 approved, 2 failed. Nothing here approves a purchase but a test's own call.
			string answer = s_paidForTest ? "0#Approved" : "2#Not_Approved";
			s_paidForTest = false;
			Player.Post(delegate
			{
				GameObject target = GameObject.Find("CourseManager");
				if (target)
					target.SendMessage("PurchaseComplete", answer);
			});
		}
	}

	public static class AndroidJNI
	{
		const string PlayerClass = "com/unity3d/player/UnityPlayer";
		static readonly List<object> s_handles = new List<object> { null };
		static readonly IntPtr s_activity = Handle("activity");

		static IntPtr Handle(object value)
		{
			int index = s_handles.IndexOf(value);
			if (index < 0)
			{
				s_handles.Add(value);
				index = s_handles.Count - 1;
			}
			return new IntPtr(index);
		}

		static object Value(IntPtr handle)
		{
			int index = handle.ToInt32();
			return index > 0 && index < s_handles.Count ? s_handles[index] : null;
		}

		public static int AttachCurrentThread() { return 0; }

		// As in JNI, a class is named with '/' between its package's parts; a dotted name finds none.
		public static IntPtr FindClass(string name) { return name.Contains(".") ? IntPtr.Zero : Handle("class:" + name); }

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle("field:" + name); }

		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
		{
			return (string)Value(clazz) == "class:" + PlayerClass && (string)Value(fieldID) == "field:currentActivity" ? s_activity : IntPtr.Zero;
		}

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return Handle("method:" + name); }

		// The activity is an instance of the game's own activity class, whatever its name, and not
		// of the engine's player class.
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
		{
			string cls = Value(clazz) as string;
			return obj == s_activity && cls != null && cls.StartsWith("class:") && cls != "class:" + PlayerClass;
		}

		static string Method(IntPtr obj, IntPtr methodID)
		{
			if (obj != s_activity)
				throw new ArgumentException("not an object of this device");
			return ((string)Value(methodID)).Substring("method:".Length);
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			switch (Method(obj, methodID))
			{
			case "GetCountry": return Handle("string:" + Device.Country);
			case "GetDeviceID": return Handle("string:" + Device.DeviceId);
			case "GetMacAddress": return Handle("string:" + Device.MacAddress);
			case "GetPhoneNumber": return Handle("string:" + Device.PhoneNumber);
			case "GetAndroidID": return Handle("string:" + Device.AndroidId);
			}
			throw new MissingMethodException("activity", Method(obj, methodID));
		}

		public static string GetStringUTFChars(IntPtr str)
		{
			return ((string)Value(str)).Substring("string:".Length);
		}

		public static float CallFloatMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			switch (Method(obj, methodID))
			{
			case "getX": return Device.Tilt.x;
			case "getY": return Device.Tilt.y;
			case "getZ": return Device.Tilt.z;
			}
			throw new MissingMethodException("activity", Method(obj, methodID));
		}

		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			string method = Method(obj, methodID);
			switch (method)
			{
			case "buyPoint":
				Device.BuyPoint(args[0].i);
				break;
			default:
				string line = method;
				if (method.StartsWith("set") && method != "setSOSVibrator")
					foreach (jvalue v in args)
						line += " " + v.i;
				Device.Events.Add(line);
				break;
			}
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Device.Events.Add("Vibrate");
		}
	}
}
