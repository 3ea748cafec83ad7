using UnityEngine;

/// <summary>
/// One live instance per type: the one already taken, else the active one in the scene, else a new object
/// named like the type. A second copy that wakes while the first lives destroys its object.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;
	private bool _initialized;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				T found = (T)FindObjectOfType(typeof(T));
				if (found == null)
					found = new GameObject(typeof(T).Name).AddComponent<T>();
				found.TakePlace();
			}
			return _instance;
		}
	}

	private void TakePlace()
	{
		_instance = (T)this;
		if (!_initialized)
		{
			_initialized = true;
			Init();
		}
	}

	private void Awake()
	{
		if (_instance == null)
			TakePlace();
		else if (_instance != this)
			Destroy(gameObject);
	}

	public virtual void Init()
	{
	}
}
