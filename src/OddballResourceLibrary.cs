/*
 * Builds a name-to-Character lookup in Awake from the inspector array, keyed by each entry's first
 * definition name and skipping entries that have no definitions; Get returns null for unknown
 * names.
 */
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;

public class OddballResourceLibrary : MonoBehaviour
{
  public Character[] OddballDefinitions;

  private Dictionary<string, Character> Definitions { get; set; }

  void Awake()
  {
    Definitions = new Dictionary<string, Character>();
    for( int i = 0 ; i < OddballDefinitions.Length ; ++i )
    {
      if( OddballDefinitions[ i ].Definitions.Length > 0 )
      {
        Definitions.Add( OddballDefinitions[ i ].Definitions[ 0 ].Name, OddballDefinitions[ i ] );
      }
    }
  }

  public Character Get( string name )
  {
    Character character = null;
    if( Definitions.TryGetValue( name, out character ) )
    {
      return character;
    }
    return null;
  }
}
