using UnityEngine;

/// <summary>The character slot machine shown on the character select screen.</summary>
public class CharacterSelectMachine : MonoBehaviour
{
}
