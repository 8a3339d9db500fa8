/*
 * Drives the friend tank screen. It hides the connect button after Facebook login. When friend
 * data arrives, it fills name plates with usernames and downloaded icons and shows the add button
 * for the next free tank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelriLor;
using MelriLor.Core;

public class TanksController : MonoBehaviour {

    public GameObject ConnectNowButton;
    public GameObject[] Addbuttons;
    public GameObject[] NamePlates;

    OddballSocialManager social;

    void Awake() {
        social = OddballManager.Instance.GetComponent<OddballSocialManager>();
        social.OnFBLoggedIn += OnFacebookLoggedIn;
        social.OnFriendDataLoaded += OnFriendsDataLoaded;
        // With zero friends, only the first add button is shown. Done here, not in Start, because
        // Start runs when the tanks are first opened, after friends may have loaded.
        SetupAddButtons(0);
    }

    /// <summary>
    /// Events are unsubscribed here so the social manager does not call into a destroyed
    /// controller.
    /// </summary>
    void OnDestroy() {
        social.OnFBLoggedIn -= OnFacebookLoggedIn;
        social.OnFriendDataLoaded -= OnFriendsDataLoaded;
    }

	// Update is called once per frame
	void Update () {
        
	}

    public void OnFBConnectClicked() {
        social.OnFBConnectPressed();        
    }

    public void OnInviteClicked() {
        social.RequestInvitableFriends();
    }

    void OnFacebookLoggedIn() {
        Log.Debug("FB: Tank Controller: Turn off connect button.");
        ConnectNowButton.SetActive(false);
    }

    void OnFriendsDataLoaded(Dictionary<string, OddballSocialManager.FacebookFriend> friendData) {
        Log.Debug("FB: Tank Controller: Setup tanks with friend data.");
        // Max of 5 friends are being returned.
        int numToBuild = Mathf.Clamp(friendData.Count, 0, 5);
        int index = 0;
        Log.Debug("FB: Tank Controller: number of friends: " + friendData.Count);
        foreach (var friend in friendData)
        {            
            // Shows only the add button at position numToBuild, the first empty tank; with 3
            // friends that is Addbuttons[3].
            SetupAddButtons(numToBuild);
            if (index > numToBuild)
            {
                NamePlates[index].SetActive(false);
            }
            else
            {
                NamePlates[index].GetComponentInChildren<Text>(true).text = friend.Value.username;
                // The index is copied so the download callback, which may run later, uses this
                // plate rather than the incremented index.
                int plateIndex = index;
                social.DownloadFriendIconByID(friend.Key, (tex) =>
                {
                    // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
                    Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    NamePlates[plateIndex].GetComponentInChildren<Image>(true).sprite = sprite;
                });
            }
            index++;
        }     
    }

    /// <summary>
    /// When NumOfFriends is at or beyond the button count, every add button is hidden.
    /// </summary>
    void SetupAddButtons(int NumOfFriends) {
        for (int i = 0; i < Addbuttons.Length; i++)
        {
            if (i == NumOfFriends)
                Addbuttons[i].SetActive(true);
            else
                Addbuttons[i].SetActive(false);
        }        
    }

    public void SetupMessageTray() {

    }
}
