/*
 * Lazily creates one component per type on its own GameObject that survives scene loads;
 * Initialize is an overridable no-op hook.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				var singleton = new GameObject("(singleton) " + typeof(T).Name);
				_instance = singleton.AddComponent<T>();
				DontDestroyOnLoad(singleton);
			}
			return _instance;
		}
	}

	public virtual void Initialize()
	{
	}
}
