/*
 * Holds one AudioSource per game sound or music track, kept alive across scenes as a single shared
 * instance, and plays or stops each one through its own method. Each play method first returns
 * when its source field is unassigned, then checks a static toggle: musicOn for the two music
 * tracks and soundOn for everything else, where only the value 1 means on. Awake loads both
 * toggles from PlayerPrefs, or writes the defaults on first run, so they are set before callers
 * reach the play methods. FadeOut must be started as a coroutine by the caller, and it restores
 * the source's volume once the source has stopped.
 */
using UnityEngine;
/// <summary>
/// SoundManager.cs
/// List of sounds
/// </summary>

public class SoundManager : MonoBehaviour
{
    public static bool forceTurnOff;    // toggle state
    /// <summary>
    /// The value 1 turns music on, and since every check compares with 1, any other stored value
    /// counts as off. Being static, it is shared by all callers and is not lost when duplicate
    /// instances are destroyed; Awake overwrites it from the "MusicOn" key.
    /// </summary>
    public static int musicOn = 1;	// toggle state 
    /// <summary>
    /// Follows the same rule as musicOn for every non-music sound, and is loaded from the "SoundOn"
    /// key.
    /// </summary>
    public static int soundOn = 1;  // toggle state 
    public AudioSource menuMusic;
    public AudioSource gameplayMusic;
    public AudioSource buttonClick;
    public AudioSource lockedWorldClick;
    public AudioSource inAppBought;
    public AudioSource flyAroundZombieMoving;
    public AudioSource worldUnlocked;
    public AudioSource zombieKilled;
    /// <summary>
    /// Play_ZombieKilled picks zombieKilled2 to zombieKilled4 at random alongside zombieKilled, and
    /// its null check covers only zombieKilled, so these three need a source assigned whenever
    /// zombieKilled has one.
    /// </summary>
    public AudioSource zombieKilled2;
    public AudioSource zombieKilled3;
    public AudioSource zombieKilled4;
    public AudioSource removeSkate;
    public AudioSource removeTrashcan;		
    public AudioSource removeArmor;
    public AudioSource protectorZombieMoving;
    public AudioSource bombLaunched;
    public AudioSource laserActivated;
    public AudioSource slowTimeActivated;
    public AudioSource childArriving;
    public AudioSource childKilled;
    public AudioSource fireTouchActive;
    public AudioSource spendMoney;
    public AudioSource levelCompleted;
    public AudioSource levelFailed;
    public AudioSource coinCollect;
    /// <summary>
    /// Each talking variant has its own play method, but only this first one has a stop method.
    /// </summary>
    public AudioSource zombieTalking;
    public AudioSource zombieTalking2;
    public AudioSource zombieTalking3;
    public AudioSource zombieTalking4;
    public AudioSource zombieTalking5;
    public AudioSource zombieTalking6;
    public AudioSource zombieTalking7;
    public AudioSource zombieTalking8;
    public AudioSource levitatingZombieMoving;
    public AudioSource loseLife;
    public AudioSource spikesTouched;
    public AudioSource portalActivated;
    public AudioSource portalTeleported;
    public AudioSource speedBoostActivated;
    public AudioSource skaterZombieMoving;
    public AudioSource doorClose;
    public AudioSource doorOpen;
    public AudioSource activateStar1;
    public AudioSource activateStar2;
    public AudioSource activateStar3;
    public AudioSource castShield;
    public AudioSource zombieBurning;
    public AudioSource zombieProtectorHit;
    public AudioSource slowTimeFinished;
    public AudioSource noMoney;
    [HideInInspector]
    public bool laserPlaying;
    [HideInInspector]
    public bool flyAroundZombiePlaying;
    [HideInInspector]
    public bool levitatingZombiePlaying;
    /// <summary>
    /// Caches the result of the Instance lookup and stays null until Instance is first read.
    /// </summary>
    private static SoundManager instance;
    /// <summary>
    /// Only Play_LevitatingZombieMoving reads this flag, so setting it false silences that one
    /// sound while soundOn stays 1.
    /// </summary>
    [HideInInspector]
    public bool soundsAllowed = true;
    /// <summary>
    /// Returns the cached instance, or searches the loaded scenes on first use or after the cached
    /// object has been destroyed, since a destroyed Unity object compares equal to null. It returns
    /// null if no SoundManager exists.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType returns one active object of the type, and which one it returns
                // is not defined when several exist; the Awake check keeps whichever one it picks.
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }

            return instance;
        }
    }
    /// <summary>
    /// Persists across scene loads and loads the saved toggles before anything plays. A second
    /// SoundManager, in a scene loaded again, gives way to the one already kept.
    /// </summary>
    void Awake()
    {
        // On the first Awake the lookup finds this object, so it stays. When a later scene brings
        // another SoundManager, Instance already points at the kept one, so the newcomer destroys
        // itself and returns before it can reload prefs or rename itself.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Keep this object as we go from scene to another
        DontDestroyOnLoad(gameObject);

        // We assign a name to the object just to have a nicer presentation (if we want to get this object easier by using GameObject.Find("SoundManager")).
        // It does not make any difference anyway
        gameObject.name = GetType().ToString();
        // Load PlayerPrefs 
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            // Both keys are always written together below, so the presence of "SoundOn" is taken
            // to mean "MusicOn" exists too. GetInt on a missing key would return 0, which would
            // turn music off.
            musicOn = PlayerPrefs.GetInt("MusicOn");
            soundOn = PlayerPrefs.GetInt("SoundOn");
        }
        else // We don't have PlayerPrefs yet, save default values
        {
            // On first run this writes the current static values (1 unless changed earlier), and
            // Save flushes them to disk at once rather than waiting for a clean quit.
            PlayerPrefs.SetInt("MusicOn", musicOn);
            PlayerPrefs.SetInt("SoundOn", soundOn);
            PlayerPrefs.Save();
        }
        // Keeps the screen awake during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }

    /// <summary> 
    /// Fades out a target sound
    /// Time shouldn't be negative
    /// </summary> 
    public System.Collections.IEnumerator FadeOut(AudioSource sound, float time)
    {
        // The volume is saved so the source can be reused at its usual level after the fade.
        float originalVolume = sound.volume;
        // Each pass lowers the volume by at most time and then waits one frame, so the fade length
        // is counted in frames. For example, volume 1 with time 0.05 reaches 0 after 20 frames,
        // however long those frames take. With time 0 the volume never changes and the loop keeps
        // yielding.
        while (sound.volume != 0)
        {
            // MoveTowards stops exactly at 0 rather than going below it, so the != test does end
            // the loop.
            sound.volume = Mathf.MoveTowards(sound.volume, 0, time);
            yield return null;
        }
        // Stopping before the volume is put back keeps the restored level from being heard on the
        // tail of the clip.
        sound.Stop();
        sound.volume = originalVolume;
    }

    /// <summary> 
    /// Music & sound methods
    /// </summary> 
    public void Play_MenuMusic()
    {
        // The null check skips sources not assigned in the Inspector, so a scene that lacks a
        // given sound can still call these methods without error.
        if (menuMusic != null)
        {
            // Music is gated by musicOn rather than soundOn, so the two toggles act independently.
            if (musicOn == 1)
                menuMusic.Play();
        }
    }
    public void Play_GameplayMusic()
    {
        if (gameplayMusic != null)
        {
            if (musicOn == 1)
                gameplayMusic.Play();
        }
    }
    public void Play_ButtonClick()
    {
        if (buttonClick != null)
        {
            if (soundOn == 1)
                buttonClick.Play();
        }
    }
    public void Play_LockedWorldClick()
    {
        if (lockedWorldClick != null)
        {
            if (soundOn == 1)
                lockedWorldClick.Play();
        }
    }
    public void Play_InAppBought()
    {
        if (inAppBought != null)
        {
            if (soundOn == 1)
                inAppBought.Play();
        }
    }
    public void Play_FlyAroundZombieMoving()
    {
        if (flyAroundZombieMoving != null)
        {
            if (soundOn == 1)
            {
                // The volume is forced to full before each play, so a lower level left on the
                // source from earlier use does not carry over.
                flyAroundZombieMoving.volume = 1;
                flyAroundZombieMoving.Play();
            }
        }
    }
    public void Play_WorldUnlocked()
    {
        if (worldUnlocked != null)
        {
            if (soundOn == 1)
                worldUnlocked.Play();
        }
    }
    public void Play_ZombieKilled()
    {
        if (zombieKilled != null)
        {
            if (soundOn == 1)
            {
                // Random.Range with int arguments excludes the upper bound, so x runs from 0 to
                // 99.
                int x = Random.Range(0, 100);

                // The branches split the 100 values as 76–99 (24 values) for zombieKilled, 51–75
                // (25) for the second, 26–50 (25) for the third and 0–25 (26) for the fourth. For
                // example, x = 60 plays zombieKilled2.
                if (x > 75)
                    zombieKilled.Play();
                else if (x > 50)
                    zombieKilled2.Play();
                else if (x > 25)
                    zombieKilled3.Play();
                else
                    zombieKilled4.Play();
            }
        }
    }
    public void Play_RemoveSkate()
    {
        if (removeSkate != null)
        {
            if (soundOn == 1)
                removeSkate.Play();
        }
    }
    public void Play_RemoveTrashcan()
    {
        if (removeTrashcan != null)
        {
            if (soundOn == 1)
                removeTrashcan.Play();
        }
    }
    public void Play_RemoveArmor()
    {
        if (removeArmor != null)
        {
            if (soundOn == 1)
                removeArmor.Play();
        }
    }
    public void Play_ProtectorZombieMoving()
    {
        if (protectorZombieMoving != null)
        {
            if (soundOn == 1)
                protectorZombieMoving.Play();
        }
    }
    public void Play_BombLaunched()
    {
        if (bombLaunched != null)
        {
            if (soundOn == 1)
                bombLaunched.Play();
        }
    }
    public void Play_LaserActivated()
    {
        if (laserActivated != null)
        {
            if (soundOn == 1)
                laserActivated.Play();
        }
    }
    public void Play_SlowTimeActivated()
    {
        if (slowTimeActivated != null)
        {
            if (soundOn == 1)
                slowTimeActivated.Play();
        }
    }
    public void Play_ChildArriving()
    {
        if (childArriving != null)
        {
            if (soundOn == 1)
                childArriving.Play();
        }
    }
    public void Play_ChildKilled()
    {
        if (childKilled != null)
        {
            if (soundOn == 1)
                childKilled.Play();
        }
    }
    public void Play_FireTouchActive()
    {
        if (fireTouchActive != null)
        {
            if (soundOn == 1){
                // This applies the same full-volume reset as the fly-around sound, but writes the
                // volume only when the level differs.
                if (fireTouchActive.volume != 1)
                    fireTouchActive.volume = 1;
                fireTouchActive.Play();
            }
        }
    }

    public void Play_SpendMoney()
    {
        if (spendMoney != null)
        {
            if (soundOn == 1)
                spendMoney.Play();
        }
    }

    public void Play_LevelCompleted()
    {
        if (levelCompleted != null)
        {
            if (soundOn == 1)
                levelCompleted.Play();
        }
    }

    public void Play_LevelFailed()
    {
        if (levelFailed != null)
        {
            if (soundOn == 1)
                levelFailed.Play();
        }
    }

    public void Play_CoinCollect()
    {
        if (coinCollect != null)
        {
            if (soundOn == 1)
                coinCollect.Play();
        }
    }

    public void Play_ZombieTalking()
    {
        if (zombieTalking != null)
        {
            if (soundOn == 1)
                zombieTalking.Play();
        }
    }
    public void Play_ZombieTalking2()
    {
        if (zombieTalking2 != null)
        {
            if (soundOn == 1)
                zombieTalking2.Play();
        }
    }
    public void Play_ZombieTalking3()
    {
        if (zombieTalking3 != null)
        {
            if (soundOn == 1)
                zombieTalking3.Play();
        }
    }
    public void Play_ZombieTalking4()
    {
        if (zombieTalking4 != null)
        {
            if (soundOn == 1)
                zombieTalking4.Play();
        }
    }
    public void Play_ZombieTalking5()
    {
        if (zombieTalking5 != null)
        {
            if (soundOn == 1)
                zombieTalking5.Play();
        }
    }
    public void Play_ZombieTalking6()
    {
        if (zombieTalking6 != null)
        {
            if (soundOn == 1)
                zombieTalking6.Play();
        }
    }
    public void Play_ZombieTalking7()
    {
        if (zombieTalking7 != null)
        {
            if (soundOn == 1)
                zombieTalking7.Play();
        }
    }

    public void Play_ZombieTalking8()
    {
        if (zombieTalking8 != null)
        {
            if (soundOn == 1)
                zombieTalking8.Play();
        }
    }

    public void Play_LevitatingZombieMoving()
    {
        if (levitatingZombieMoving != null)
        {
            // This is the only play method that also honours soundsAllowed.
            if (soundOn == 1 && soundsAllowed) 
                levitatingZombieMoving.Play();
        }
    }

    public void Play_LoseLife()
    {
        if (loseLife != null)
        {
            if (soundOn == 1)
                loseLife.Play();
        }
    }
    public void Play_SpikesTouched()
    {
        if (spikesTouched != null)
        {
            if (soundOn == 1)
                spikesTouched.Play();    
        }
    }
  
    public void Play_PortalActivated()
    {
        if (portalActivated != null)
        {
            if (soundOn == 1)
                portalActivated.Play();
        }
    }
   
    public void Play_SpeedBoostActivated()
    {
        if (speedBoostActivated != null)
        {
            if (soundOn == 1)
                speedBoostActivated.Play();
        }
    }
    
    public void Play_SkaterZombieMoving()
    {
        if (skaterZombieMoving != null)
        {
            if (soundOn == 1)
                skaterZombieMoving.Play();
        }
    }

    public void Play_DoorClose()
    {
        if (doorClose != null)
        {
            if (soundOn == 1)
                doorClose.Play();
        }
    }

    public void Play_DoorOpen()
    {
        if (doorOpen != null)
        {
            if (soundOn == 1)
                doorOpen.Play();
        }
    }
    public void Play_ActivateStar1()
    {
        if (activateStar1 != null)
        {
            if (soundOn == 1)
                activateStar1.Play();
        }
    }
    public void Play_ActivateStar2()
    {
        if (activateStar2 != null)
        {
            if (soundOn == 1)
                activateStar2.Play();
        }
    }
    public void Play_ActivateStar3()
    {
        if (activateStar3 != null)
        {
            if (soundOn == 1)
                activateStar3.Play();

        }
    }

    public void Play_CastShield()
    {
        if (castShield != null)
        {
            if (soundOn == 1)
                castShield.Play();
        }
    }

    public void Play_ZombieBurning()
    {
        if (zombieBurning != null)
        {
            if (soundOn == 1)
                zombieBurning.Play();
        }
    }

    public void Play_ZombieProtectorHit()
    {
        if (zombieProtectorHit != null)
        {
            if (soundOn == 1)
                zombieProtectorHit.Play();
        }
    }

    public void Play_PortalTeleported()
    {
        if (portalTeleported != null)
        {
            if (soundOn == 1)
                portalTeleported.Play();
        }
    }

    public void Play_SlowTimeFinished()
    {
        if (slowTimeFinished != null)
        {
            if (soundOn == 1)
                slowTimeFinished.Play();
        }
    }

    public void Play_NoMoney()
    {
        if (noMoney != null)
        {
            if (soundOn == 1)
                noMoney.Play();
        }
    }

    /// <summary>
    /// Stop methods are gated by the same toggle as their play methods, so while the toggle is
    /// anything but 1 the call leaves the source as it is.
    /// </summary>
    public void Stop_MenuMusic()
    {
        if (menuMusic != null)
        {
            if (musicOn == 1)
                menuMusic.Stop();
        }
    }

    public void Stop_GameplayMusic()
    {
        if (gameplayMusic != null)
        {
            if (musicOn == 1)
                gameplayMusic.Stop();
        }
    }

    /// <summary>
    /// Only the first talking source can be stopped here; zombieTalking2 to zombieTalking8 play to
    /// their end.
    /// </summary>
    public void Stop_ZombieTalking()
    {
        if (zombieTalking != null)
        {
            if (soundOn == 1)
                zombieTalking.Stop();
        }
    }

    public void Stop_FlyAroundZombieMoving()
    {
        if (flyAroundZombieMoving != null)
        {
            if (soundOn == 1)
                flyAroundZombieMoving.Stop();
        }
    }

    public void Stop_SkaterZombieMoving()
    {
        if(skaterZombieMoving != null)
        {
            if (soundOn == 1)
                skaterZombieMoving.Stop();
        }
    }
    public void Stop_LaserActivated()
    {
        if (laserActivated != null)
        {
            if (soundOn == 1)
                laserActivated.Stop();
        }
    }

    public void Stop_LevitatingZombieMoving()
    {
        if (levitatingZombieMoving != null)
        {
            if (soundOn == 1)
                levitatingZombieMoving.Stop();
        }
    }
}
