using System;
using System.Collections;
using UnityEngine;
using MelriLor.Core;
using MelriLor.PCubed.Services;

/// <summary>
/// The game's link to the PCubed server: device and Facebook logins and push registration. The
/// server's client shows the forced-upgrade dialog with TIRForcedUpgradeHandler's texts.
/// </summary>
public class TIRPCubedManager : Singleton<TIRPCubedManager>
{
	public MelriLor.PCubed.PCubedManager PCubedManager { get; private set; }

	private void Awake()
	{
		PCubedManager = new MelriLor.PCubed.PCubedManager(new TIRForcedUpgradeHandler());
	}

	/// <summary>
	/// Logs this device in and waits for the server's answer, then reports it (onComplete may be
	/// null).
	/// </summary>
	public IEnumerator LoginToPCubed(Action<bool> onComplete)
	{
		bool answered = false;
		bool success = false;
		PCubedManager.GetService<UserService>().LoginWithDevice(SystemInfo.deviceUniqueIdentifier, (bool ok) =>
		{
			success = ok;
			answered = true;
		});

		yield return new WaitUntil(() => answered);

		Log.Debug("PCubed device login " + (success ? "succeeded" : "failed"));
		if (onComplete != null)
		{
			onComplete(success);
		}
	}

	public void LoginToPCubedWithFacebook(Action<bool> onComplete, string accessToken)
	{
		PCubedManager.GetService<UserService>().LoginWithFacebook(accessToken, onComplete);
	}

	public void RegisterForPushNotifications()
	{
		PCubedManager.GetService<PushNotificationService>().Register(SystemInfo.deviceUniqueIdentifier, (bool ok) =>
		{
			Log.Debug("PCubed push registration " + (ok ? "succeeded" : "failed"));
		});
	}
}
