/*
 * Per-scene configuration asset holding visual, audio and prefab references. It also keeps a
 * release flag persisted in PlayerPrefs and a secret code decoded from a dot-dash string into
 * numbers.
 */
using UnityEngine;

public class SceneSettings : ScriptableObject
{
    /// <summary>
    /// We don't save all the data in cloud
    /// </summary>
    [System.NonSerialized] public bool updatedWithCloud = false;

    public bool startReleased = false; //its a release with the playable app
    public bool releasedInPreview = false; //its a release in preview (if not released ": this is not released!" will be shown)
    public bool secretCard = false;


    [TooltipAttribute("In morse code.")]
    [SerializeField] string m_secretCode;
    int[] secretCodeNumbers = null;
    /// <summary>
    /// Decoded once on first read and cached; later changes to m_secretCode are not reflected.
    /// </summary>
    public int[] secretCode
    {
        get
        {
            if (secretCodeNumbers == null)
                secretCodeNumbers = MorseDecoder(m_secretCode);
            return secretCodeNumbers;
        }
    }
    public UITheme theme;
    public Sprite ballSprite;
    public GameObject ballPrefab;

    public GameObject scenePrefab;
    public GameObject UICardPrefab;
    public Material skybox, blurSkybox;
    public AudioClip musicClip;
    public float ballRadius;
    public string achievementId = "null";
    /// <summary>
    /// startReleased always wins. Otherwise the stored value is read once from the key
    /// "map_&lt;asset name&gt;_released", where a missing key reads as 0, meaning not released.
    /// </summary>
    public bool released {
        get
        {
            if (startReleased) return true;
            if (m_released == -1)
            {
                m_released = PlayerPrefs.GetInt("map_" + name + "_released");
            }
            return m_released == 1;
        }
        set
        {
            m_released = value ? 1 : 0;
            PlayerPrefs.SetInt("map_" + name + "_released", m_released);
        }
    }
    /// <summary>
    /// -1 means the stored value has not been read yet.
    /// </summary>
    int m_released = -1;

    [Range(0, 3)]
    public int LuckyMachineLevel = 0;

    /// <summary>
    /// Maps '.' to 0, '/' to 1, space to 2 and '-' to 3, one entry per character; any other
    /// character stays 0. For example, ".- /" gives [0, 3, 2, 1].
    /// </summary>
    public static int[] MorseDecoder(string value)
    {
        int[] returnValue = new int[value.Length];

        for (int i = 0; i < returnValue.Length; i++)
        {
            switch (value[i])
            {
                case '.':
                    returnValue[i] = 0;
                    break;

                case '/':
                    returnValue[i] = 1;
                    break;

                case ' ':
                    returnValue[i] = 2;
                    break;

                case '-':
                    returnValue[i] = 3;
                    break;
            }
        }
        return returnValue;
    }
}
