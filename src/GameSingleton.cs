using UnityEngine;


public class GameSingleton<T> : MonoBehaviour where T : Component
{
    private static T m_instance;
    protected static T instance
    {
        get
        {
            //If there is no instance for that singleton, 
            //creates a new one and attatches this script
            //to it
            if (m_instance == null)
            {
                GameObject gameObject = new GameObject(typeof(T).Name);
                // AddComponent runs Awake at once, and Awake already stores this component and
                // marks it DontDestroyOnLoad.
                m_instance = gameObject.AddComponent<T>();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Subclasses that override this must call base.Awake(). Without it, duplicates survive and the
    /// instance is never registered.
    /// </summary>
    protected virtual void Awake()
    {
        if (m_instance == null)
        {
            //If Singleton not has a value we set it to this object
            m_instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //If Singleton has a value we destroy this
            //object
            Destroy(gameObject);
        }
    }
}


public class SceneSingleton<T> : MonoBehaviour where T : Component
{
    private static T m_instance;
    public static T instance
    {
        get
        {
            //If there is no instance for that singleton,
            //Find a instance that already exist on scene
            if (m_instance == null)
            {
                // Finds only active objects. The result is not kept across scenes, so after an
                // unload the next access searches again.
                m_instance = FindObjectOfType<T>();
            }
            return m_instance;
        }
    }
    protected virtual void Awake()
    {
        // The first Awake wins. Later copies are neither destroyed nor registered.
        if (m_instance == null)
        {
            //If Singleton not has a value we set it to this object
            m_instance = this as T;
        }
    }
}
