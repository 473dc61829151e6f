using UnityEngine;

/// <summary>
/// Extension of the default MonoBehaviour with a singleton generic type.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	public bool m_dontDestroyOnLoad = true;

	public static T Instance
	{
		get;
		private set;
	}

	public virtual void Awake()
	{
		// This runs even on a duplicate that is about to be destroyed; it only affects that
		// duplicate, which goes away at the end of the frame.
		if ( m_dontDestroyOnLoad )
			DontDestroyOnLoad( gameObject );

		// The first instance to wake wins and every later copy destroys its whole GameObject,
		// including any other components on it.
		if ( Instance == null )
			Instance = this as T;
		else
			Destroy( gameObject );
	}
}
