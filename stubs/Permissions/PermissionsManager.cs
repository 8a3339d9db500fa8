// Stand-in for Android's runtime permissions: the device's answer is a host setting (no device here).
using System;
using System.Collections.Generic;
using UnityEngine;

public class PermissionsManager : MonoBehaviour
{
	public enum Permission
	{
		STORAGE
	}

	private static PermissionsManager m_instance;

	public static PermissionsManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<PermissionsManager>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Raised with the device's answer to each request.
	/// </summary>
	public static event Action<bool> PermissionsRequestReturned;

	/// <summary>
	/// Host setting: the answer the device gives to a request.
	/// </summary>
	public bool GrantOnRequest = true;

	private readonly Dictionary<Permission, bool> m_answers = new Dictionary<Permission, bool>();

	/// <summary>
	/// True once a request for it was granted.
	/// </summary>
	public bool IsPermissionAllowed(Permission permission)
	{
		bool allowed;
		return m_answers.TryGetValue(permission, out allowed) && allowed;
	}

	public void RequestPermissions(Permission permission)
	{
		bool granted = GrantOnRequest;
		m_answers[permission] = granted;
		if (PermissionsRequestReturned != null)
		{
			PermissionsRequestReturned(granted);
		}
	}
}
