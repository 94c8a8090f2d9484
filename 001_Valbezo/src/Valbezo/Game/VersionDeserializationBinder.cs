using System;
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
			// Returning null leaves type resolution to the formatter's default lookup.
			return null;
		}
	}
}
