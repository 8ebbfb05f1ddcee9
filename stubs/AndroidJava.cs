// Stand-in for Unity's Android Java bridge: not the bridge; there is no Android device here, so each
// call prints a line and returns a dummy object, the field's name for a string, or the default.
using System;

public class AndroidJavaObject {
	readonly string className;

	public AndroidJavaObject(string className, params object[] args) : this(className, false) {
		Console.WriteLine("new " + GetType().Name + "(" + className + (args.Length > 0 ? ", " + string.Join(", ", args) : "") + ")");
	}
	AndroidJavaObject(string className, bool quiet) { this.className = className; }

	public void Call(string methodName, params object[] args) { Print("Call", methodName, args); }
	public T Call<T>(string methodName, params object[] args) { Print("Call", methodName, args); return Dummy<T>(methodName); }
	public T GetStatic<T>(string fieldName) { Print("GetStatic", fieldName); return Dummy<T>(fieldName); }

	public override string ToString() => GetType().Name + "(" + className + ")";

	void Print(string what, string name, params object[] args) {
		Console.WriteLine(GetType().Name + "." + what + " " + name + "(" + string.Join(", ", args) + ")");
	}

	static T Dummy<T>(string name) {
		if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, false);
		if (typeof(T) == typeof(string)) return (T)(object)name;
		return default;
	}
}

public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) : base(className) { }
}
