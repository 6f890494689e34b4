using UnityEngine;

public class EmotInvokeDestroy : MonoBehaviour {
    int i = 1;
	// Use this for initialization
	void Start () {
        InvokeRepeating("TimerDown", 1, 1);
	}
	
	void TimerDown()
    {
        if(i > 0)
        {
            i--;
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
