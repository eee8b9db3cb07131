using UnityEngine;

/// <summary>
/// The program's start: the component on the first scene's object, which the engine runs first. It
/// builds what the scenes held (the scenes themselves are not part of the project's files).
/// </summary>
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
