/*
 * Loads the encrypted level and hint tables from Resources once at startup, fills in missing saved
 * progress values, and opens or closes the shop panel. Awake decrypts each text asset with Decrypt
 * and parses it line by line, so arrlv, arrhintpoint and arrhinttype hold one entry per level,
 * indexed by level number minus one. ObjectManager and Player read these lists and levelcurrent
 * through the static instance. The star loop in Awake runs over arrlv.Count, so ReadFileLV must
 * run before it, and Update only advances timeads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class ManagerGame : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it alone and skips loading, so
    /// the lists are filled once.
    /// </summary>
    public static ManagerGame instance;
    [Header("SpriteGame")]
    public Sprite start;
    public Sprite nonestart;
    public Sprite Lock;
    public Sprite Unlock;
    public Sprite[] spstart;
    public Sprite[] spnumberlock;
    public Sprite[] spnumberunlock;
    public GameObject[] arrayPrefabs;

    [Header("Tutorial")]
    public GameObject handtutorial;



    [Header("Shop")]
    public GameObject panelshop;


    [Header("DataGame")]
    public List<int[]> arrlv = new List<int[]>();
    /// <summary>
    /// Parallel to arrhinttype: for level L, arrhintpoint[L-1][k] is a cell index and
    /// arrhinttype[L-1][k] is the index into arrhint of the sprite shown on that cell.
    /// </summary>
    public List<int[]> arrhintpoint = new List<int[]>();
    public List<int[]> arrhinttype = new List<int[]>();
    public Sprite[] arrhint = new Sprite[10];
    //InGame
    [Header("InGame")]
    public int levelcurrent = 1;

    private string PasswordHash = "PASSWORD_PLACEHOLDER";
    private string SaltKey = "SALT_PLACEHOLDER";
    private string VIKey = "IV_PLACEHOLDER16";
    public int sumstar;

    //ADS
    [Header("Ads")]
    public float timeads = Const.timeShowAds;
    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
        ReadFileLV("Encrypted LevelText");
        ReadFileHint("Encrypted Hint");
        // Defaults are written only when a key is missing, so existing progress is kept.
        if (!PlayerPrefs.HasKey("lvcurent"))
        {
            PlayerPrefs.SetInt("lvcurent", 1);
        }
        if (!PlayerPrefs.HasKey("score"))
        {
            PlayerPrefs.SetInt("score", 0);
        }
        // Stars are recounted from the per-level keys on every launch and the total overwrites
        // score; for example, stars 3, 2 and 0 on three levels give a score of 5.
        for (int i = 0; i < arrlv.Count; i++)
        {
            if (!PlayerPrefs.HasKey("starlv" + (i + 1)))
            {
                PlayerPrefs.SetInt("starlv" + (i + 1), 0);
            }
            sumstar += PlayerPrefs.GetInt("starlv" + (i + 1));

        }
        PlayerPrefs.SetInt("score", sumstar);
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 100);
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        timeads += Time.deltaTime;
    }

    /// <summary>
    /// The key is 32 bytes from PBKDF2 (Rfc2898DeriveBytes) over PasswordHash and the ASCII bytes
    /// of SaltKey. The IV is the ASCII bytes of VIKey, which must be 16 bytes to match the cipher's
    /// default 128-bit block. Zero padding rounds the UTF-8 bytes up to a multiple of 16, so 20
    /// bytes become 32, and the result is returned as Base64 text.
    /// </summary>
    private string Encrypt(string plainText)
    {
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
        byte[] cipherTextBytes;

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();
                // Read only after FlushFinalBlock, so the last padded block is already in the
                // stream.
                cipherTextBytes = memoryStream.ToArray();
                cryptoStream.Close();
            }
            memoryStream.Close();
        }
        return Convert.ToBase64String(cipherTextBytes);
    }
    /// <summary>
    /// Derives the same key and IV as Encrypt. With no padding mode the output has exactly as many
    /// bytes as the input, so a buffer of the ciphertext length fits it. The zero bytes that
    /// Encrypt appended are removed by trimming '\0' from the end. The Base64 input must decode to
    /// a whole number of 16-byte blocks.
    /// </summary>
    private string Decrypt(string encryptedText)
    {
        var cipherTextBytes = Convert.FromBase64String(encryptedText);
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var count = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        return Encoding.UTF8.GetString(plainTextBytes, 0, count).TrimEnd("\0".ToCharArray());
    }
    /// <summary>
    /// Each line of the decrypted text is one level, with entries separated by single spaces; the
    /// line "0 -1 2" becomes {0, -1, 2}. Every token must parse as an int, so a blank line or a
    /// double space makes int.Parse throw.
    /// </summary>
    void ReadFileLV(string namefile)
    {
        TextAsset textasset = Resources.Load(namefile, typeof(TextAsset)) as TextAsset;
        string decryptedText = Decrypt(textasset.text);
        string strfile;
        StringReader fileread = new StringReader(decryptedText);
        do
        {
            strfile = fileread.ReadLine();
            if (strfile != null)
            {
                string[] arrstrlv = strfile.Split(' ');
                int[] level = new int[arrstrlv.Length];
                for (int i = 0; i < arrstrlv.Length; i++)
                {
                    level[i] = int.Parse(arrstrlv[i]);
                }
                arrlv.Add(level);
            }
        } while (strfile != null);
        fileread.Close();
    }
    /// <summary>
    /// Each line holds one level's hints as space-separated point+type tokens, which are split into
    /// two arrays of equal length; "3+1 7+0" gives points {3, 7} and types {1, 0}. A token without
    /// '+' has no pair[1], and reading it throws.
    /// </summary>
    void ReadFileHint(string namefile)
    {
        TextAsset textasset = Resources.Load(namefile, typeof(TextAsset)) as TextAsset;
        string decryptedText = Decrypt(textasset.text);
        string strfile;
        StringReader fileread = new StringReader(decryptedText);
        do
        {
            strfile = fileread.ReadLine();
            if (strfile != null)
            {
                string[] arrstrlv = strfile.Split(' ');
                int[] points = new int[arrstrlv.Length];
                int[] types = new int[arrstrlv.Length];

                for (int i = 0; i < arrstrlv.Length; i++)
                {
                    string[] pair = arrstrlv[i].Split('+');
                    points[i] = int.Parse(pair[0]);
                    types[i] = int.Parse(pair[1]);
                }
                arrhintpoint.Add(points);
                arrhinttype.Add(types);
            }
        } while (strfile != null);
        fileread.Close();
    }
    /// <summary>
    /// Refused while ObjectManager has flagged a win, so the shop does not open during the
    /// end-of-level sequence; ShowShopMenu below has no such check.
    /// </summary>
    public void ShowShop()
    {
        if (ObjectManager.instance._chekWinmanager) return;
        panelshop.SetActive(true);
    }
    public void ShowShopMenu()
    {
        panelshop.SetActive(true);
    }
    public void ExitShop()
    {
        panelshop.SetActive(false);
    }
}
