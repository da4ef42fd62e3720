/*
 * Reports speed-boost trigger contacts to the Enemy component two parents up by calling its
 * SpeedBoostDetected. A handled enter sets a flag so the matching exit only clears it, while an
 * exit with no handled enter before it calls SpeedBoostDetected instead.
 */
using UnityEngine;

public class SpeedBoostDetect : MonoBehaviour {
    private bool speedBoostDetected;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("SpeedBoost"))
        {
            // Only an enemy that is both levitating and indestructible is skipped.
            if (transform.parent.parent.GetComponent<Enemy>().enemyType != Enemy.Type.Levitate || !transform.parent.parent.GetComponent<Enemy>().indestructible)
            {
                speedBoostDetected = true;
                transform.parent.parent.GetComponent<Enemy>().SpeedBoostDetected();
            }
        }      

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("SpeedBoost"))
        {
            if (speedBoostDetected)
            {
                speedBoostDetected = false;
            }
            else
            {
                if (transform.parent.parent.GetComponent<Enemy>().enemyType != Enemy.Type.Levitate || !transform.parent.parent.GetComponent<Enemy>().indestructible)
                    transform.parent.parent.GetComponent<Enemy>().SpeedBoostDetected();
            }
        }
    }
}
