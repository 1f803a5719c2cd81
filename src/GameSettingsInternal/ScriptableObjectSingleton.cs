using UnityEngine;

namespace GameSettingsInternal
{
    public class ScriptableObjectSingleton<T> : ScriptableObject where T : ScriptableObject
    {
        private static T m_instance;
        public static T instance
        {
            get
            {
                //If there is no instance for that singleton, 
                //loads it from the "Game Settings" folder
                //in Resources
                if (m_instance == null)
                {
                    string objectName = typeof(T).Name;
                    // The asset must sit at Resources/Game Settings/<type name>. If it is missing,
                    // this returns null and the load is retried on every access.
                    m_instance = Resources.Load<T>("Game Settings/" + objectName);
                }
                return m_instance;
            }
        }
    }
}
