/*
 * Keeps gem counts and the alive flag in statics. Awake loads the saved gems and resets the rest;
 * Die clears alive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : MonoBehaviour
{
    public static int gem;

    public static int lastGemCollected;

    public static bool isAlive;

    public Text gemText;

    public GameObject wrongWayObj;

    public Animator shieldAnim;

    private void Awake()
    {
        gem = PlayerPrefs.GetInt("Gem");
        lastGemCollected = 0;
        isAlive = true;
    }

    public void Die()
    {
        isAlive = false;
    }
}
