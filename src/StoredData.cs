/*
 * Keeps the game's persistent settings and progress in static fields, loading them from
 * PlayerPrefs and writing them back. init must be called first. It builds the shared compress tree
 * that encode, decode and decodeToInt rely on. It then either seeds defaults for a first run, when
 * no uid is stored, or reads each saved key. Some values, such as the server village id and the
 * purchase marker, are stored as strings of '0' and '1' made by encode and read back by decode or
 * decodeToInt. save, saveVillage, SaveGameData and buyOK each write their own set of keys and
 * flush with PlayerPrefs.Save.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Compressor;

public class StoredData : MonoBehaviour
{
  public static string email = string.Empty;
  public static string password = string.Empty;
  public static string villageName = string.Empty;
  public static string fullVersion = string.Empty;
  //version du jeu
  public static string version = "20150817";
  public static bool HD = true;
  static bool startPub = false;
  public static int tutorial = 0;
  /// <summary>
  /// Zero means no uid is stored yet; init uses that to detect a first run and then draws a random
  /// one.
  /// </summary>
  public static int uid = 0;
  /// <summary>
  /// Decoded from CryptedUidServer by init and SaveGameData; it stays 0 if that string is empty or
  /// does not decode to an integer.
  /// </summary>
  public static int uidServer = 0;
  public static int maxLevel = 0;
  public static int numeroPerso = 0;
  public static int numeroBatiment = 0;
  public static int sound;
  public static int music;
  public static int review = 0;
  public static bool debug = false;
  public static int or = 0;
  public static int bois = 0;
  public static bool startInAPP;
  public static bool buyApp;
  //variable de compression de donnees, contient un arbre de Huffmann adapte
  public static Compressor.CompressorTree compress;
  //cryptage des donnees en SavePlayerPrefs
  public static string CryptedUidServer = string.Empty;
  public static string CryptedOr = string.Empty;
  public static string CryptedBois = string.Empty;
  public static string CryptedBatiments = string.Empty;
  public static string CryptedTroupes = string.Empty;

  /// <summary>
  /// Writes to PlayerPrefs without flushing, so callers follow with PlayerPrefs.Save. Any exception
  /// is dropped, so a failed write is silent.
  /// </summary>
  public static void setData(string dataName, int value)
  {
    try
    {
      PlayerPrefs.SetInt(dataName, value);
    }
    catch (Exception) {}
  }

  /// <summary>
  /// PlayerPrefs.GetInt gives 0 for a missing key, and an exception also yields 0, so callers
  /// cannot tell an absent key from a stored zero.
  /// </summary>
  public static int getData(string dataName)
  {
    int result = 0;
    try
    {
      result = PlayerPrefs.GetInt(dataName);
    } catch (Exception)
    {
      return 0;
    }
    return result;
  }

  /// <summary>
  /// Same as setData but for strings; failures are logged to DebugConsole instead of dropped.
  /// </summary>
  public static void setDataS(string dataName, string value)
  {
    try
    {
      PlayerPrefs.SetString(dataName, value);
    } catch (Exception)
    {
      DebugConsole.Log("Exception SetInt" + dataName + " value=" + value);
    }
  }

  /// <summary>
  /// Returns an empty string both for a missing key and on exception; init treats empty as not set.
  /// </summary>
  public static string getDataS(string dataName)
  {
    string result;
    try {
      result = PlayerPrefs.GetString(dataName);
    } catch (Exception) {
      Debug.Log("Exception getData" + dataName);
      return string.Empty;
      }
    return result;
  }

  public static void init()
  {
    compress = new Compressor.CompressorTree();
    // Build must run before any encode or decode call, since they all read compress; the argument
    // string is passed as is.
    compress.Build("1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ.*@-|_+,!&%=/#;?()2220;45140#3;2286011;1000;1919238;1300;4!3;2579924;1000;1924831;1300;5!3;3147100;1000;1999092;1300;6!3;3147846;1000;2358716;1300;7!3;2931000;1000;2487959;1300;8!3;2603801;1000;2550427;1300;9!1;2126852;1000;2522909;1300;10!1;2143152;1000;1953267;1300;11!1;2131284;1000;2119244;1300;12!1;3008507;1000;1957473;1300;13!4;2135588;1000;2383734;1300;16!2;2893760;1000;1966059;1300;14!5;3003487;1000;2386728;1300;15##0;3416048;290;2238803;250;2;1!0;3166777;171;2238760;250;29;1!0;2343216;171;1671113;250;30;1!0;4128475;171;2349354;250;31;1!0;4148071;171;2353352;250;32;1!0;3181622;171;2274928;250;33;1!4;2555262;171;2719342;1300;34;1!4;2624895;171;2718978;1300;35;1!1;2698500;171;2708000;450;36;1!1;2752926;171;2713167;450;37;1!1;2822905;171;2714564;450;38;1!3;2891014;171;2718545;610;39;1!3;2954516;171;2718951;610;46;1!3;3014306;171;2730480;610;47;1!3;3028522;171;2696651;610;48;1!3;2662270;171;2793010;610;53;1!5;2873980;171;2861830;2000;54;1!4;2788425;171;2791028;1300;55;1!4;2716062;171;2855520;1300;56;1!4;3342666;295;2045934;1300;57;1!4;2610958;171;2915478;1300;58;1!4;2677439;171;2919537;1300;59;1!4;2561835;171;2860523;1300;60;1!4;3271326;171;2213466;1300;61;1!4;2548759;171;1766377;1300;3;1!4;2860692;171;2613625;1300;4;1!4;2889970;171;2633905;1300;5;1!4;2914282;171;2616329;1300;6;1!4;2377379;171;1686527;1300;7;1!4;3363087;355;2276141;1300;8;1!4;3363988;376;2336709;1300;9;1!4;3151457;171;2826181;1300;10;1!4;2330131;171;1788040;1300;11;1!4;2350000;0;2120000;1300;12;0!4;2350000;0;2120000;1300;13;0#4;2350000;0;2120000;1300;14!4;2350000;0;2120000;1300;15!4;2350000;0;2120000;1300;16!4;2350000;0;2120000;1300;17!4;2350000;0;2120000;1300;18!4;2350000;0;2120000;1300;19!4;2350000;0;2120000;1300;20!4;2350000;0;2120000;1300;21!4;2350000;0;2120000;1300;22!4;2350000;0;2120000;1300;23!4;2350000;0;2120000;1300;24!4;2350000;0;2120000;1300;25!4;2350000;0;2120000;1300;26!4;2350000;0;2120000;1300;27!4;2350000;0;2120000;1300;28!4;2350000;0;2120000;1300;29!4;2350000;0;2120000;1300;30!4;2350000;0;2120000;1300;31!4;2350000;0;2120000;1300;32!4;2350000;0;2120000;1300;33!4;2350000;0;2120000;1300;34!5;2350000;0;2120000;2000;35!5;2350000;0;2120000;2000;36!5;2350000;0;2120000;2000;37!5;2350000;0;2120000;2000;38!5;2350000;0;2120000;2000;39#-");
    uid = getData("uid");
    // A stored uid of 0, which is also what a missing key reads as, marks a first run: defaults
    // are set here.
    if (uid == 0) {
      uid = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
      sound = 1;
      music = 1;
      tutorial = 0;
      maxLevel = 0;
      // save flushes the new uid, so the next launch takes the else branch.
      StoredData.save();
      numeroPerso = 0;
      numeroBatiment = 0;
      villageName = "ENTER YOUR NAME";
      review = 0;
    } else {
      tutorial = getData("tutorial");
      maxLevel = getData("maxLevel");
      sound = getData("sound");
      music = getData("music");
      review = getData("review");
      numeroPerso = getData("numeroPerso");
      numeroBatiment = getData("numeroBatiment");
      villageName = getDataS("villageName");
      // An empty stored name falls back to the same placeholder as a first run.
      if (villageName.Equals(string.Empty)) {
        villageName = "ENTER YOUR NAME";
      }
      // fullVersion holds the encoded purchase marker written by buyOK; it stays empty on a first
      // run.
      fullVersion = getDataS("villageOK");
    }
    CryptedUidServer = getDataS("uidVillage");
    // No stored server village id raises InitVillage.createVillage; otherwise the bit string is
    // decoded into uidServer.
    if (CryptedUidServer.Equals(string.Empty)) {
      InitVillage.createVillage = true;
    } else {
      uidServer = decodeToInt(CryptedUidServer);
    }
    //verification si l'appli a ete achetee
    if (decode(fullVersion).Equals(SystemInfo.deviceUniqueIdentifier)) {
      buyApp = true;
    } else {
      buyApp = false;
    }
    //verification si l'appli a ete achetee (a placer juste avant le premier lancement serveur)
    if (Application.platform == RuntimePlatform.WindowsEditor) {
      buyApp = false;
    }
  }

  /// <summary>
  /// Repeats the purchase check from init, using the fullVersion loaded there.
  /// </summary>
  public static void CheckIfPaidVersion()
  {
    //verification si l'appli a ete achetee
    if (decode(fullVersion).Equals(SystemInfo.deviceUniqueIdentifier))
    {
      buyApp = true;
    } else {
      buyApp = false;
    }
    //verification si l'appli a ete achetee (a placer juste avant le premier lancement serveur)
    if (Application.platform == RuntimePlatform.WindowsEditor)
    {
      buyApp = false;
    }
  }

  /// <summary>
  /// Callers set CryptedUidServer to an encoded bit string first. It is saved under uidVillage,
  /// flushed, then decoded into uidServer.
  /// </summary>
  public static void SaveGameData()
  {
    setDataS("uidVillage", CryptedUidServer);
    PlayerPrefs.Save();
    uidServer = decodeToInt(CryptedUidServer);
  }

  /// <summary>
  /// Sets buyApp for this session and stores encode(deviceUniqueIdentifier) under villageOK, which
  /// init later decodes and compares with the device identifier.
  /// </summary>
  public static void buyOK()
  {
    buyApp = true;
    if (Application.platform == RuntimePlatform.WindowsEditor) {
      buyApp = false;
    }

    string villageOK = StoredData.encode(SystemInfo.deviceUniqueIdentifier);
    setDataS("villageOK", villageOK);
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Writes every integer setting and flushes; villageName and the encoded strings are not
  /// included.
  /// </summary>
  public static void save()
  {
    setData("music", music);
    setData("sound", sound);
    setData("uid", uid);
    setData("tutorial", tutorial);
    setData("maxLevel", maxLevel);
    setData("numeroPerso", numeroPerso);
    setData("numeroBatiment", numeroBatiment);
    setData("review", review);
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Writes only numeroPerso and numeroBatiment, then flushes.
  /// </summary>
  public static void saveVillage()
  {
    setData("numeroPerso", numeroPerso);
    setData("numeroBatiment", numeroBatiment);
    PlayerPrefs.Save();
  }

  //fonctions de compression/decompression de chaines de caracteres (codage de Huffmann) bases sur un arbre de codage pre etabli
  public static string encode(string str)
  {
    // Each bit becomes one character: appending the int 1 or 0 to a string adds '1' or '0', so
    // bits true, false, true give "101".
    BitArray ba = compress.Encode(str);
    string result = string.Empty;
    for (int i = 0; i < ba.Length; i++)
    {
      if (ba[i])
      {
        result += 1;
      } else {
        result += 0;

      }
    }
    return result;
  }

  public static string decode(string str)
  {
    // Rebuilds one bit per character; any character other than '1' counts as false, so "1x1" reads
    // as true, false, true.
    BitArray ba = new BitArray(str.Length);
    for (int i = 0; i < str.Length; i++) {
      if (str[i] == '1') {
        ba.Set(i, true);
      }
      else {
        ba.Set(i, false);
      }
    }
    string result  = compress.Decode(ba);
    return result;
  }

  public static int decodeToInt(string str)
  {
    BitArray ba = new BitArray(str.Length);
    for (int i = 0; i < str.Length; i++) {
      if (str[i] == '1') {
        ba.Set(i, true);
      }
      else {
        ba.Set(i, false);
      }
    }
    int result;

    // TryParse leaves result at 0 when the decoded text is not an integer: "42" gives 42, but
    // "abc" gives 0.
    Int32.TryParse(compress.Decode(ba), out result);
    return result;
  }

}
