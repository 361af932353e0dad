// Stand-in for the Java.Lang part of the Android API (Mono.Android): only the members the library calls.
using System;

namespace Java.Lang
{
	/// <summary>
	/// Base of the Java-backed objects; Class names the runtime type as Java would.
	/// </summary>
	public class Object
	{
		public Class Class => Class.FromType(GetType());
	}

	public class Class
	{
		readonly Type type;

		Class(Type type)
		{
			this.type = type;
		}

		public static Class FromType(Type type) => new Class(type);

		public string SimpleName => type.Name;
	}

	public interface ICharSequence
	{
		string ToString();
	}
}
