/*
 * Debug IMGUI panel with buttons to log in to PCubed and to register for push notifications, plus
 * labels for connection state and the current user ID.
 */
using UnityEngine;
using MelriLor.Core;

using MelriLor.PCubed;
using MelriLor.PCubed.Services;

public class TIRPCubedDemo : MonoBehaviour
{
	public void OnGUI()
	{
		GUILayout.BeginVertical();
		
		// Login
		if(GUILayout.Button("Login to PCubed"))
		{
			// Login runs as a coroutine on this behaviour, with null as its argument.
			StartCoroutine(TIRPCubedManager.Instance.LoginToPCubed(null));
		}
		
		// Register for Push Notes
		if(GUILayout.Button("Register for Push Notes"))
		{
			TIRPCubedManager.Instance.RegisterForPushNotifications();
		}
		
		// ID's
		GUILayout.Label("Connected to PCubed: " + (CoreObjectManager.ServerConnection.IsReady ? "Yes" : "No"));
		
		// The service or the user may be absent, so the ID label appears only when both exist.
		UserService userService = CoreObjectManager.ServiceManager.GetService<UserService>();
		if(userService != null && userService.CurrentUser != null)
		{
			GUILayout.Label("Current User ID: " + userService.CurrentUser.PCubedID);
		}
		
		GUILayout.EndVertical();
	}
}
