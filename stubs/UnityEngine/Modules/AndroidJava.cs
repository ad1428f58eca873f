// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity AndroidJNI module).
// There is no Android (no Java VM) here: nothing is called, and every call returns the default
// value of its type (null, 0, false).

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string m_strClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_strClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
