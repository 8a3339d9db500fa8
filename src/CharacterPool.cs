/*
 * Wraps each RoomCharacterDefinition in a CharacterVisual, then indexes them by asset name and
 * groups them into six per-environment lists sorted by name. Initialise must run before either
 * GetResource overload, since both read collections it creates. Calling it again clears and
 * rebuilds them from the current Definitions array.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterPool : SingletonInstance<CharacterPool>
{
    public RoomCharacterDefinition[] Definitions;

    private Dictionary<string, CharacterVisual> DefinitionsByName { get; set; }

    private List<CharacterVisual>[] EnvironmentDefinitions { get; set; }

    public void Initialise()
    {
        if (DefinitionsByName == null)
        {
            DefinitionsByName = new Dictionary<string, CharacterVisual>();
        }

        if (EnvironmentDefinitions == null)
        {
            // Six environment slots, so a definition's Environment must be 0 to 5 or the Add below
            // throws.
            EnvironmentDefinitions = new List<CharacterVisual>[6];
            for (int e = 0; e < EnvironmentDefinitions.Length; ++e)
            {
                EnvironmentDefinitions[e] = new List<CharacterVisual>();
            }
        }

        DefinitionsByName.Clear();
        for (int e = 0; e < EnvironmentDefinitions.Length; ++e)
        {
            EnvironmentDefinitions[e].Clear();
        }

        for (int i = 0; i < Definitions.Length; ++i)
        {
            CharacterVisual visual = new CharacterVisual()
            {
                CharacterDefinition = Definitions[i],
            };
            
            string key = Definitions[i].name;
            // Add throws on a repeated name, so every definition name must be unique.
            DefinitionsByName.Add(key, visual);

            int env = Definitions[i].Environment;
            EnvironmentDefinitions[env].Add(visual);
        }

        for (int e = 0; e < EnvironmentDefinitions.Length; ++e)
        {
            // Ordinal-independent string order: names like room01 and room02 end up in that order
            // within each environment list.
            EnvironmentDefinitions[e].Sort((CharacterVisual a, CharacterVisual b) =>
            {
                return a.CharacterDefinition.name.CompareTo(b.CharacterDefinition.name);
            });
        }
    }

    public CharacterVisual GetResource(int environment, int room, int locator)
    {
        // Environment and room are shifted to one-based and locator is not, so environment 0, room
        // 2, locator 5 looks up "env01_room03_locator05"; an unknown name returns null.
        string key = string.Format("env{0:D2}_room{1:D2}_locator{2:D2}", (environment + 1), (room + 1), locator);
        CharacterVisual visual = null;
        DefinitionsByName.TryGetValue(key, out visual);

        return visual;
    }

    public List<CharacterVisual> GetResource(int environment)
    {
        if (0 <= environment && environment < EnvironmentDefinitions.Length)
        {
            return EnvironmentDefinitions[environment];
        }

        // Out-of-range environments return null rather than throwing; callers get the shared
        // internal list otherwise.
        return null;
    }
    
    public class CharacterVisual
    {
        public RoomCharacterDefinition CharacterDefinition { get; set; }

        public CharacterEvolutionMappings.EvoState EvolutionState { get; set; }
    }
}
