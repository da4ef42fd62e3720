using UnityEngine;

public class Spikes : MonoBehaviour {
    /// <summary>
    /// Static, so the cooldown is shared by every spike in the scene. A hit on any spike blocks all
    /// spikes for 1.5 s.
    /// </summary>
    public static bool loseLifeCooldown = false; // prevents from lowering lives multiple time
    
    void Start()
    {
        // A cooldown whose spike went with its scene before it ended ends here.
        loseLifeCooldown = false;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // check if the player collided with a spike
        if (col.CompareTag("Player") && Player.Instance.swiped)
        {
            HandleSpike();
        } 
    }
    void CanLoseLifeAgain()
    {
        loseLifeCooldown = false;
    }
    // player loses a life if hit by a spike
    void HandleSpike()
    {
        // Owning this purchase makes spikes harmless.
        if (!GlobalVariables.mightyFingerBought) {
            if (!loseLifeCooldown) {
                loseLifeCooldown = true;
                // play sound
                SoundManager.Instance.Play_SpikesTouched();
                
                // lower player life 
                Player.Instance.LoseLife();
                
                // A string-based Invoke; renaming CanLoseLifeAgain silently breaks it. If this
                // spike is destroyed first, the flag stays true until the next spike starts.
                Invoke("CanLoseLifeAgain",1.5f);
            }
        }
    }
  
}
