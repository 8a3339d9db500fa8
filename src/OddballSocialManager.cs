/*
 * Links the player's PCubed account to Facebook and gathers friends' public game state. Start
 * handles a user already signed in through Facebook, subscribes to PCubed friend and login
 * changes, and initialises the Facebook SDK; OnFBConnectPressed leads to LoggedIn, which passes
 * the Facebook token to PCubed. Each friend update fetches public states by PCubed ID, maps each
 * one to a Facebook ID, and parses it into friendsData, then raises OnFriendDataLoaded.
 * friendsData is keyed by Facebook ID, and DownloadFriendIconByID looks entries up by that same
 * key.
 */
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using MelriLor.Core;
using System.Collections.Generic;
using System;

public class OddballSocialManager : MonoBehaviour {

	public GameObject friendPrefab ;
	bool FacebookLoggedIn = false ;
	public GameObject connectButton ;
	MelriLor.PCubed.PCubedManager pcubed ;

	public OddballTankGenerator[] generators ;

  public Action<Dictionary<string, FacebookFriend>> OnFriendDataLoaded;

  public Action OnFBLoggedIn;

  [SerializeField]
  public int NumOfFriendsToShow = 20;
  [SerializeField]
  public int NumOfFriendsInvite = 20;

  [SerializeField]
  private Dictionary<string, FacebookFriend> friendsData;

  public class FacebookFriend
  {
    public int doomsday { get; set; }
    public double mutants { get; set; }
    public Texture2D icon;
    public string username;

  };
  
	void Start () {
	
		pcubed = MelriLor.Core.Singleton<TIRPCubedManager>.Instance.PCubedManager ;

    friendsData = new Dictionary<string, FacebookFriend>();

   
    // The && chain stops at the first missing service or user, so CurrentUser is only read once
    // the service exists.
    var _hasFacebookLogin = pcubed.GetService<MelriLor.PCubed.Services.UserService>() != null 
        && pcubed.GetService<MelriLor.PCubed.Services.UserService>().CurrentUser != null 
        && pcubed.GetService<MelriLor.PCubed.Services.UserService>().CurrentUser.HasAuthService("facebook");

    if(_hasFacebookLogin)
     {
      //has fb login
      Log.Debug("FB: we have logged in with a user that has facebook auth");
      OnFBLoggedIn();

      List<MelriLor.PCubed.User> _currentFriends = (List<MelriLor.PCubed.User>)pcubed.GetService<MelriLor.PCubed.Services.UserService>().CurrentUserFriends;
      OnPCubedFriendUpdated(_currentFriends);
     }
    // The subscriptions come after the direct handling above, so the current friend list is
    // processed once right away and again on each later update.
    pcubed.GetService<MelriLor.PCubed.Services.UserService>().FriendsUpdated += OnPCubedFriendUpdated;
    pcubed.GetService<MelriLor.PCubed.Services.UserService>().LoginChanged += OnPCubedLogin;
    FB.Init();

	}
	
	// Update is called once per frame
	void Update () {
	}

  void OnPCubedLogin(MelriLor.PCubed.User user)
  {
    if (user.HasAuthService("facebook"))
    {

      if (OnFBLoggedIn != null)
        OnFBLoggedIn();
    }
  }

  public void OnFBConnectPressed()
  {
    // Requests only the friends-list read permission.
    var perms = new List<string>(){"user_friends"};
    FB.LogInWithReadPermissions(perms, LoggedIn);
  }


	/// <summary>
	/// An empty Error means Facebook login succeeded and its access token goes to PCubed.
	/// FacebookLoggedIn is set before that PCubed login finishes. A failure in either step shows
	/// the same error popup.
	/// </summary>
	public void LoggedIn(ILoginResult result)
	{
		if(string.IsNullOrEmpty(result.Error))
		{
			FacebookLoggedIn = true;
      
      TIRPCubedManager.Instance.LoginToPCubedWithFacebook((bool loggedIn) =>{
      
      if(loggedIn)
      {

        if (OnFBLoggedIn != null)
          OnFBLoggedIn();
      }
      else
      {
        MessagePopup.ShowErrorMessage("Dialog_FB_ERROR_Message", "Dialog_FB_ERROR_Title");
      }
      }, result.AccessToken.TokenString);
		}
		else 
		{
      MessagePopup.ShowErrorMessage("Dialog_FB_ERROR_Message", "Dialog_FB_ERROR_Title");
		}
	}

  /// <summary>
  /// Converts the friends to PCubed IDs and fetches their public states. OnFriendDataLoaded is
  /// raised only when friendsData ends up non-empty; a failed fetch shows the error popup instead.
  /// </summary>
  public void OnPCubedFriendUpdated(List<MelriLor.PCubed.User> pcubedFriends)
  {

    //convert to userids
    List<long> _friendIds = new List<long>();
    Log.Debug("FB: number of pcubed friends: " + pcubedFriends.Count.ToString());
    foreach(MelriLor.PCubed.User user in pcubedFriends)
    {

      _friendIds.Add(user.PCubedID);
      Log.Debug("FB:friends: " + user.PCubedID.ToString());
    }

    pcubed.GetService<MelriLor.PCubed.Services.PublicUserStateService>()
    .FetchStates(_friendIds, (bool success, List<MelriLor.PCubed.Services.PublicUserState> userstates) => 
    {

      if(success)
      {
        Log.Debug("FB: FetchStates succeeded. Number of UserStates: " + userstates.Count.ToString());
        ProcessPublicUserStates(userstates);
        if(friendsData.Count > 0)
        {
          //if there are any friend states returned basically.
          Log.Debug("FB: Friend data is updated, inform managers and controllers.");
          if (OnFriendDataLoaded != null)
            OnFriendDataLoaded(friendsData);
        }
      }
      else
      {
        Log.Debug("FB: FetchStates failed.");
        MessagePopup.ShowErrorMessage("Dialog_FB_ERROR_Message", "Dialog_FB_ERROR_Title");
      }
      

    });
  }


  /// <summary>
  /// The id is a Facebook ID, the same key used in friendsData; the downloaded texture is stored on
  /// that entry before it is passed to the callback.
  /// </summary>
  public void DownloadFriendIconByID(string id, Action<Texture2D> OnFriendIconDownloaded)
  {
    FB.API(string.Format("/{0}/picture", id), HttpMethod.GET, (result) => { 
      FacebookFriend friend = friendsData[id];
      friend.icon = result.Texture;


      if(OnFriendIconDownloaded != null)
        OnFriendIconDownloaded(result.Texture);
    });
  }

  /// <summary>
  /// Invites up to NumOfFriendsInvite recipients with the message and title strings as given; the
  /// result is only logged.
  /// </summary>
  public void RequestInvitableFriends()
  {
    FB.AppRequest(
            message: "Dialog_FB_INVITE_Message",
            filters: null,
            excludeIds: null,
            maxRecipients: NumOfFriendsInvite,
            data: string.Empty,
            title: "Dialog_FB_INVITE_Title",
            callback: (result) => { Log.Debug("FB:"+result.RawResult); }
        );
  }

  #region Private Methods


  /// <summary>
  /// Each state is matched to a friend by PCubed ID. The current player is skipped, as are friends
  /// without a facebook auth service; the rest are parsed under their Facebook ID.
  /// </summary>
  void ProcessPublicUserStates(List<MelriLor.PCubed.Services.PublicUserState> userstates)
  {
    
    List<MelriLor.PCubed.User> _currentUserList = (List<MelriLor.PCubed.User>)pcubed.GetService<MelriLor.PCubed.Services.UserService>().CurrentUserFriends;


    for (int i = 0; i < userstates.Count; ++i)
    {
      MelriLor.PCubed.Services.PublicUserState _userstate = userstates[i];
      long _userId = _userstate.UserID;

      MelriLor.PCubed.User _targetUser =
               _currentUserList.Find(m => m.PCubedID == _userId);

      MelriLor.PCubed.UserAuthService _facebookAuth = _targetUser.AllAuthServices.Find(m => m.Type == "facebook");
      Log.Debug("FB:user state: " + _userstate.UserID);
      if (_userId == pcubed.GetService<MelriLor.PCubed.Services.UserService>().CurrentUser.PCubedID)
      { 
        //skip current player
        continue;
      }

      //check facebook Auth
      if(_facebookAuth != null)
      {

        string _facebookId = _facebookAuth.ID;
        Log.Debug("FB: Parsing friend: " + _facebookId);

        ParsePublicUserState(_userstate.State, _facebookId);
      }
      else
      {
        //no facebook id. maybe a person not joined facebook game. skip it
        continue;
      }

    }


  }

  /// <summary>
  /// Expects the JSON written by OddballManager.UpdateUserState, with "investors" and "resets"
  /// stored as strings. An entry is stored even when parsing fails, and it replaces any earlier
  /// entry for that id, including its icon. The method returns true only when both values parsed.
  /// </summary>
  private bool ParsePublicUserState(string userstate, string id)
  {
    Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(userstate);
    if (dict == null || dict.Count == 0)
      return false;

    double investors = 0;
    int resets = 0;

    // && short-circuits, so when investors fails to parse, resets is not parsed and stays 0, and a
    // failed TryParse also leaves its own value at 0.
    bool parsed = double.TryParse((string)dict["investors"], out investors)
              && int.TryParse((string)dict["resets"], out resets);

    FacebookFriend friend = new FacebookFriend();
    friend.doomsday = resets;
    friend.mutants = investors;
    friendsData[id] = friend;
    Log.Debug("FB: Friend id: " + id + " investors: " + investors + " resets: " + resets);

    return parsed;

  }
  
#endregion
}
