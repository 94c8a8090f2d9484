/*
 * Holds the player's saved values as one string-to-object dictionary per EEnvDict section. The
 * runtime serializer writes and reads it as the single entry "_userData".
 */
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
			_userData = new Dictionary<EEnvDict, Dictionary<string, object>>();
			// A new save gets one empty section for each enum value.
			foreach (EEnvDict env in Enum.GetValues(typeof(EEnvDict)))
			{
				_userData[env] = new Dictionary<string, object>();
			}
		}

		public SaveData(SerializationInfo info, StreamingContext ctxt)
		{
			// The map is taken exactly as it was written, with no sections added here.
			_userData = (Dictionary<EEnvDict, Dictionary<string, object>>)info.GetValue("_userData", typeof(Dictionary<EEnvDict, Dictionary<string, object>>));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("_userData", _userData);
		}

		// A section that a save from an older build lacks is created empty.
		public Dictionary<string, object> GetEnvDict(EEnvDict env)
		{
			Dictionary<string, object> dict;
			if (!_userData.TryGetValue(env, out dict))
			{
				dict = new Dictionary<string, object>();
				_userData[env] = dict;
			}
			return dict;
		}
	}
}
