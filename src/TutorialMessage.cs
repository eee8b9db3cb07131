/*
 * Holds the text field that IngameGui writes tutorial messages into.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMessage : MonoBehaviour
{
    public Text message;
}
