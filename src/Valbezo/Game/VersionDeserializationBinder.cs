using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Valbezo.Game
{
	public sealed class VersionDeserializationBinder : SerializationBinder
	{
		public VersionDeserializationBinder()
		{
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// The assembly and version the save was written with are ignored: each type, generic
			// arguments included, is looked up in the running game, then in the core library.
			return Type.GetType(typeName + ", " + assemblyName, ExecutingAssembly, FindType);
		}

		static Assembly ExecutingAssembly(AssemblyName name)
		{
			return Assembly.GetExecutingAssembly();
		}

		static Type FindType(Assembly assembly, string name, bool ignoreCase)
		{
			Type type = assembly.GetType(name, false, ignoreCase);
			return type != null ? type : Type.GetType(name, false, ignoreCase);
		}
	}
}
