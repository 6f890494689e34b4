/*
 * Destroys its own GameObject on a one-second timer shortly after Start.
 */
using UnityEngine;

public class EmotInvokeDestroy : MonoBehaviour {
    int countdown = 1;
	// Use this for initialization
	void Start () {
        // The first tick fires one second after Start, then once every second.
        InvokeRepeating("TimerDown", 1, 1);
	}
	
	void TimerDown()
    {
        // With countdown starting at 1, the tick at 1s lowers it to 0 and the tick at 2s destroys
        // the object, about two seconds after Start.
        if(countdown > 0)
        {
            countdown--;
        }
        else
        {
           
            SelfDestroy();
        }
    }

    public void SelfDestroy()
    {
        Destroy(this.gameObject);
    }
}
