/// <summary>
/// Holds a key string, the standard 64-character base-64 alphabet and a decode table, behind a
/// private constructor.
/// </summary>
public class EncryptorDecryptor
{
	#region Variables
	private const string DEFAULT_KEY = "YOUR_DEFAULT_KEY";
	private const string ENCODE_BASE_64_TABLE = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

	private int[] _decodeBase64Table;

	// Singleton Access
	static EncryptorDecryptor _instance = null;
	#endregion

	#region Constructor
	private EncryptorDecryptor()
	{
	}
	#endregion

	void init()
	{
	}
}
