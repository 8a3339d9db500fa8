/*
 * Generic MonoBehaviour base that keeps the first awakened instance of T in the static Instance
 * property.
 */
using UnityEngine;
using MelriLor.Core;

public abstract class SingletonInstance<T> : MonoBehaviour where T : SingletonInstance<T>
{
	protected SingletonInstance() {}

	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		// set the singleton
		if (Instance == null)
		{
			Instance = this as T;
		}
		else
		{
			// A later instance is only logged and left in place, so Instance keeps the first one.
			Log.Error("An instance of " + typeof(T).ToString() + " already exists");
		}
	}
}
