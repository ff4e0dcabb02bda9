/*
 * Exposes the managers on this object through static fields. Awake copies each sibling component
 * into one, so each new scene repoints them; a missing component leaves null.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
    public static SoundManager soundManager;

    public static SceneManager sceneManager;

    public static CharacterManager characterManager;

    public static LocalizationManager localizationManager;

    public static AdsManager adsManager;

    private void Awake()
    {
        // The managers sit on this object beside it.
        soundManager = GetComponent<SoundManager>();
        sceneManager = GetComponent<SceneManager>();
        characterManager = GetComponent<CharacterManager>();
        localizationManager = GetComponent<LocalizationManager>();
        adsManager = GetComponent<AdsManager>();
    }
}
