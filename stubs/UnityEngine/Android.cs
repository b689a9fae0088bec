// Stand-in for Android itself behind the engine's AndroidJavaClass and AndroidJavaObject: an object
// keeps the calls made on it, and startActivity on the player's activity prints the chooser it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string className;
		internal object[] args;
		internal List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		/// <summary>
		/// Keeps the call and returns this object, as the intent's setters do.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			return (T)(object)this;
		}

		/// <summary>
		/// startActivity prints the chooser's title and the calls made on its intent.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			AndroidJavaObject chooser = (AndroidJavaObject)args[0];
			AndroidJavaObject intent = (AndroidJavaObject)chooser.args[0];
			Console.WriteLine(methodName + ": " + chooser.args[1] + " " + string.Join(" ", intent.calls));
		}

		/// <summary>
		/// A value object such as a parsed Uri shows the string it keeps.
		/// </summary>
		public override string ToString()
		{
			return args.Length > 0 ? args[0].ToString() : className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		/// <summary>
		/// A string constant is its own name; any other field is an object of that name.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(string))
				return (T)(object)fieldName;
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		/// <summary>
		/// A static factory (Uri.parse, Intent.createChooser) returns an object that keeps its arguments.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
		}
	}
}
