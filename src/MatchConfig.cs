/*
 * Keeps app-wide settings as statics: encryption helpers, encrypted PlayerPrefs storage and
 * per-network ad settings. LoadDefaultSettings writes fixed defaults, then reapplies the last
 * server text cached under _GamePref_. ServerLoadConfig works by repeated calls: one starts a
 * download, and a later one hands the finished text to RefreshGameConfig and sets when the next
 * download may start. RefreshGameConfig decrypts the text into seven or more '|' tokens, which are
 * the latest version, an ad event count and five '^' lists, one per ad array, and it caches the
 * raw text.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class MatchConfig
{
    public const int kDailyRewardAmount = 1;
    public const int kLocalNotifIterationDays = 5;

    public const string kFbPageId = "YOUR_FB_PAGE_ID";
    public const string kTwitterPageId = "GalriVan";

    // Ads
    public const string AdColonyAppID = "YOUR_ADCOLONY_APP_ID";
    public const string AdmobAdUnitID = "YOUR_ADMOB_AD_UNIT_ID";

    /// <summary>
    /// Only round-trips a sample string through Encrypt and Decrypt and logs both results.
    /// </summary>
    public MatchConfig() {
        string testData = "Testing^config^data^encryption";
        string encrypted = Encrypt(testData);
        string decrypted = Decrypt(encrypted);
        Debug.Log("Encrypted : " + encrypted);
        Debug.Log("Decrypted : " + decrypted);
    }

    /// //////////////////////////////////////////////////////////////////////
    ///  ENCRYPTION
    static ICryptoTransform encryptor, decryptor;
    static UTF8Encoding encoder;
    /// <summary>
    /// 32 bytes make a 256-bit Rijndael key; vector has 16 bytes, one 128-bit block, the default
    /// block size of RijndaelManaged.
    /// </summary>
    static byte[] key = {
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

    static byte[] vector = {
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00};
    static bool bInitialized = false;
    
    /// <summary>
    /// Builds the encryptor, decryptor and UTF-8 encoder from key and vector; every public encrypt
    /// or decrypt entry calls it first, so the statics are set before Transform uses them.
    /// </summary>
    static void Initialize() {
        if (!bInitialized) {
            RijndaelManaged rm = new RijndaelManaged();
            encryptor = rm.CreateEncryptor(key, vector);
            decryptor = rm.CreateDecryptor(key, vector);
            encoder = new UTF8Encoding();
            bInitialized = false;
        }
    }
    public static string Encrypt(string unencrypted) {
        Initialize();

        // Trailing CR and LF are stripped before encoding, so text ending in a line break decrypts
        // without it; the output is Base64 text, which PlayerPrefs stores as a string.
        return Convert.ToBase64String(Encrypt(encoder.GetBytes(unencrypted.TrimEnd('\r','\n'))));
    }

    public static string Decrypt(string encrypted) {
        Initialize();

        // Non-Base64 input throws FormatException, and ciphertext with bad padding throws
        // CryptographicException; RefreshGameConfig catches both, but PlayerPrefLoad does not.
        return encoder.GetString(Decrypt(Convert.FromBase64String(encrypted.TrimEnd('\r', '\n'))));
    }

    public static byte[] Encrypt(byte[] buffer) {
        Initialize();

        return Transform(buffer, encryptor);
    }

    public static byte[] Decrypt(byte[] buffer) {
        Initialize();

        return Transform(buffer, decryptor);
    }

    protected static byte[] Transform(byte[] buffer, ICryptoTransform transform) {
        // Disposing the CryptoStream at the end of the using block writes the final padded block
        // into the memory stream, and MemoryStream allows ToArray even after it is closed. For
        // example, 6 input bytes encrypt to one 16-byte block.
        MemoryStream stream = new MemoryStream();
        using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write)) {
            cs.Write(buffer, 0, buffer.Length);
        }
        return stream.ToArray();
    }

	/// //////////////////////////////////////////////////////////////////////
	/// PersistanceData

    public static string PlayerPrefLoad(string key) {
        string value = PlayerPrefs.GetString(key);
		// A missing key gives an empty string. Saved values are Encrypt of a four-character prefix
		// plus the data, so Substring(4) drops that prefix: saving 42 stores Encrypt(hk5d42), and
		// loading returns 42.
		if (null != value && 4 < value.Length) {
			return Decrypt(value).Substring(4);
		}
		else {
			return string.Empty;
		}
    }

    public static void PlayerPrefSave(string key, string data, bool save = true) {
        // Every platform gets the same prefix and encryption; with save false, the write waits for
        // a later PlayerPrefs.Save.
        string dataToStore = data;
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            dataToStore = Encrypt("hk5d" + dataToStore);
        }
        else {
            dataToStore = Encrypt("hk5d" + dataToStore);
        }
        PlayerPrefs.SetString(key, dataToStore);
        if (save) PlayerPrefs.Save();
    }

	/// ///////////////////////////////////////////////////////////////////
	/// ConfigData

    public static int latestAppVer = 10105;
    public static int payingUserReward = 0;

    /// <summary>
    /// Indexed by MatchAdNetwork values; each array's length, 7, is also the fewest '^' fields
    /// UpdateAdData accepts for it.
    /// </summary>
    public static int[] adSettingsApplovin = new int[7];     // Ad conditions for applovin
    public static int[] adSettingsGoogleAds = new int[7];    // Ad conditions for admob
    public static int[] adSettingsChartboost = new int[7];   // Ad conditions for chartboost
    public static int[] adSettingsiAd = new int[7];   // Ad conditions for iAd
	public static int[] adSettingsAdcolony = new int[7];	// Adcolony

    // app update detection
    public static int currentAppVer = 10105;
    /// <summary>
    /// Set true by RefreshGameConfig when the server's version is newer; nothing here sets it back
    /// to false.
    /// </summary>
    public static bool bNewAppAvailable = false;

    // Frequency select for ads
    public static int numTotalEventToShowAd = 1;

    // InAppPurchase Sales
    public static DateTime saleTime = System.DateTime.Now;
    public static System.Collections.Generic.List<string> saleItems = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Writes fixed defaults into six slots of each array, then reapplies any cached server text,
    /// so the last known config overrides the defaults.
    /// </summary>
    public static void LoadDefaultSettings() {
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_BILLBOARD_FREE] = 0;
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_BILLBOARD_USER] = 0;
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_NONBILLBOARD_FREE] = 0;
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_NONBILLBOARD_USER] = 0;
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_PAYING_USER] = 1;
		adSettingsAdcolony[(int)MatchAdNetwork.ADCOLONY_SPECIAL] = 0;

        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_BILLBOARD_FREE] = 1;
        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_BILLBOARD_USER] = 0;
        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_NONBILLBOARD_FREE] = 0;
        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_NONBILLBOARD_USER] = 0;
        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_PAYING_USER] = 0;
        adSettingsChartboost[(int)MatchAdNetwork.CHARTBOOST_SPECIAL] = 0;

        adSettingsiAd[(int)MatchAdNetwork.IAD_FREE] = 0;
        adSettingsiAd[(int)MatchAdNetwork.IAD_BILLBOARD_USER] = 0;
        adSettingsiAd[(int)MatchAdNetwork.IAD_NONBILLBOARD_FREE] = 0;
        adSettingsiAd[(int)MatchAdNetwork.IAD_NONBILLBOARD_USER] = 0;
        adSettingsiAd[(int)MatchAdNetwork.IAD_PAYING_USER] = 0;
        adSettingsiAd[(int)MatchAdNetwork.IAD_SPECIAL] = 0;

        adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_BILLBOARD_FREE] = 1;
        adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_BILLBOARD_USER] = 0;
        adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_NONBILLBOARD_FREE] = 0;
        adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_NONBILLBOARD_USER] = 0;
        adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_PAYING_USER] = 0;
		adSettingsGoogleAds[(int)MatchAdNetwork.GOOGLEADS_SPECIAL] = 0;

        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_BILLBOARD_FREE] = 0;
        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_BILLBOARD_USER] = 0;
        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_NONBILLBOARD_FREE] = 0;
        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_NONBILLBOARD_USER] = 0;
        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_PAYING_USER] = 1;
        adSettingsApplovin[(int)MatchAdNetwork.APPLOVIN_SPECIAL] = 0;

        // In the editor, logs the settings in the same '|' and '^' layout that the server text
        // uses.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            Debug.Log(GetStringVal());
        }

        string strServerData = PlayerPrefs.GetString("_GamePref_");
        if (null != strServerData && 0 < strServerData.Length) {
            RefreshGameConfig(strServerData);
        }
    }

    /// <summary>
    /// val keeps the default when index is past the end or the token is not an integer; TryParse
    /// writes 0 on failure, hence the reset. For example, tokens [abc] at index 0 give the default.
    /// </summary>
    private static void GetConfigVal(string[] strArray, int index, out int val, int defaultVal) {
        val = defaultVal;
        if (index < strArray.Length) {
            if (!int.TryParse(strArray[index], out val))
                val = defaultVal;
        }
    }

    /// <summary>
    /// Needs at least as many '^' fields as the array holds, otherwise the array is left untouched.
    /// A non-numeric field becomes 0, because TryParse writes 0 on failure. For example,
    /// 1^0^0^0^0^0^0^ splits into eight fields and loads the first seven.
    /// </summary>
    private static void UpdateAdData(string configAdData, int[] arrToLoad, string AdNetName = "") {
        string[] arrAdData = configAdData.Split('^');
        if (arrAdData.Length < arrToLoad.Length) {
            Debug.Log("Server config: Ad config not updated!");
            return;
        }

        for (int i = 0; i < arrToLoad.Length; i++) {
            int.TryParse(arrAdData[i], out arrToLoad[i]);
        }
    }

    /// <summary>
    /// Refreshes the game config from encrypted server data and stores that data in the player preferences.
    /// </summary>
    /// <returns><c>true</c>, if game config was refreshed, <c>false</c> otherwise.</returns>
    /// <param name="strServerData">String server data.</param>
    public static bool RefreshGameConfig(string strServerData) {
        // A body that does not decrypt (an error page) is rejected like a short one.
        string strDecrypted = string.Empty;
        // Leading line breaks are trimmed before decrypting and trailing ones after; when
        // decryption fails, strDecrypted stays empty, splits into a single token and is rejected
        // below.
        try { strDecrypted = Decrypt(strServerData.TrimStart('\r', '\n')).TrimEnd('\r', '\n'); }
        catch (FormatException) { }
        catch (CryptographicException) { }
        char[] splitChar = { '|' };
        string[] tokens = strDecrypted.Split(splitChar);

        // With fewer than seven tokens, every setting and the cached text stay unchanged.
        if (tokens.Length < 7) {
            Debug.Log("Server config: Defaults loaded");
            return false;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            Debug.Log(strDecrypted);
        }
        
        // app version update check
        GetConfigVal(tokens, 0, out latestAppVer, currentAppVer);
        GetConfigVal(tokens, 1, out numTotalEventToShowAd, numTotalEventToShowAd);
        UpdateAdData(tokens[2], adSettingsChartboost, "Chartboost");
        UpdateAdData(tokens[3], adSettingsiAd, "iAd");
        UpdateAdData(tokens[4], adSettingsGoogleAds, "GoogleAds");
        UpdateAdData(tokens[5], adSettingsApplovin, "Applovin");
		UpdateAdData (tokens [6], adSettingsAdcolony, "AdColony");

        if (latestAppVer > currentAppVer)
            bNewAppAvailable = true;

        bInitialized = false;

        // Save the settings to player preference so that next app launch have these setting available even if there's no internet connection
        PlayerPrefs.SetString("_GamePref_", strServerData);
        PlayerPrefs.Save();

        return true;
    }

    public static string GetStringVal() {
        // Starts with currentAppVer, not latestAppVer; each list ends with '^' and each token with
        // '|', as in 10105|1|a^b^c^d^e^f^g^| for the first list.
        string strSetting = currentAppVer + "|" + numTotalEventToShowAd + "|";
        for (int i = 0; i < adSettingsChartboost.Length; ++i)
            strSetting = strSetting + adSettingsChartboost[i] + "^";
        strSetting += "|";
        for (int i = 0; i < adSettingsiAd.Length; ++i)
            strSetting = strSetting + adSettingsiAd[i] + "^";
        strSetting += "|";
        for (int i = 0; i < adSettingsGoogleAds.Length; ++i)
            strSetting = strSetting + adSettingsGoogleAds[i] + "^";
        strSetting += "|";
        for (int i = 0; i < adSettingsApplovin.Length; ++i)
            strSetting = strSetting + adSettingsApplovin[i] + "^";
        strSetting += "|";
        for (int i = 0; i < adSettingsAdcolony.Length; ++i)
            strSetting = strSetting + adSettingsAdcolony[i] + "^";
        strSetting += "|";

        return strSetting;
    }

    // Where the server config is fetched from; a run or test may point it elsewhere.
    public static string configUrl = "http://galrivan.com/rickshaw_config.txt";
    /// <summary>
    /// Download shared across calls; null means no request is in flight.
    /// </summary>
    static WWW www = null;
    private static float nextGameConfigUpdateTime = 0.0f;

    public static void ServerLoadConfig() {
        
        // While a download is pending, nextGameConfigUpdateTime is already past, so each call
        // reaches the isDone check.
        if( Time.time > nextGameConfigUpdateTime ) {
            if (null == www) {
                // The query adds an integer built from a random 0 to 999 plus the game time, so
                // each URL differs and an HTTP cache keyed on the full URL does not return an
                // earlier copy.
                www = new WWW(configUrl + "?t=" + (int)(UnityEngine.Random.Range(0, 1000) + Time.time));
                Debug.Log("Loading server config");
            }
            else if (www.isDone) {
                // start new game update check timer
                if (null != www.text && 0 < www.text.Length) {
                    // Any non-empty body, including one that RefreshGameConfig rejects, schedules
                    // the next download 120 seconds later.
                    RefreshGameConfig(www.text);
                    nextGameConfigUpdateTime = Time.time + 120;
                }
                else {
                    // try again after 1 min
                    nextGameConfigUpdateTime = Time.time + 60;
                    // An empty body restores the defaults and any cached server text before the
                    // 60-second retry.
                    LoadDefaultSettings();
                }
                // Clearing the handle lets the next due call start a fresh download.
                www = null;
            }
        }
    }
}
