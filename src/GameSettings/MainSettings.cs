/*
 * Stores player preferences in PlayerPrefs behind static properties and exposes data from the
 * MainSettingsManager asset. Each preference getter reads its key once. The backing field starts
 * at -1, or null for the record lists, and the first read fills it from PlayerPrefs or a default;
 * later reads return the cached value. Setters update the cache and write the key at once, and the
 * volume setters also push the new levels to the audio mixer. Records are kept as two lists of ten
 * scores, highest first, one per difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using GameSettingsInternal;

namespace GameSettings
{
    public static class MainSettings
    {
        /// <summary>
        /// -1 means not yet read. Flag setters store only 0 or 1, so once set these flags never
        /// return to -1.
        /// </summary>
        private static int m_currentScene = -1;
        private static int m_difficuteHard = -1;
        private static int m_normalControlMode = -1;
        private static int m_leftHanded = -1;
        private static int m_doMoviments = -1;
        private static int m_money = -1;

        /// <summary>
        /// Null until the matching records property is first read, then holding ten entries.
        /// </summary>
        private static List<int> m_recordsEasyMode;
        private static List<int> m_recordsHardMode;

        /// <summary>
        /// Also -1 until first read. The setters clamp to 0 to 1, so a saved value can never look
        /// unread.
        /// </summary>
        private static float m_sensitivity = -1;
        private static float m_musicVolume = -1;
        private static float m_soundsVolume = -1;

        private static int m_adsFree = -1;
        private static int m_languageSelected = -1;

        private static int m_showTutorial = -1;


        /// <summary>
        /// Adiciona um novo record a lista de records.
        /// </summary>
        /// <param name="newRecord">Novo record a ser adicionado.</param>
        /// <param name="easyMode">Modo fácil?</param>
        public static void AddRecord(int newRecord, bool easyMode)
        {
            // Reading the property loads the backing list from PlayerPrefs if it is still null, so
            // the list taken on the next line is filled.
            int[] craareRecords = easyMode ? recordsEasyMode : recordsHardMode;
            List<int> records = easyMode ? m_recordsEasyMode : m_recordsHardMode;

            // Inserts the new score before the first lower entry, so equal older scores stay ahead
            // of it. For example, 35 into 50, 40, 30 goes in at index 2. The list briefly holds
            // eleven items, and the last is dropped. A score not above any entry changes nothing.
            for (int Index = 0; Index < 10; Index++)
            {
                if (newRecord > records[Index])
                {
                    records.Insert(Index, newRecord);
                    records.RemoveAt(10);
                    break;
                }
            }

            // All ten slots are rewritten on each call, even when nothing was inserted.
            for (int Index = 0; Index < 10; Index++)
            {
                PlayerPrefs.SetInt((easyMode ? "record_easy_mode_" : "record_hard_mode_") + Index, records[Index]);
            }
        }

        /// <summary>
        /// Atualiza os volumes de audio aplicando na AudioMixer o nivel dos volumes.
        /// </summary>
        public static void UpdateAudioVolume()
        {
            // multiplica o volume atual por -80 para obter um valor entre -80 <-> 0
            // são usados os valores 1 - volume pois é assim que o mixer pega o volume
            float audioMixerValue = (1 - musicVolume) * -80;

            // Music and UI music share one level, as do game and UI sound effects. A volume of
            // 0.25, for example, gives -60.
            instance.mainAudioMixer.SetFloat("game_musics", audioMixerValue);
            instance.mainAudioMixer.SetFloat("ui_musics", audioMixerValue);

            audioMixerValue = (1 - soundsVolume) * -80;

            instance.mainAudioMixer.SetFloat("game_sounds_fx", audioMixerValue);
            instance.mainAudioMixer.SetFloat("ui_sounds_fx", audioMixerValue);
        }

        /// <summary>
        /// Instancia do gerenciador do jogo.
        /// </summary>
        private static MainSettingsManager instance
        {
            get
            {
                // Every mixer, scene and ad value below comes from this one asset instance.
                return MainSettingsManager.instance;
            }
        }

        /// <summary>
        /// Retorna a cena atual selecionada.
        /// </summary>
        public static int currentScene
        {
            get
            {
                // Defaults to scene 0 when no key is saved. The value indexes scenes in
                // GameBehavior.Awake.
                if (m_currentScene == -1)
                {
                    if (PlayerPrefs.HasKey("current_scene"))
                    {
                        m_currentScene = PlayerPrefs.GetInt("current_scene");
                    }
                    else
                    {
                        m_currentScene = 0;
                    }
                }

                return m_currentScene;
            }

            set
            {
                // No range check is made, so the caller must pass a valid index into scenes.
                m_currentScene = value;
                PlayerPrefs.SetInt("current_scene", value);
            }
        }

        /// <summary>
        /// Retorna as informações das cenas do jogo.
        /// </summary>
        public static SceneSettings[] scenes
        {
            get
            {
                // Returns the asset's own array.
                return instance.scenes;
            }
        }

        /// <summary>
        /// Recupera / atribui o valor do modo difícil.
        /// </summary>
        public static bool difficultHard
        {
            get
            {
                // Hard mode defaults to off.
                if (m_difficuteHard == -1)
                {
                    if (PlayerPrefs.HasKey("difficult_hard"))
                    {
                        m_difficuteHard = PlayerPrefs.GetInt("difficult_hard");
                    }
                    else
                    {
                        m_difficuteHard = 0;
                    }
                }

                // Any saved value other than 1 reads as false.
                return m_difficuteHard == 1;
            }

            set
            {
                // Saved as 1 or 0.
                m_difficuteHard = value ? 1 : 0;
                PlayerPrefs.SetInt("difficult_hard", m_difficuteHard);
            }
        }

        /// <summary>
        /// Recupera / atribui o valor do controle normal do jogo.
        /// </summary>
        public static bool normalControlMode
        {
            get
            {
                // Unlike difficultHard, this defaults to on when no key is saved.
                if (m_normalControlMode == -1)
                {
                    if (PlayerPrefs.HasKey("normal_control_mode"))
                    {
                        m_normalControlMode = PlayerPrefs.GetInt("normal_control_mode");
                    }
                    else
                    {
                        m_normalControlMode = 1;
                    }
                }

                return m_normalControlMode == 1;
            }

            set
            {
                m_normalControlMode = value ? 1 : 0;
                PlayerPrefs.SetInt("normal_control_mode", m_normalControlMode);
            }
        }

        /// <summary>
        /// Recupera / atribui se o controle é left handed.
        /// </summary>
        public static bool leftHanded
        {
            get
            {
                if (m_leftHanded == -1)
                {
                    // With no HasKey check, a missing key reads as PlayerPrefs' default of 0, so
                    // left-handed starts off.
                    m_leftHanded = PlayerPrefs.GetInt("left_handed");
                }

                return m_leftHanded == 1;
            }

            set
            {
                m_leftHanded = value ? 1 : 0;
                PlayerPrefs.SetInt("left_handed", m_leftHanded);
            }
        }

        /// <summary>
        /// Recupera / atribui o valor se vai haver moviments durante o jogo.
        /// </summary>
        public static bool doMoviments
        {
            get
            {
                // Movements default to off. GameBehavior reads this once in Awake, so a change
                // applies the next time that object wakes.
                if (m_doMoviments == -1)
                {
                    if (PlayerPrefs.HasKey("do_moviments"))
                    {
                        m_doMoviments = PlayerPrefs.GetInt("do_moviments");
                    }
                    else
                    {
                        m_doMoviments = 0;
                    }
                }

                return m_doMoviments == 1;
            }

            set
            {
                m_doMoviments = value ? 1 : 0;
                PlayerPrefs.SetInt("do_moviments", m_doMoviments);
            }
        }

        /// <summary>
        /// Recupera / atribui a quantidate de moedas armazenadas.
        /// </summary>
        public static int money
        {
            get
            {
                if (m_money == -1)
                {
                    // A missing key reads as 0 coins.
                    m_money = PlayerPrefs.GetInt("money");
                }

                return m_money;
            }

            set
            {
                m_money = value;
                PlayerPrefs.SetInt("money", value);
            }
        }

        /// <summary>
        /// Recupera os records do modo fácil.
        /// </summary>
        public static int[] recordsEasyMode
        {
            get
            {
                if (m_recordsEasyMode == null)
                {
                    // Loads all ten slots. A missing slot reads as 0, so a fresh list is ten
                    // zeros.
                    m_recordsEasyMode = new List<int>(10);
                    for (int i = 0; i < 10; i++)
                    {
                        m_recordsEasyMode.Add(PlayerPrefs.GetInt("record_easy_mode_" + i));
                    }
                }

                // ToArray returns a new array, so callers cannot change the cached list through
                // it; AddRecord edits the list directly.
                return m_recordsEasyMode.ToArray();
            }
        }

        /// <summary>
        /// Recupera os records do modo difícil.
        /// </summary>
        public static int[] recordsHardMode
        {
            get
            {
                // Same loading as the easy list, with the hard-mode key prefix.
                if (m_recordsHardMode == null)
                {
                    m_recordsHardMode = new List<int>(10);
                    for (int i = 0; i < 10; i++)
                    {
                        m_recordsHardMode.Add(PlayerPrefs.GetInt("record_hard_mode_" + i));
                    }
                }

                return m_recordsHardMode.ToArray();
            }
        }

        #region Music & Sounds
        /// <summary>
        /// Valor da Sensibilidade do jogo.
        /// </summary>
        public static float sensitivity
        {
            get
            {
                // Defaults to 0.9 when no key is saved.
                if (m_sensitivity == -1)
                {
                    if (PlayerPrefs.HasKey("sensitivity"))
                    {
                        m_sensitivity = PlayerPrefs.GetFloat("sensitivity");
                    }
                    else
                    {
                        m_sensitivity = 0.9F;
                    }
                }

                return m_sensitivity;
            }

            set
            {
                // Clamped to 0 to 1 before saving.
                m_sensitivity = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat("sensitivity", m_sensitivity);
            }
        }

        public static int pointsPerCoin
        {
            // Not stored in PlayerPrefs; get and set both go straight to the asset field.
            get { return instance.pointsPerCoin; }
            set { instance.pointsPerCoin = value; }
        }

        /// <summary>
        /// Volume da música.
        /// </summary>
        public static float musicVolume
        {
            get
            {
                // Full volume when no key is saved.
                if (m_musicVolume == -1)
                {
                    if (PlayerPrefs.HasKey("music_volume"))
                    {
                        m_musicVolume = PlayerPrefs.GetFloat("music_volume");
                    }
                    else
                    {
                        m_musicVolume = 1.0F;
                    }
                }

                return m_musicVolume;
            }

            set
            {
                m_musicVolume = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat("music_volume", m_musicVolume);
                // Applies the new level to the mixer right away.
                UpdateAudioVolume();
            }
        }

        /// <summary>
        /// Volume do som.
        /// </summary>
        public static float soundsVolume
        {
            get
            {
                if (m_soundsVolume == -1)
                {
                    if (PlayerPrefs.HasKey("sounds_volume"))
                    {
                        m_soundsVolume = PlayerPrefs.GetFloat("sounds_volume");
                    }
                    else
                    {
                        m_soundsVolume = 1.0F;
                    }
                }

                return m_soundsVolume;
            }

            set
            {
                m_soundsVolume = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat("sounds_volume", m_soundsVolume);
                // As with musicVolume, the level is saved and then applied, here to the
                // sound-effect mixer groups.
                UpdateAudioVolume();
            }
        }

        /// <summary>
        /// Mix para gerenciar todos os sons do jogo.
        /// </summary>
        public static AudioMixerGroup UISoundfxGroup
        {
            get
            {
                // Read from the asset on every access, with no caching.
                return instance.UISoundfxGroup;
            }
        }

        public static AudioMixer mainAudioMixer
        {
            get
            {
                return instance.mainAudioMixer;
            }
        }
        #endregion

        #region Advertising
        /// <summary>
        /// Delay minimo entre cada aparição do intersticial.
        /// </summary>
        public static float delayBetweenInterstitialAds
        {
            get
            {
                // Comes from the asset, whose field defaults to 120.
                return instance.delayBetweenInterstitialAds;
            }
        }

        /// <summary>
        /// Retorna se os ads foram desativados.
        /// </summary>
        public static bool adsFree
        {
            get
            {
                if (m_adsFree == -1)
                {
                    // A missing key reads as 0, so ads start enabled.
                    m_adsFree = PlayerPrefs.GetInt("ads_free");
                }
                
                return m_adsFree == 1;
            }

            set
            {
                m_adsFree = value ? 1 : 0;
                PlayerPrefs.SetInt("ads_free", m_adsFree);
            }
        }
        #endregion

        #region Language
        public static bool languageSelected
        {
            get
            {
                // A missing key reads as 0, so at first no language counts as chosen.
                if (m_languageSelected == -1)
                {
                    m_languageSelected = PlayerPrefs.GetInt("language_selected");
                }

                return m_languageSelected == 1;
            }

            set
            {
                m_languageSelected = value ? 1 : 0;
                PlayerPrefs.SetInt("language_selected", m_languageSelected);
            }
        }
        #endregion

        public static bool showTutorial
        {
            get
            {
                if (m_showTutorial == -1)
                {
                    if (PlayerPrefs.HasKey("show_tutorial"))
                    {
                        m_showTutorial = PlayerPrefs.GetInt("show_tutorial");
                    }
                    else
                    {
                        // The tutorial defaults to shown when no key is saved.
                        m_showTutorial = 1;
                    }
                }

                return m_showTutorial == 1;
            }

            set
            {
                // Saved as 1 or 0, so setting false keeps the tutorial off on later launches.
                m_showTutorial = value ? 1 : 0;
                PlayerPrefs.SetInt("show_tutorial", m_showTutorial);
            }
        }
    }
}
