/*
 * Tracks the collectible Oddball entries, their tunable settings, the free-spin count and the
 * rewards pending for duplicate pulls. Game data goes in through SetupOddballData, which builds or
 * grows the list and attaches data by index, and SetupOddballSettings, which overrides the field
 * defaults. A pull uses GetRandomOddball and AddOddball; GenerateOddballDuplicateReward stores a
 * reward in one pending property, and CommitPendingRewards pays out and clears every pending
 * property. ToDictionary and FromDictionary save and restore ownership, spins and pending rewards,
 * and loading pays out the restored rewards at once. Oddballs stays null until SetupOddballData or
 * FromDictionary creates it, so the methods that loop over it need one of those to run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;
using Facebook.MiniJSON;


/// <summary>
/// Both required siblings are guaranteed to exist, so the lazy GetComponent lookups in Resources
/// and PerksManager have something to find.
/// </summary>
[RequireComponent( typeof( OddballPerksManager ) )]
[RequireComponent( typeof( OddballResourceLibrary ) )]
public class OddballManager : MonoBehaviour
{
  /// <summary>
  /// Raised by AddOddball after NumOwned has been incremented, so listeners see the new count.
  /// </summary>
  public System.Action<Oddball> OnOddballAdded;

  /// <summary>
  /// Filled on first access to Instance by a scene search; Unity's overloaded == also treats a
  /// destroyed object as null, which triggers a new search.
  /// </summary>
  private static OddballManager s_instance;
  private OddballResourceLibrary m_resourceLibrary;
  private OddballPerksManager m_perksManager;

  //Settings, loaded from the game data
  private int m_gatchaCost = 5; //"GatchaCost" (int)
  private float m_duplicateOddballCoinReward = 15; //"DuplicateOddballCoinReward" (float)
  private float m_duplicateOddballMutantReward = 0.06f; //"DuplicateOddballMutantReward" (float)
  private float m_duplicateOddballGoldReward = 10; //"DuplicateOddballGoldReward" (float)
  /// <summary>
  /// The three proportions are relative weights for GenerateOddballDuplicateReward; the defaults
  /// 79, 19 and 2 add up to 100. The reward values scale differently: the coin value multiplies
  /// income per second, the mutant value is a fraction of the investor total, and the gold value is
  /// a flat amount.
  /// </summary>
  private float m_duplicateOddballCoinProportion = 79.0f; //"DuplicateOddballCoinProportion" (float)
  private float m_duplicateOddballMutantProportion = 19.0f; //"DuplicateOddballMutantProportion" (float)
  private float m_duplicateOddballGoldProportion = 2.0f; //"DuplicateOddballGoldProportion" (float)
  //End of settings

  public static OddballManager Instance
  {
    get
    {
      if( s_instance == null )
      {
        s_instance = GameObject.FindObjectOfType<OddballManager>();
      }
      return s_instance;
    }
  }

  public OddballResourceLibrary Resources
  {
    get
    {
      if( m_resourceLibrary == null )
      {
        m_resourceLibrary = GetComponent<OddballResourceLibrary>();
      }
      return m_resourceLibrary;
    }
  }

  public OddballPerksManager PerksManager
  {
    get
    {
      if( m_perksManager == null )
      {
        m_perksManager = GetComponent<OddballPerksManager>();
      }
      return m_perksManager;
    }
  }

  public List<Oddball> Oddballs { get; private set; }

  public int GatchaCost
  {
    get { return m_gatchaCost; }
  }

  /// <summary>
  /// Raised by one for each ended UnlockSpace tutorial, lowered by UseFreeSpin, and saved in the
  /// profile.
  /// </summary>
  public int NumFreeSpins { get; private set; }

  /// <summary>
  /// The pending rewards are set by GenerateOddballDuplicateReward and saved with the profile, so
  /// an unpaid reward survives a reload and is paid by FromDictionary.
  /// </summary>
  public double PendingCoinReward { get; private set; }

  public double PendingMutantReward { get; private set; }

  public double PendingGoldReward { get; private set; }

  void Start()
  {
    // Relies on TutorialManager.Instance already existing when this component starts.
    TutorialManager.Instance.OnTutorialEnded += OnTutorialEnded;
  }

  void OnTutorialEnded( Tutorial tutorial )
  {
    if( tutorial.Type == Tutorial.TutorialType.UnlockSpace )
      NumFreeSpins = NumFreeSpins + 1;
  }

  /// <summary>
  /// Only grows the list and never shrinks it, and new entries take their list index as constructor
  /// argument. With 3 existing entries and count 5, it adds Oddball(3) and Oddball(4); with count
  /// 2, nothing changes.
  /// </summary>
  private void CreateOddballs( int count )
  {
    if( Oddballs == null )
    {
      Oddballs = new List<Oddball>();
      for( int i = 0 ; i < count ; ++i )
        Oddballs.Add( new Oddball( i ) );
    }
    else
    {
      if( Oddballs.Count < count )
      {
        for( int i = Oddballs.Count ; i < count ; ++i )
          Oddballs.Add( new Oddball( i ) );
      }
    }
  }

  /// <summary>
  /// Publishes the lifetime resets and the investor total as a JSON object of strings under
  /// "resets" and "investors". OddballSocialManager.ParsePublicUserState reads these same keys back
  /// as strings for each friend.
  /// </summary>
  public void UpdateUserState()
  {
    Dictionary<string,string> userState = new Dictionary<string, string>();
    userState.Add("resets", ClickerGameController.Instance.LifeTimeResets.ToString());
    userState.Add("investors", InvestorManager.Instance.CurrentInvestorTotal.ToString());


    TIRPCubedManager.Instance.PCubedManager.GetService<MelriLor.PCubed.Services.PublicUserStateService>().SetCurrentUserState(Json.Serialize(userState), (bool saved) =>{
     if(saved)
      {
        Log.Debug("Saved current user state: " + Json.Serialize(userState)); 
      }
     
    });

  }

  /// <summary>
  /// Row i of the game data belongs to Oddballs[i]. Rows that are not dictionaries, or whose
  /// Resource comes out null, leave that entry's previous Data in place, which is null for a newly
  /// created entry.
  /// </summary>
  public void SetupOddballData( List<object> gameData )
  {
    if( gameData != null )
    {
      CreateOddballs( gameData.Count );
      for( int i = 0 ; i < gameData.Count ; ++i )
      {
        Dictionary<string, object> data = gameData[ i ] as Dictionary<string, object>;
        if( data != null )
        {
          OddballData info = new OddballData();
          info.Setup( data, this );
          if( info.Resource != null )
          {
            Oddballs[ i ].Data = info;
          }
        }
      }
    }
  }

  /// <summary>
  /// Each row is a Setting/Value pair. Rows missing either key, or naming an unknown setting, are
  /// ignored and leave the defaults. A setting that appears twice keeps its last value.
  /// </summary>
  public void SetupOddballSettings( List<object> gameData )
  {
    if( gameData != null )
    {
      for( int i = 0 ; i < gameData.Count ; ++i )
      {
        Dictionary<string, object> data = gameData[ i ] as Dictionary<string, object>;
        if( data != null )
        {
          if( data.ContainsKey( "Setting" ) && data.ContainsKey( "Value" ) )
          {
            string settingId = data[ "Setting" ].ToString();
            if( settingId == "GatchaCost" )
            {
              m_gatchaCost = JSONTools.ReadInt( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballCoinReward" )
            {
              m_duplicateOddballCoinReward = JSONTools.ReadFloat( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballMutantReward" )
            {
              m_duplicateOddballMutantReward = JSONTools.ReadFloat( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballGoldReward" )
            {
              m_duplicateOddballGoldReward = JSONTools.ReadFloat( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballCoinProportion" )
            {
              m_duplicateOddballCoinProportion = JSONTools.ReadFloat( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballMutantProportion" )
            {
              m_duplicateOddballMutantProportion = JSONTools.ReadFloat( data[ "Value" ] );
            }
            else if( settingId == "DuplicateOddballGoldProportion" )
            {
              m_duplicateOddballGoldProportion = JSONTools.ReadFloat( data[ "Value" ] );
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Only valid entries are written, keyed by Key with NumOwned as the value, next to the spin
  /// count and the three pending rewards.
  /// </summary>
  public Dictionary<string, object> ToDictionary()
  {
    Dictionary<string, object> profile = new Dictionary<string, object>();

    Dictionary<string, object> oddballs = new Dictionary<string, object>();
    for( int i = 0 ; i < Oddballs.Count ; ++i )
    {
      if( Oddballs[ i ].IsValid )
        oddballs.Add( Oddballs[ i ].Key, Oddballs[ i ].NumOwned );
    }
    profile.Add( "OddballsOwned", oddballs );

    profile.Add( "NumFreeSpins", NumFreeSpins );
    profile.Add( "PendingCoinReward", PendingCoinReward );
    profile.Add( "PendingMutantReward", PendingMutantReward );
    profile.Add( "PendingGoldReward", PendingGoldReward );

    return profile;
  }

  /// <summary>
  /// Ownership is matched by Key, not by position. Keys missing from the save, at either level,
  /// leave the current values unchanged.
  /// </summary>
  public void FromDictionary( Dictionary<string, object> profile )
  {
    object obj = null;
    if( profile.TryGetValue( "OddballsOwned", out obj ) )
    {
      Dictionary<string, object> oddballs = obj as Dictionary<string, object>;
      // Creates the list when the profile loads before game data, sized to the saved count; it
      // never shrinks a list already built from game data.
      CreateOddballs( oddballs.Count );
      for( int i = 0 ; i < Oddballs.Count ; ++i )
      {
        object value = null;
        if( oddballs.TryGetValue( Oddballs[ i ].Key, out value ) )
        {
          Oddballs[ i ].NumOwned = Convert.ToInt32( value );
        }
      }
    }

    if( profile.TryGetValue( "NumFreeSpins", out obj ) )
    {
      NumFreeSpins = Convert.ToInt32( obj );
    }
    if( profile.TryGetValue( "PendingCoinReward", out obj ) )
    {
      PendingCoinReward = Convert.ToDouble( obj );
    }
    if( profile.TryGetValue( "PendingMutantReward", out obj ) )
    {
      PendingMutantReward = Convert.ToDouble( obj );
    }
    if( profile.TryGetValue( "PendingGoldReward", out obj ) )
    {
      PendingGoldReward = Convert.ToDouble( obj );
    }

    // Restored pending rewards are granted right away and zeroed.
    CommitPendingRewards();
  }

  /// <summary>
  /// Only valid entries whose Environment is at most the highest purchased casino sector take part,
  /// weighted by GatchaProportion. When nothing qualifies, the fallback -1 fails the range check
  /// and the method returns null.
  /// </summary>
  public Oddball GetRandomOddball()
  {
    ProportionChance<int> chance = new ProportionChance<int>();
    int maxSector = CasinoManager.Instance.MaxCasinoPurchased;
    for( int i = 0 ; i < Oddballs.Count ; ++i )
    {
      if( Oddballs[ i ].IsValid && Oddballs[ i ].Data.Environment <= maxSector )
        chance.Add( i, Oddballs[ i ].Data.GatchaProportion );
    }
    int result = chance.GetRandom( -1 );
    if( 0 <= result && result < Oddballs.Count )
    {
      return Oddballs[ result ];
    }
    return null;
  }

  /// <summary>
  /// Picks one prize type from the three configured weights, with Cash as the fallback, and assigns
  /// only that pending property. It overwrites the property and does not add to it.
  /// </summary>
  public void GenerateOddballDuplicateReward()
  {
    //Generate type
    ProportionChance<ClickerConstants.Prize> chance = new ProportionChance<ClickerConstants.Prize>();
    chance.Add( ClickerConstants.Prize.Cash, m_duplicateOddballCoinProportion );
    chance.Add( ClickerConstants.Prize.Shares, m_duplicateOddballMutantProportion );
    chance.Add( ClickerConstants.Prize.Gold, m_duplicateOddballGoldProportion );
    ClickerConstants.Prize prize = chance.GetRandom( ClickerConstants.Prize.Cash );

    //Assign amount
    switch( prize )
    {
      case ClickerConstants.Prize.Cash:
        // With the default multiplier of 15, the reward equals fifteen seconds of combined income
        // across all games.
        PendingCoinReward = LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * m_duplicateOddballCoinReward;
        break;
      case ClickerConstants.Prize.Shares:
        // With the default of 0.06, an investor total of 1000 gives 60; a total of 10 gives 0.6,
        // which is raised to the floor of 1.
        PendingMutantReward = Math.Max( InvestorManager.Instance.CurrentInvestorTotal * m_duplicateOddballMutantReward, 1 );
        break;
      case ClickerConstants.Prize.Gold:
        PendingGoldReward = m_duplicateOddballGoldReward;
        break;
    }
  }

  /// <summary>
  /// Returns the first valid entry whose Room matches the room controller's ItemTopic and whose
  /// Environment matches the sector index, or null.
  /// </summary>
  public Oddball GetOddballForRoom( Room room )
  {
    if( room != null )
    {
      for( int i = 0 ; i < Oddballs.Count ; ++i )
      {
        Oddball oddball = Oddballs[ i ];
        if( oddball.IsValid
          && oddball.Data.Room == room.Controller.ItemTopic
          && oddball.Data.Environment == room.Sector.SectorIndex )
        {
          return oddball;
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Invalid entries count toward neither total; owned counts only unlocked entries.
  /// </summary>
  public void GetUniqueOddballCount( out int owned, out int total )
  {
    owned = 0;
    total = 0;
    for( int i = 0 ; i < Oddballs.Count ; ++i )
    {
      if( Oddballs[ i ].IsValid )
      {
        if( Oddballs[ i ].IsUnlocked )
          owned++;
        total++;
      }
    }
  }

  /// <summary>
  /// Never lets the count go below zero; with no spins left the call does nothing.
  /// </summary>
  public void UseFreeSpin()
  {
    if( NumFreeSpins > 0 )
    {
      NumFreeSpins--;
    }
  }

  /// <summary>
  /// A null argument is ignored and raises no event; the owned count has no upper limit.
  /// </summary>
  public void AddOddball( Oddball oddball )
  {
    if( oddball != null )
    {
      oddball.NumOwned++;
      if( OnOddballAdded != null )
        OnOddballAdded( oddball );
    }
  }

  /// <summary>
  /// Each pending reward is paid only when it is positive and is reset to zero afterwards, so
  /// calling this again does not pay the same reward twice.
  /// </summary>
  public void CommitPendingRewards()
  {
    if( PendingCoinReward > 0 )
    {
      ClickerGameController.Instance.AddCash( PendingCoinReward, false );
      PendingCoinReward = 0;
    }

    if( PendingMutantReward > 0 )
    {
      InvestorManager.Instance.AddSharesBonus( PendingMutantReward );
      PendingMutantReward = 0;
    }

    if( PendingGoldReward > 0 )
    {
      ClickerGameController.Instance.AddGold( PendingGoldReward );
      PendingGoldReward = 0;
    }
  }
}
