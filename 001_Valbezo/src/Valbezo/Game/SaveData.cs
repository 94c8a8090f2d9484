using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Valbezo.Game
{
	[Serializable]
	public class SaveData : ISerializable
	{
		private Dictionary<EEnvDict, Dictionary<string, object>> _userData;

		public SaveData()
		{
		}

		/// <summary>
		/// Serialization constructor. It must read back the same names that GetObjectData writes.
		/// </summary>
		public SaveData(SerializationInfo info, StreamingContext ctxt)
		{
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
		}
	}
}
