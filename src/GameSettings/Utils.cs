/*
 * Supplies file-system paths for the game, each worked out on first read and cached in a static
 * field. Every base path comes from Application.persistentDataPath. The two folder properties add
 * a fixed subfolder name and create that directory if it does not exist yet.
 */
using System.IO;
using UnityEngine;

namespace GameSettings
{
    public static class Utils
    {
        /// <summary>
        /// Each field is filled by its property on first read and then reused.
        /// </summary>
        private static string m_applicationDataPath = string.Empty;
        private static string m_localApplicationDataPath = string.Empty;
        private static string m_settingsFolderPath = string.Empty;
        private static string m_myDocumentsFodlerPath = string.Empty;
        private static string m_resourcesFolderPath = string.Empty;

        /// <summary>
        /// Retorna o diretorio do caminho da Application Data.
        /// </summary>
        public static string applicationDataPath
        {
            get
            {
                if (m_applicationDataPath == string.Empty)
                {
                    // Same source as localApplicationDataPath and myDocumentsFolderPath, so all
                    // three return the same directory.
                    m_applicationDataPath = Application.persistentDataPath;
                }

                return m_applicationDataPath;
            }
        }

        /// <summary>
        /// Retorna o diretorio do caminho da Local Application Data.
        /// </summary>
        public static string localApplicationDataPath
        {
            get
            {
                if (m_localApplicationDataPath == string.Empty)
                {
                    m_localApplicationDataPath = Application.persistentDataPath;
                }

                return m_localApplicationDataPath;
            }
        }

        /// <summary>
        /// Retorna o caminho da pasta das configurações do jogo.
        /// </summary>
        public static string settingsFolderPath
        {
            get
            {
                if (m_settingsFolderPath == string.Empty)
                {
                    // Built from applicationDataPath, so reading it also fills that cache.
                    m_settingsFolderPath = Path.Combine(applicationDataPath, "KeepyUppyChampion");

                    // Checked only on the first read; a directory removed later is not created
                    // again by this property.
                    if (!Directory.Exists(m_settingsFolderPath))
                    {
                        Directory.CreateDirectory(m_settingsFolderPath);
                    }
                }

                return m_settingsFolderPath;
            }
        }
        
        public static string myDocumentsFolderPath
        {
            get
            {
                if (m_myDocumentsFodlerPath == string.Empty)
                {
                    m_myDocumentsFodlerPath = Application.persistentDataPath;
                }

                return m_myDocumentsFodlerPath;
            }
        }

        /// <summary>
        /// Retorna o caminho da pasta de resources das lojas.
        /// </summary>
        public static string resourcesFolderPath
        {
            get
            {
                if (m_resourcesFolderPath == string.Empty)
                {
                    // Same subfolder name under the same base as settingsFolderPath, so both
                    // properties point at one directory.
                    m_resourcesFolderPath = Path.Combine(myDocumentsFolderPath, "KeepyUppyChampion");

                    if (!Directory.Exists(m_resourcesFolderPath))
                    {
                        Directory.CreateDirectory(m_resourcesFolderPath);
                    }
                }

                return m_resourcesFolderPath;
            }
        }
    }
}
