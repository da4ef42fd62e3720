/*
 * Runs one-time guided tutorials on chosen levels. LoadXML reads the level list from the
 * XML/Tutorial resource and merges it with a completion map kept in PlayerPrefs under "Tutorial".
 * CheckIfTutorialLevel picks the uncompleted node for a level, and ResolveTutorial starts the
 * coroutine whose name that node holds. Each coroutine spawns and freezes enemies or sets a
 * power-up price to zero, shows a highlight, hand and text through SetTutorialElements, then polls
 * a flag set elsewhere (requiredToKill, expectingColliderClick, a coin or a bought flag). It then
 * hides the overlay with TutorialDone and calls CheckTutorialStatus, which ends the tutorial or
 * moves on to the node's second step; SaveTutorial and ReturnOriginalPriceIfNeeded persist
 * completion and undo a lowered price.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Filled by LoadXML with one node per XML level element, in file order. CheckIfTutorialLevel
    /// reads its Count, so LoadXML must have run first or that lookup throws on a null list.
    /// </summary>
    private List<TutorialNode> listOfTutorialNodes;
    /// <summary>
    /// Holds a copy of the chosen node, because TutorialNode is a struct. Changes made here by
    /// CheckTutorialStatus to currentUnlockable and currentPlace never reach the entry in
    /// listOfTutorialNodes.
    /// </summary>
    public TutorialNode currentTutorial;
    [HideInInspector]
    public int requiredToKill;
    public GameObject tutorialObject;
    /// <summary>
    /// This class only ever sets it to true, from CheckTutorialStatus, once the node's last step
    /// has finished.
    /// </summary>
    [HideInInspector]
    public bool tutorialDone;
    /// <summary>
    /// Click-gated coroutines wait for this to become true. Several of them clear it to false on
    /// entry, and this class never sets it to true itself.
    /// </summary>
    [HideInInspector]
    public bool expectingColliderClick;
    /// <summary>
    /// Running index into EnemyManager.Instance.spawnedEnemies for the enemy tutorials after the
    /// first. Each spawn takes the slot at this index and increments it, and the resumed wave is
    /// started at the resulting index. For example, ProtectorZombie starting at 0 uses slots 0, 1
    /// and 2 and resumes the wave at 3. This class never resets it.
    /// </summary>
    private int customZombies;
    /// <summary>
    /// Set to true by CheckTutorialStatus and read by the enemy coroutines to decide whether to
    /// spawn the rest of the wave. Nothing here sets it back to false, so once true it stays true
    /// on this component.
    /// </summary>
    private bool continueWithWave;
    /// <summary>
    /// Maps level id to completed flag and mirrors the PlayerPrefs string. SaveTutorial writes its
    /// entries back in enumeration order.
    /// </summary>
    private Dictionary<int, bool> tutorialDictionary;
    /// <summary>
    /// Records that ProtectorZombie switched off an owned fire touch, so the flag can be handed
    /// back after the protector dies.
    /// </summary>
    private bool activateFireTouch;

    /// <summary>
    /// Prompt texts picked by fixed index, 0 through 20, from the coroutines below, so reordering
    /// or inserting entries changes which prompt each tutorial shows. The \n sequences are the line
    /// breaks of the TextMesh.
    /// </summary>
    private string[] TutorialTexts = new string[] {"Tap on the zombie to kill it.",                            
                                                   "Slide over multiple zombies \nto kill them all at the same time.",                         
                                                   " Tap on the coin to collect it\nbefore it disappears.", 
                                                   "Don't tap on spikes, \nthey will harm you.\n\n\nTap to continue",                         
                                                   "Meet the Zombie Runner,\nit's very fast.\nTap or slide to kill it.",                 
                                                   "Mighty finger unlocked!\n\nIt protects you from the spikes.\n\n\nIt's free the first time.",                       
                                                   "The child is your friend,\ndon't tap on it\nbecause you'll lose.",                   
                                                   "Meet the Zig-Zag Zombie, \nit changes direction.\n\nTap to continue",             
                                                   "Meet the Armor Zombie.\nTap to destroy armor,\nthen tap to kill it.\nYou can't slide over it.",                    
                                                   "Bomb superpower unlocked!\nUse it to destroy\nall zombies on the screen.\n\nIt's free the first time.",                       
                                                   "Fire touch unlocked!\n\nSlide to burn everything.\n\nIt's free the first time.",                     
                                                   "Speed Boost speeds up zombies\nfor a short period of time.\n\nTap to continue", 
                                                   "Meet the Skater Zombie.\nSlide to remove it from the skate,\nthen tap or slide to kill it.",               
                                                   "Laser superpower unlocked!\nUse it to burn zombies\nwhen they are near you.\n\nIt's free the first time.",                       
                                                   "Meet the Trash Can Zombie.\nSlide upwards to remove the\n trash can, then tap\n or slide to kill it.",             
                                                   "Slow Time superpower\nunlocked!\n\nUse it to slow down\nall zombies temporarily.\n\nIt's free the first time.",                      
                                                   "Extra Lives unlocked!\n\nYou get 2 more lives\non this level.\n\nIt's free the first time.",                 
                                                   "Meet the Flying Zombie.\nDon't touch it, it'll go away.", 
                                                   "Meet the Levitating Zombie.\nIt can be killed\nonly when on the ground.",                 
                                                   "Meet the Zombie Protector.\nIt casts shields on others,\ntap tim repeatedly\nto weaken it and remove \n the shields.",
                                                   "This is a portal.\nIt teleports zombies near you.\n\nTap to continue"};

    /// <summary>
    /// One level element from the tutorial XML, read by child position in LoadXML. As a value type,
    /// it is copied on every assignment and list read.
    /// </summary>
    public struct TutorialNode
    {
        /// <summary>
        /// Value of the level's id attribute and the key used in tutorialDictionary and
        /// CheckIfTutorialLevel.
        /// </summary>
        public int level;
        /// <summary>
        /// Names handed to StartCoroutine(string), so each must exactly match an IEnumerator method
        /// name in this class. An empty unlockable2 marks a one-step tutorial in
        /// CheckTutorialStatus.
        /// </summary>
        public string unlockable, unlockable2;
        public bool completed;
        /// <summary>
        /// Raw text of the third to fifth child elements of the level.
        /// </summary>
        public string wave1, wave2, wave3;
        public string obstacles;
        /// <summary>
        /// Place names for the two steps. CheckTutorialStatus chains the second step at once only
        /// when place is "ResolveWaves" and place2 is "ResolveWaves" or "Superpower".
        /// </summary>
        public string place, place2;
        /// <summary>
        /// Track the active step. They start equal to unlockable and place and are switched to the
        /// second pair by CheckTutorialStatus.
        /// </summary>
        public string currentUnlockable, currentPlace;
    }

    /// <summary>
    /// One slot shared by every power-up coroutine for the price it set to zero, so only one
    /// lowered price can be held at a time. It is -1 until the first power-up coroutine runs.
    /// </summary>
    private int originalPrice = -1;
    /// <summary>
    /// Two-letter code (MF, BO, FT, LA, SL, EL) of the power-up whose price is currently zero.
    /// Empty means there is nothing for ReturnOriginalPriceIfNeeded to restore.
    /// </summary>
    private string powerUpWithChangedPrice = string.Empty;

    /// <summary>
    /// The saved format is entries "level#True" or "level#False" joined by '_', so "1#False_3#True"
    /// loads as {1: false, 3: true}. With no saved key, every XML level starts as false and the new
    /// string is written. When a saved map exists, any XML level id missing from it makes the
    /// lookup at node.completed throw KeyNotFoundException.
    /// </summary>
    public void LoadXML()
    {
        // The dictionary is recreated on every call, so calling LoadXML again discards in-memory
        // completion and reloads it from PlayerPrefs.
        tutorialDictionary = new Dictionary<int, bool>();
        string toSave = string.Empty;
        string[] levels = null;
        bool dictionaryAlreadyExists = false;

        if (PlayerPrefs.HasKey("Tutorial"))
        {
            dictionaryAlreadyExists = true;
            toSave = PlayerPrefs.GetString("Tutorial");
            levels = toSave.Split('_');
            for (int i = 0; i < levels.Length; i++)
            {
                // Only the exact text "True", which is what bool.ToString writes in SaveTutorial,
                // counts as completed; anything else reads as false. An entry without '#' throws
                // IndexOutOfRangeException, and a repeated level id throws on Add.
                bool value = levels[i].Split('#')[1].Equals("True") ? true : false;
                tutorialDictionary.Add(int.Parse(levels[i].Split('#')[0]), value);
            }
        }
        else
        {
            // The first-run string is seeded with this literal, and the loop skips appending for i
            // == 0, so the first saved entry is this text rather than the first XML id. With XML
            // ids 1, 3 and 5, the result is "1#False_3#False_5#False".
            toSave = "1#False";
        }

        // Expects a text asset at Resources/XML/Tutorial whose root has one child element per
        // tutorial level.
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("XML/Tutorial");
        string xmlString = xmlTextAsset.text;
        XElement levelsXmlData = XElement.Parse(xmlString);

        // Each level element needs an id attribute and at least eight children, read by position
        // and not by tag name. Moving a child element inside a level changes which field it fills.
        IEnumerable<XElement> xmlLevels = levelsXmlData.Elements();
        int totlevels = xmlLevels.Count();
        listOfTutorialNodes = new List<TutorialNode>();
        IEnumerable<XElement> children;
        // A single struct is reused across iterations. Every field is assigned before Add, so no
        // value from the previous level carries over into the next node.
        TutorialNode node;
        for (int i = 0; i < totlevels; i++)
        {
            node.level = int.Parse(xmlLevels.ElementAt(i).Attribute("id").Value);
            children = xmlLevels.ElementAt(i).Elements();
            node.unlockable = children.ElementAt(0).Value;
            node.unlockable2 = children.ElementAt(1).Value;
            node.wave1 = children.ElementAt(2).Value;
            node.wave2 = children.ElementAt(3).Value;
            node.wave3 = children.ElementAt(4).Value;
            node.obstacles = children.ElementAt(5).Value;
            node.place = children.ElementAt(6).Value;
            node.place2 = children.ElementAt(7).Value;

            // First run: every level starts uncompleted, and its id is appended to the save string
            // being built.
            if (!dictionaryAlreadyExists)
            {
                node.completed = false;

                // Index 0 is skipped here because the seeded "1#False" literal already stands as
                // the first entry.
                if (i > 0)
                {
                    toSave += "_" + node.level + "#False";
                }
                
                tutorialDictionary.Add(node.level, false);
            }
            else
            {
                // Existing save: completion comes from the stored map, keyed by the XML id.
                node.completed = tutorialDictionary[node.level];
            }

            // Every node starts on its first step.
            node.currentUnlockable = node.unlockable;
            node.currentPlace = node.place;

            listOfTutorialNodes.Add(node);
        }

        // PlayerPrefs is only written on the first run; after that, only SaveTutorial changes the
        // stored string.
        if (!dictionaryAlreadyExists)
        {
            PlayerPrefs.SetString("Tutorial", toSave);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// LoadXML is not called here, so it has to be invoked before CheckIfTutorialLevel or
    /// ResolveTutorial are used.
    /// </summary>
    void Start()
    {
        
    }

    /// <summary>
    /// Returns true and sets currentTutorial for the first node with this level that is not
    /// completed. The check reads the completion copied into the list at load time. SaveTutorial
    /// updates only the dictionary and PlayerPrefs, so a level finished this session still returns
    /// true until LoadXML runs again.
    /// </summary>
    public bool CheckIfTutorialLevel(int level)
    {
        for (int i = 0; i < listOfTutorialNodes.Count; i++)
        {
            if (listOfTutorialNodes[i].level == level)
            {
                // Completed nodes are passed over; if the XML repeats a level id, the first
                // uncompleted match wins.
                if (!listOfTutorialNodes[i].completed)
                {
                    currentTutorial = listOfTutorialNodes[i];
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The coroutine is chosen only from currentTutorial.currentUnlockable through
    /// StartCoroutine(string), so CheckIfTutorialLevel must have set currentTutorial first. A value
    /// of "Bomb", for example, starts Bomb().
    /// </summary>
    public void ResolveTutorial(int tutorialLevel, string tutorialPlace)
    {
        StartCoroutine(currentTutorial.currentUnlockable);
    }

    /// <summary>
    /// Called at the end of each tutorial coroutine. If the first step ends and there is no second
    /// unlockable, the tutorial is marked done and the wave may continue. If a second unlockable
    /// exists, the node switches to it. For example, with place "ResolveWaves" and place2
    /// "Superpower", the second coroutine starts at once and continueWithWave becomes true. If the
    /// second step is the one that just ended, the else branch marks the tutorial done.
    /// </summary>
    private void CheckTutorialStatus()
    { 
        //tutorial 1
        if (currentTutorial.currentUnlockable == currentTutorial.unlockable)
        {
            // Only an exactly empty string counts as having no second step.
            if (currentTutorial.unlockable2 == string.Empty)
            {
                continueWithWave = true;
                tutorialDone = true;
            }
            else
            {
                // Switching currentUnlockable here means the next call after the second step lands
                // in the else branch below.
                currentTutorial.currentUnlockable = currentTutorial.unlockable2;
                currentTutorial.currentPlace = currentTutorial.place2;
                //tutorial 2
                if (currentTutorial.place == "ResolveWaves")
                {
                    // For any other pair of places, no flag is set and nothing is started. A later
                    // ResolveTutorial call then starts the second step, because currentUnlockable
                    // now names it.
                    if (currentTutorial.place2 == "ResolveWaves" || currentTutorial.place2 == "Superpower")
                    {
                        StartCoroutine(currentTutorial.currentUnlockable);
                        if (currentTutorial.place2 == "Superpower")
                        {
                            // A "Superpower" second step lets the running enemy coroutine resume
                            // its wave while the power-up prompt is still pending.
                            continueWithWave = true;
                        }
                    }
                }
            }
        }
        else
        {
            // Reached when the second step has finished.
            continueWithWave = true;
            tutorialDone = true;
        }
    }

    //--------------1.0--------------
    public void RegularZombieTutorial()
    {
        // Starts the three-stage first tutorial directly, not through ResolveTutorial.
        StartCoroutine(RegularZombie());
    }

    /// <summary>
    /// Runs three stages in a row: tap one enemy in slot 0, slide across the two enemies in slots 1
    /// and 2, then tap the coin that drops. This tutorial uses fixed slots rather than
    /// customZombies. After the coin, it advances currentWave and restarts the normal waves whether
    /// or not CheckTutorialStatus set continueWithWave.
    /// </summary>
    IEnumerator RegularZombie()
    {
        Enemy.coinsCounter = 0;
        yield return null;
        // The count of 3 matches the three slots this coroutine activates by hand.
        EnemyManager.Instance.numberOfSpawnedEnemies = 3;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[0];
        enemy.SetActive(true);
        // spawnEnemyIndex is advanced once for every slot activated here, three times in total
        // over the coroutine.
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        // The collider stays off until 0.21 s after the prompt appears, so the enemy cannot be hit
        // while it is still moving in.
        enemy.GetComponent<Collider2D>().enabled = false;

        // For 2.7 s the enemy moves at its own speed. It is then pinned with speed 0 and
        // allowZMoving false before the prompt shows.
        yield return new WaitForSeconds(2.7f);

        enemy.GetComponent<Enemy>().enemyType = Enemy.Type.Armor;
        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        // The hand is placed at the highlight minus the offset: an enemy at (0, 2, 0) puts the
        // hand at (0.5, 1, -1).
        SetTutorialElements(enemy.transform.position, new Vector3(-0.5f, 1f, 1f), "TutorialHandClick", TutorialTexts[0], false);

        yield return new WaitForSeconds(0.21f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        // Set to 2 before the pair appears, so both enemies must die before the third stage.
        requiredToKill = 2;
        TutorialDone();
        
        yield return new WaitForSeconds(1f);

        GameObject enemy1 = EnemyManager.Instance.spawnedEnemies[1];
        enemy1.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        // The pair is placed at x = -0.9 and x = 0.9, on either side of the centre used by the
        // first enemy.
        enemy1.transform.position = new Vector3(-0.9f, enemy1.transform.position.y, enemy1.transform.position.z);
        GameObject enemy2 = EnemyManager.Instance.spawnedEnemies[2];
        enemy2.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy2.transform.position = new Vector3(0.9f, enemy2.transform.position.y, enemy2.transform.position.z);
        enemy1.GetComponent<Collider2D>().enabled = false;
        enemy2.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(2.7f);

        Enemy.coinsCounter = 0;

        enemy1.GetComponent<Enemy>().enemyType = Enemy.Type.TutorialRegular;
        enemy2.GetComponent<Enemy>().enemyType = Enemy.Type.TutorialRegular;

        enemy1.GetComponent<Enemy>().speed = 0;
        enemy1.GetComponent<Enemy>().allowZMoving = false;
        enemy2.GetComponent<Enemy>().speed = 0;
        enemy2.GetComponent<Enemy>().allowZMoving = false;

        // The highlight uses the first enemy's last position, x = 0, which lies midway between the
        // pair.
        SetTutorialElements(enemy.transform.position, new Vector3(0f, 1f, 1f), "TutorialHandSlideRight", TutorialTexts[1], false);

        yield return new WaitForSeconds(0.21f);

        enemy1.GetComponent<Collider2D>().enabled = true;
        enemy2.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();

        // Finds the coin by its clone name. GameObject.Find returns the first match, or null if
        // none exists, in which case the next line throws.
        GameObject coin = GameObject.Find("CoinDropHolder(Clone)");
        // The coin cannot be collected during the 1 s pause; its collider and the prompt return
        // together.
        coin.GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1f);
        coin.GetComponent<Collider2D>().enabled = true;

        SetTutorialElements(coin.transform.position, new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[2], false);

        Coin coinScript = coin.GetComponent<Coin>();
        while (!coinScript.coinCollected)
            yield return null;

        TutorialDone();
        // CheckTutorialStatus runs before the restart, but the waves below start regardless of its
        // result.
        CheckTutorialStatus();

        // The wave number is advanced before restarting, so the waves resume at the following
        // wave.
        EnemyManager.Instance.currentWave++;
        yield return new WaitForSeconds(0.2f);
        EnemyManager.Instance.StartWavesAndResetEnemiesNumbers(2f);
    }

    //--------------3.0--------------

    public void ObstacleSpikesTutorial()
    {
        StartCoroutine(ObstacleSpikes());
    }

    /// <summary>
    /// Shows a "don't tap" prompt at the fixed world point (-0.9, 0.7) with no enemy, then waits
    /// for a tap on ColliderClick to continue. The click collider is disabled at entry, so a tap
    /// cannot count during the 1 s before the prompt or the 1 s after it. This coroutine relies on
    /// expectingColliderClick being false on entry, since it does not clear it.
    /// </summary>
    IEnumerator ObstacleSpikes()
    {
        tutorialObject.transform.Find("ColliderClick").GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1f);

        // Passing true activates the ColliderClick object, but its Collider2D was disabled above,
        // so it only becomes clickable a second later.
        SetTutorialElements(new Vector3(-0.9f, 0.7f, 0), new Vector3(0, -0.2f, 1f), "TutorialHandDontClick", TutorialTexts[3], true);

        yield return new WaitForSeconds(1f);
        tutorialObject.transform.Find("ColliderClick").GetComponent<Collider2D>().enabled = true;

        while (!expectingColliderClick)
            yield return null;

        // TutorialDone does not touch DontClickX or ColliderClick, so they are hidden here.
        tutorialObject.transform.Find("DontClickX").gameObject.SetActive(false);
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);
        TutorialDone();
        CheckTutorialStatus();

        // The waves restart without checking continueWithWave.
        EnemyManager.Instance.StartWavesAndResetEnemiesNumbers(2f);
    }

    //--------------4.0--------------
    public void RunningZombieTutorial()
    {
        StartCoroutine(RunningZombie());
    }

    /// <summary>
    /// Single-enemy tap tutorial using the next customZombies slot. The rest of the wave is spawned
    /// 3 s after completion, if CheckTutorialStatus allowed it.
    /// </summary>
    IEnumerator RunningZombie()
    {
        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        requiredToKill = 1;

        // Uses the slot at customZombies and then increments it, so the wave resumed below starts
        // after this enemy.
        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1.7f);

        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(-0.5f, 1f, 1f), "TutorialHandClick", TutorialTexts[4], false);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();
        CheckTutorialStatus();

        yield return new WaitForSeconds(3f);
        if (continueWithWave)
        {
            // Passes the next unused slot as the start index of the resumed wave.
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------5.0--------------
    public void MightyFingerTutorial()
    {
        StartCoroutine(MightyFinger());
    }

    /// <summary>
    /// Runs in the power-ups popup. It disables this power-up's button and sets its price to zero,
    /// and disables the other two power-ups and Play, so buying is the only way forward. After 1 s
    /// it re-enables this button and prompts. The wait ends when GlobalVariables.mightyFingerBought
    /// becomes true. Then the price is restored and only Play is re-enabled, so the other two
    /// power-up buttons stay disabled here.
    /// </summary>
    IEnumerator MightyFinger()
    {
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger").GetComponent<Button>().interactable = false;

        // The real price is kept in originalPrice and tagged "MF", so ReturnOriginalPriceIfNeeded
        // can restore it if this coroutine never reaches the restore step.
        originalPrice = GlobalVariables.price_MightyFinger;
        powerUpWithChangedPrice = "MF";
        GlobalVariables.price_MightyFinger = 0;

        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = false;

        // The button's coin label is set to show the price of 0.
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_MightyFinger.ToString();

        yield return new WaitForSeconds(1f);
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger").GetComponent<Button>().interactable = true;
        // Subtracting Vector3.forward places the highlight one unit lower in z than the button.
        SetTutorialElements(CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger").position - Vector3.forward, 
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[5], false);
        // This must come after SetTutorialElements, which resets the text holder to y = -1.5. It
        // moves the text to y = -4 at the highlight's z.
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, -4f,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);

        while (!GlobalVariables.mightyFingerBought)
            yield return null;

        GlobalVariables.price_MightyFinger = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        TutorialDone();
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = true;
        CheckTutorialStatus();
    }

    public void ChildTutorial()
    {
        StartCoroutine(Child());
    }

    /// <summary>
    /// Teaches the player not to tap the child. One enemy from the next slot is frozen, and the
    /// tutorial waits for a tap on ColliderClick. The enemy's speed is then restored, and 3 s later
    /// CheckTutorialStatus decides whether the wave resumes.
    /// </summary>
    IEnumerator Child()
    {
        expectingColliderClick = false;

        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1.3f);

        // The enemy's own speed is stored before freezing so it can be restored after the tap.
        float defaultSpeed = enemy.GetComponent<Enemy>().speed;
        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(0f, 0.5f, 1f), "TutorialHandDontClick", TutorialTexts[6], true);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (!expectingColliderClick)
            yield return null;
        
        enemy.GetComponent<Enemy>().speed = defaultSpeed;

        TutorialDone();
        // ColliderClick is shown by SetTutorialElements and has to be hidden here.
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);

        // Unlike RunningZombie, this waits 3 s before calling CheckTutorialStatus rather than
        // after it.
        yield return new WaitForSeconds(3f);
        CheckTutorialStatus();

        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------6.0--------------
    IEnumerator ZigZagZombie()
    {
        // Starts without the one-frame yield used by the other enemy tutorials. The enemy's
        // collider stays off for the whole prompt; the tap that continues goes to ColliderClick.
        // The zig-zag behaviour is toggled on through RegulateInvokeZigZagForTutorial(true) while
        // frozen and off again once the enemy is released.
        expectingColliderClick = false;

        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        // After 2.65 s of movement, the enemy is stopped where it stands for the prompt.
        yield return new WaitForSeconds(2.65f);

        float defaultSpeed = enemy.GetComponent<Enemy>().speed;
        enemy.GetComponent<Enemy>().RegulateInvokeZigZagForTutorial(true);
        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        // The offset (0, 10.5, 20) puts the hand 10.5 units below the highlight and 20 lower in z.
        SetTutorialElements(enemy.transform.position, new Vector3(0f, 10.5f, 20f), "TutorialHandClick", TutorialTexts[7], true);

        while (!expectingColliderClick)
            yield return null;

        // The collider is enabled only after the tap, together with the restored speed.
        enemy.GetComponent<Collider2D>().enabled = true;
        enemy.GetComponent<Enemy>().speed = defaultSpeed;
        enemy.GetComponent<Enemy>().RegulateInvokeZigZagForTutorial(false);

        TutorialDone();
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        CheckTutorialStatus();

        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------7.0--------------
    IEnumerator ArmorZombie()
    {
        // Single-enemy tap tutorial that ends on one kill counted through requiredToKill; the
        // armour taps in the prompt text are not counted here.
        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        // The enemy moves for 3.45 s before it is frozen for the prompt.
        yield return new WaitForSeconds(3.45f);

        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(-0.5f, 1f, 1f), "TutorialHandClick", TutorialTexts[8], false);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();
        CheckTutorialStatus();

        yield return new WaitForSeconds(2f);
        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------8.0--------------
    IEnumerator Bomb()
    {
        // Teaches the bomb superpower. EnemiesBlocker is shown and
        // Enemy.preventFromKillingOnTrigger is set for the whole step. Both are undone at the end.
        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(true);

        Enemy.preventFromKillingOnTrigger = true;
        expectingColliderClick = false;
        // After 4.2 s, the enemies on screen are handled through
        // FreezePresentEnemiesForTutorial(false) before the button is prepared.
        yield return new WaitForSeconds(4.2f);

        EnemyManager.Instance.FreezePresentEnemiesForTutorial(false);

        // The button is disabled while its lock overlay is hidden and its price set to zero, then
        // enabled again before the prompt.
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBombLocked").gameObject.SetActive(false);

        // The real price goes into originalPrice under "BO" for ReturnOriginalPriceIfNeeded.
        originalPrice = GlobalVariables.price_Bomb;
        powerUpWithChangedPrice = "BO";
        GlobalVariables.price_Bomb = 0;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = false;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_Bomb.ToString();

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = true;
        // SetTutorialElements leaves ButtonBomb interactable only when currentUnlockable is
        // exactly "Bomb", which CheckTutorialStatus ensures when this runs as a second step.
        SetTutorialElements(CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").position - Vector3.forward,
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[9], false);
        // The text holder is moved to y = 0 after SetTutorialElements placed it at -1.5.
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, 0,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);

        // No ColliderClick is activated for this prompt, so the wait ends only when another script
        // sets expectingColliderClick.
        while (!expectingColliderClick)
            yield return null;

        // The price is restored, and the label is refreshed from the restored value.
        GlobalVariables.price_Bomb = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_Bomb.ToString();

        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(false);
        Enemy.preventFromKillingOnTrigger = false;
        TutorialDone();
        CheckTutorialStatus();
    }

    //--------------9.0--------------
    IEnumerator FireTouch()
    {
        // Same flow as MightyFinger for the Fire Touch button in the power-ups popup, tagged "FT"
        // and waiting on GlobalVariables.fireTouchBought.
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch").GetComponent<Button>().interactable = false;

        originalPrice = GlobalVariables.price_FireTouch;
        powerUpWithChangedPrice = "FT";
        GlobalVariables.price_FireTouch = 0;

        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = false;

        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_FireTouch.ToString();

        // The button becomes interactable again only after this 1 s pause, together with the
        // prompt.
        yield return new WaitForSeconds(1f);
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch").GetComponent<Button>().interactable = true;
        SetTutorialElements(CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch").position - Vector3.forward,
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[10], false);
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, -4f,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);

        // Only the purchase flag ends the wait; Play stays disabled until then.
        while (!GlobalVariables.fireTouchBought)
            yield return null;

        GlobalVariables.price_FireTouch = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        TutorialDone();
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = true;
        CheckTutorialStatus();
    }

    //--------------10.0--------------
    IEnumerator SpeedBoost()
    {
        // Same gated flow as ObstacleSpikes, but with a tap hand and prompt index 11. The waves
        // restart regardless of continueWithWave. It also relies on expectingColliderClick being
        // false on entry, since it does not clear it.
        tutorialObject.transform.Find("ColliderClick").GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1f);

        SetTutorialElements(new Vector3(-0.9f, 0.7f, 0), new Vector3(0, 10.5f, 20f), "TutorialHandClick", TutorialTexts[11], true);
        // The hand is moved to (0, -5.5) after SetTutorialElements placed it from the highlight
        // offset, so this override wins.
        tutorialObject.transform.Find("HandHolder").position = new Vector3(0, -5.5f,
                                                                           tutorialObject.transform.Find("HandHolder").position.z);

        yield return new WaitForSeconds(1f);
        tutorialObject.transform.Find("ColliderClick").GetComponent<Collider2D>().enabled = true;

        while (!expectingColliderClick)
            yield return null;

        TutorialDone();
        tutorialObject.transform.Find("DontClickX").gameObject.SetActive(false);
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);
        CheckTutorialStatus();

        EnemyManager.Instance.StartWavesAndResetEnemiesNumbers(2f);
    }

    //--------------11.0--------------
    IEnumerator SkateZombie()
    {
        // Single-enemy slide tutorial. The enemy is set to Enemy.Type.TutorialLiquid before the
        // prompt, and one kill through requiredToKill ends the step.
        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1.35f);

        enemy.GetComponent<Enemy>().speed = 0;
        // The type is changed only after the 1.35 s walk-in.
        enemy.GetComponent<Enemy>().enemyType = Enemy.Type.TutorialLiquid;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(0f, 1f, 1f), "TutorialHandSlideRight", TutorialTexts[12], false);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();
        CheckTutorialStatus();

        yield return new WaitForSeconds(2f);
        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------12.0--------------
    IEnumerator Laser()
    {
        // Same flow as Bomb for the Laser button, tagged "LA", with a 3.8 s delay before enemies
        // are handled through FreezePresentEnemiesForTutorial(false).
        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(true);

        Enemy.preventFromKillingOnTrigger = true;
        expectingColliderClick = false;
        yield return new WaitForSeconds(3.8f);

        EnemyManager.Instance.FreezePresentEnemiesForTutorial(false);

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaserLocked").gameObject.SetActive(false);

        originalPrice = GlobalVariables.price_Laser;
        powerUpWithChangedPrice = "LA";
        GlobalVariables.price_Laser = 0;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = false;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_Laser.ToString();

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = true;
        // ButtonLaser stays interactable only when currentUnlockable is exactly "Laser".
        SetTutorialElements(CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").position - Vector3.forward,
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[13], false);
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, 0,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);
        // This prompt has no ColliderClick either, so another script must set
        // expectingColliderClick.
        while (!expectingColliderClick)
            yield return null;

        GlobalVariables.price_Laser = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_Laser.ToString();

        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(false);
        Enemy.preventFromKillingOnTrigger = false;
        TutorialDone();
        CheckTutorialStatus();
    }

    //--------------13.0--------------
    IEnumerator TrashcanZombie()
    {
        // Single-enemy tutorial with Enemy.Type.TutorialDriver and an upward slide prompt; one
        // kill ends the step.
        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(2.65f);

        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().enemyType = Enemy.Type.TutorialDriver;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        // Rotating HandHolder 90 degrees about z turns the right-slide animation to point up.
        // TutorialDone does not reset the rotation; ChangeHandAnimation sets it back to identity.
        tutorialObject.transform.Find("HandHolder").rotation = Quaternion.Euler(new Vector3(0, 0, 90));

        SetTutorialElements(enemy.transform.position, new Vector3(-0.5f, 0.5f, 1f), "TutorialHandSlideRight", TutorialTexts[14], false);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();
        CheckTutorialStatus();

        yield return new WaitForSeconds(2f);
        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------14.0--------------
    IEnumerator SlowTime()
    {
        // Same flow as Bomb for the slow-time button, tagged "SL", with a 4.3 s delay.
        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(true);

        Enemy.preventFromKillingOnTrigger = true;
        expectingColliderClick = false;
        yield return new WaitForSeconds(4.3f);

        EnemyManager.Instance.FreezePresentEnemiesForTutorial(false);

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlowLocked").gameObject.SetActive(false);

        originalPrice = GlobalVariables.price_SlowTime;
        powerUpWithChangedPrice = "SL";
        GlobalVariables.price_SlowTime = 0;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = false;

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_SlowTime.ToString();

        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = true;
        // ButtonSlow stays interactable only when currentUnlockable is exactly "SlowTime", which
        // is also the name of this coroutine.
        SetTutorialElements(CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").position - Vector3.forward,
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[15], false);
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, 0,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);
        while (!expectingColliderClick)
            yield return null;

        GlobalVariables.price_SlowTime = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        // The label is refreshed from the restored price.
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_SlowTime.ToString();

        tutorialObject.transform.Find("EnemiesBlocker").gameObject.SetActive(false);
        Enemy.preventFromKillingOnTrigger = false;
        TutorialDone();
        CheckTutorialStatus();
    }

    //--------------15.0--------------
    IEnumerator ExtraLives()
    {
        // Same flow as MightyFinger for the Extra Lives button, tagged "EL" and waiting on
        // GlobalVariables.extraLivesBought.
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives").GetComponent<Button>().interactable = false;

        originalPrice = GlobalVariables.price_ExtraLives;
        powerUpWithChangedPrice = "EL";
        GlobalVariables.price_ExtraLives = 0;

        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch").GetComponent<Button>().interactable = false;
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = false;

        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives/CoinsHolder/CoinsNumber").GetComponent<Text>().text = GlobalVariables.price_ExtraLives.ToString();

        yield return new WaitForSeconds(1f);
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives").GetComponent<Button>().interactable = true;
        SetTutorialElements(CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives").position - Vector3.forward,
                            new Vector3(-0.5f, 0.5f, 1f), "TutorialHandClick", TutorialTexts[16], false);
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, -4f,
                                                                                   tutorialObject.transform.Find("Highlight").position.z);

        // Only the purchase flag ends the wait, after which Play alone is re-enabled.
        while (!GlobalVariables.extraLivesBought)
            yield return null;

        GlobalVariables.price_ExtraLives = originalPrice;
        powerUpWithChangedPrice = string.Empty;

        TutorialDone();
        CanvasButtons.Instance.transform.Find("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonPlay").GetComponent<Button>().interactable = true;
        CheckTutorialStatus();
    }

    
    //--------------16.0--------------
    IEnumerator FlyAroundZombie()
    {
        // Shows a flying enemy and tells the player not to touch it. The enemy is halted with
        // stopMoving and RegulateFlyAroundEnemy(false). A tap on ColliderClick releases it with
        // both switched back, and 2 s later CheckTutorialStatus decides whether the wave resumes.
        expectingColliderClick = false;

        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(3.65f);

        enemy.GetComponent<Enemy>().RegulateFlyAroundEnemy(false);

        // defaultSpeed is stored, but here the enemy is held with stopMoving rather than by
        // setting speed to zero.
        float defaultSpeed = enemy.GetComponent<Enemy>().speed;
        enemy.GetComponent<Enemy>().stopMoving = true;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(0f, 0.5f, 1f), "TutorialHandDontClick", TutorialTexts[17], true);
        // This overrides the text position set by SetTutorialElements, including a z of -15.
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, -1.5f, -15);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (!expectingColliderClick)
            yield return null;

        enemy.GetComponent<Enemy>().stopMoving = false;
        enemy.GetComponent<Enemy>().RegulateFlyAroundEnemy(true);
        TutorialDone();
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        CheckTutorialStatus();

        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------17.0--------------
    IEnumerator LevitatingZombie()
    {
        // Single-enemy tap tutorial. RegulateLevitatingEnemyForTutorial is called after 1.75 s,
        // and the enemy is frozen for the prompt 4.25 s later, 6 s after the spawn frame.
        yield return null;
        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1.75f);

        enemy.GetComponent<Enemy>().RegulateLevitatingEnemyForTutorial();

        // The second wait follows the levitation call, before freezing and prompting.
        yield return new WaitForSeconds(4.25f);

        enemy.GetComponent<Enemy>().speed = 0;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy.transform.position, new Vector3(-0.5f, 1f, 1f), "TutorialHandClick", TutorialTexts[18], false);

        yield return new WaitForSeconds(1f);

        enemy.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        TutorialDone();
        CheckTutorialStatus();

        yield return new WaitForSeconds(2f);
        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------18.0--------------
    IEnumerator ProtectorZombie()
    {  
        // If fire touch is owned, it is switched off for this step and its active sound is faded
        // out. activateFireTouch records this so the flag is given back after the protector dies.
        if (GlobalVariables.fireTouchBought)
        {
            activateFireTouch = true;
            GlobalVariables.fireTouchBought = false;
            StartCoroutine(SoundManager.Instance.FadeOut(SoundManager.Instance.fireTouchActive, 0.01f));
        }

        yield return null;
        // Three enemies: two side enemies from consecutive slots and the protector in the next
        // one.
        EnemyManager.Instance.numberOfSpawnedEnemies = 3;
        
        requiredToKill = 1;

        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        // The side enemies are placed at x = 2.7 and x = -2.7, one unit higher than their spawn y.
        enemy.transform.position = new Vector3(2.7f, enemy.transform.position.y + 1, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        // The second side enemy and then the protector take the next slots.
        GameObject enemy0 = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy0.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy0.transform.position = new Vector3(-2.7f, enemy0.transform.position.y + 1, enemy0.transform.position.z);
        enemy0.GetComponent<Collider2D>().enabled = false;

        enemy.GetComponent<Enemy>().stopMoving = true;
        enemy0.GetComponent<Enemy>().stopMoving = true;

        // The protector's kill is the one counted by requiredToKill. The resumed wave then starts
        // at customZombies, the slot after the protector's.
        GameObject enemy2 = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy2.SetActive(true);
        enemy2.GetComponent<Enemy>().enemyType = Enemy.Type.TutorialProtector;
        EnemyManager.Instance.spawnEnemyIndex++;
        enemy2.transform.position = new Vector3(0, enemy2.transform.position.y, enemy2.transform.position.z);
        enemy2.GetComponent<Collider2D>().enabled = false;

        // The side enemies are held for 1.75 s, then move for 3.55 s before all three are frozen
        // for the prompt.
        yield return new WaitForSeconds(1.75f);

        enemy.GetComponent<Enemy>().stopMoving = false;
        enemy0.GetComponent<Enemy>().stopMoving = false;

        yield return new WaitForSeconds(3.55f);

        enemy.GetComponent<Enemy>().stopMoving = true;
        enemy.GetComponent<Enemy>().allowZMoving = false;
        enemy0.GetComponent<Enemy>().stopMoving = true;
        enemy0.GetComponent<Enemy>().allowZMoving = false;
        enemy2.GetComponent<Enemy>().stopMoving = true;
        enemy2.GetComponent<Enemy>().allowZMoving = false;

        SetTutorialElements(enemy2.transform.position, new Vector3(-0.5f, 1f, 1f), "TutorialHandClick", TutorialTexts[19], false);

        // The colliders come back 0.2 s after the prompt, all three at once.
        yield return new WaitForSeconds(0.2f);

        enemy.GetComponent<Collider2D>().enabled = true;
        enemy0.GetComponent<Collider2D>().enabled = true;
        enemy2.GetComponent<Collider2D>().enabled = true;

        while (requiredToKill > 0)
            yield return null;

        // After the kill, the side enemies are released at once and the protector 0.75 s later.
        enemy.GetComponent<Enemy>().stopMoving = false;
        enemy.GetComponent<Enemy>().allowZMoving = true;
        enemy0.GetComponent<Enemy>().stopMoving = false;
        enemy0.GetComponent<Enemy>().allowZMoving = true;

        TutorialDone();
        yield return new WaitForSeconds(0.75f);
        enemy2.GetComponent<Enemy>().stopMoving = false;
        enemy2.GetComponent<Enemy>().allowZMoving = true;
        CheckTutorialStatus();
        // The fire touch flag is given back after CheckTutorialStatus, but its sound is not
        // restarted here.
        if (activateFireTouch)
        {
            activateFireTouch = false;
            GlobalVariables.fireTouchBought = true;
        }

        yield return new WaitForSeconds(2f);
        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    //--------------19.0--------------
    IEnumerator Portal()
    {
        // Spawns one enemy at the x of the object named "PortalHolder(Clone)" and freezes it
        // behind a tap-to-continue prompt. After the tap, the enemy moves again while
        // indestructible for 2 s. If no such object exists, GameObject.Find returns null and the
        // position line throws.
        expectingColliderClick = false;

        EnemyManager.Instance.numberOfSpawnedEnemies = 1;
        
        GameObject enemy = EnemyManager.Instance.spawnedEnemies[customZombies];
        customZombies++;
        enemy.SetActive(true);
        EnemyManager.Instance.spawnEnemyIndex++;

        enemy.transform.position = new Vector3(GameObject.Find("PortalHolder(Clone)").transform.position.x, enemy.transform.position.y, enemy.transform.position.z);
        enemy.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(2.75f);

        enemy.GetComponent<Enemy>().stopMoving = true;
        enemy.GetComponent<Enemy>().allowZMoving = false;

        // Subtracting Vector3.up sets the highlight one unit below the enemy; the hand's offset of
        // 5 in z puts it 5 lower in z than the highlight.
        SetTutorialElements(enemy.transform.position - Vector3.up, new Vector3(-0.5f, 1f, 5f), "TutorialHandClick", TutorialTexts[20], true);

        while (!expectingColliderClick)
            yield return null;

        // The collider comes back together with indestructible, so the enemy cannot be killed
        // during the 2 s that follow.
        enemy.GetComponent<Enemy>().indestructible = true;
        enemy.GetComponent<Collider2D>().enabled = true;

        enemy.GetComponent<Enemy>().stopMoving = false;
        enemy.GetComponent<Enemy>().allowZMoving = true;

        TutorialDone();

        yield return new WaitForSeconds(2f);
        enemy.GetComponent<Enemy>().indestructible = false;
        tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(false);
        CheckTutorialStatus();

        // The wave check waits 4 s after CheckTutorialStatus.
        yield return new WaitForSeconds(4f);

        if (continueWithWave)
        {
            EnemyManager.Instance.SpawnWaveWithCustomIndex(0.5f, customZombies);
        }
    }

    /// <summary>
    /// Shows the shared overlay. It moves the highlight, puts the hand at highlight minus offset
    /// and plays the hand animation state. It resets the text holder to (0, -1.5, 0), sets the text
    /// and plays PopupOpen. For example, a highlight at (0.9, 2, 0) with offset (-0.5, 1, 1) puts
    /// the hand at (1.4, 1, -1). Callers that need a different text or hand position set it after
    /// this call, since these values are overwritten here.
    /// </summary>
    private void SetTutorialElements(Vector3 highlightPosition, Vector3 handHolderOffset, string handAnimation, string tutorialText, bool colliderActive)
    {
        tutorialObject.transform.Find("Highlight").position = highlightPosition;
        tutorialObject.transform.Find("Highlight").gameObject.SetActive(true);
        tutorialObject.transform.Find("HandHolder").position = highlightPosition - handHolderOffset;
        tutorialObject.transform.Find("HandHolder").gameObject.SetActive(true);
        tutorialObject.transform.Find("HandHolder/Hand").GetComponent<Animator>().Play(handAnimation);
        tutorialObject.transform.Find("TutorialTextHolder").position = new Vector3(0, -1.5f, 0);
        tutorialObject.transform.Find("TutorialTextHolder/AnimationHolder/TutorialText").GetComponent<TextMesh>().text = tutorialText;
        tutorialObject.transform.Find("TutorialTextHolder").gameObject.SetActive(true);
        tutorialObject.transform.Find("TutorialTextHolder").GetComponent<Animator>().Play("PopupOpen");

        // When false, ColliderClick is left in whatever active state it already has.
        if (colliderActive)
        {
            tutorialObject.transform.Find("ColliderClick").gameObject.SetActive(true);
        }

        // Pause and every superpower button other than the one named by currentUnlockable are
        // disabled while a prompt is up. TutorialDone turns them all back on.
        CanvasButtons.Instance.transform.Find("Header/ButtonPause").GetComponent<Button>().interactable = false;

        if (currentTutorial.currentUnlockable != "Bomb")
        {
            CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = false; 
        }
        if (currentTutorial.currentUnlockable != "Laser")
        {
            CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = false;
        }
        if (currentTutorial.currentUnlockable != "SlowTime")
        {
            CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Resets the rotation set by TrashcanZombie before playing the named state on the hand's
    /// Animator.
    /// </summary>
    public void ChangeHandAnimation(string animationName)
    {
        tutorialObject.transform.Find("HandHolder").rotation = Quaternion.identity;
        tutorialObject.transform.Find("HandHolder/Hand").GetComponent<Animator>().Play(animationName);
    }

    /// <summary>
    /// Hides the highlight, hand and text and re-enables Pause and all three superpower buttons,
    /// including ones whose lock overlay is still shown. ColliderClick and DontClickX are left to
    /// the callers.
    /// </summary>
    private void TutorialDone()
    {
        tutorialObject.transform.Find("Highlight").gameObject.SetActive(false);
        tutorialObject.transform.Find("HandHolder").gameObject.SetActive(false);
        tutorialObject.transform.Find("TutorialTextHolder").gameObject.SetActive(false);

        CanvasButtons.Instance.transform.Find("Header/ButtonPause").GetComponent<Button>().interactable = true;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = true;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = true;
        CanvasButtons.Instance.transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Marks the level completed and rewrites the whole PlayerPrefs string. Setting through the
    /// indexer adds the level if it is missing, so the dictionary has at least one entry when
    /// ElementAt(0) runs, but LoadXML must have created it. For {1: true, 3: false}, the result is
    /// "1#True_3#False". This is the format LoadXML parses, since bool.ToString writes "True" and
    /// "False".
    /// </summary>
    public void SaveTutorial(int level)
    {
        tutorialDictionary[level] = true;

        string toSave = tutorialDictionary.ElementAt(0).Key.ToString() + "#" + tutorialDictionary.ElementAt(0).Value.ToString();

        // Entries after the first are joined with '_' in the dictionary's enumeration order.
        for (int i = 1; i < tutorialDictionary.Count; i++)
        {
            toSave += "_" + tutorialDictionary.ElementAt(i).Key.ToString() + "#" + tutorialDictionary.ElementAt(i).Value.ToString();
        }

        PlayerPrefs.SetString("Tutorial", toSave);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts back the price held in originalPrice for the power-up named by powerUpWithChangedPrice,
    /// then clears the code. An unknown or empty code changes nothing.
    /// </summary>
    public void ReturnOriginalPriceIfNeeded()
    {
        if (powerUpWithChangedPrice != string.Empty)
        {
            switch (powerUpWithChangedPrice)
            {
                case "MF":
                    GlobalVariables.price_MightyFinger = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
                case "BO":
                    GlobalVariables.price_Bomb = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
                case "FT":
                    GlobalVariables.price_FireTouch = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
                case "LA":
                    GlobalVariables.price_Laser = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
                case "SL":
                    GlobalVariables.price_SlowTime = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
                case "EL":
                    GlobalVariables.price_ExtraLives = originalPrice;
                    powerUpWithChangedPrice = string.Empty;
                    break;
            }
        }
    }
}
