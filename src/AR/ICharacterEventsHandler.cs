/*
 * Callbacks for character load errors, the first and later character births, a change of
 * controlled character, and deletion of all characters.
 */
using UnityEngine;

namespace AR
{
    public interface ICharacterEventsHandler
    {
        void HandleLoadCharacterError(string _error);

        void FirstCharacterBorn(CCharacter newCharacter);

        void NewCharacterBorn(CCharacter _newCharacter, CharacterData _data);

        void GetCurrentControlledCharacterChanged(CCharacter _newCharacter);

        void AllCharacterDeleted();
    }
}
