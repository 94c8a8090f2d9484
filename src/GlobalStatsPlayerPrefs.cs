/// <summary>
/// The player's statistics over every mission.
/// </summary>
public class GlobalStatsPlayerPrefs
{
	public class PlayerStats
	{
		/// <summary>
		/// Stored hidden; read through Obfuscator.decrypt.
		/// </summary>
		public string CoolerDamageTakenCpt;
	}

	public static PlayerStats playerEntireStats = new PlayerStats();
}
