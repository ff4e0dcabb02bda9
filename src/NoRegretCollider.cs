using UnityEngine;

public class NoRegretCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The character is killed only while a run is in progress and still alive, and only for
        // the object tagged Character, so the trigger fires once per death.
        if (SceneManager.gameState == "Scene" && CharacterManager.isAlive && other.tag == "Character")
        {
            Managers.characterManager.wrongWayObj.SetActive(true);
            Managers.characterManager.Die();
            Managers.characterManager.shieldAnim.SetTrigger("Disappear");
            // A continue offer is made only if the score reaches 30% of the high score, no
            // continue has been used yet this run, and a rewarded ad is available.
            if (SceneManager.score >= PlayerPrefs.GetInt("HiScore") * 0.3f && !SceneManager.alreadyContinued && Managers.adsManager.HasIncentivizedAds())
            {
                Managers.sceneManager.ShowContinuePopup();
            }
            else
            {
                Managers.sceneManager.LoadGameOver();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // A character that lingers in the trigger is killed as on enter; the 30% score check gates
        // only the continue offer.
        OnTriggerEnter2D(other);
    }
}
