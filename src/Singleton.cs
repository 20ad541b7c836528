using UnityEngine;

/// <summary>
/// MonoBehaviour base whose one instance is looked up in the scene on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	public static T GetInstance()
	{
		// Lazy lookup in the scene; logs an error and returns null if absent.
		if (_instance == null)
			_instance = (T)GameObject.FindObjectOfType(typeof(T));
		if ( _instance == null )
			Debug.LogError("Object "+typeof( T )+" Could not be found on scene "
				+ UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );

		return _instance;
	}
}
