using UnityEngine;

public class Clock : MonoBehaviour
{
	/* A timer that ticks away countdown right from the start of a round */ 
	
	// Singleton
	public static Clock cl;
	// Remaining time
	public float remTime = 40;

	void Awake(){
		cl = this;
	}	// On Awake
	 
	// Update is called once per frame
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step length.
		remTime -= Time.deltaTime;
		// The cast truncates toward zero: 39.7 shows "Time: 39", and -0.3 shows "Time: 0".
		this.gameObject.GetComponent<UnityEngine.UI.Text>().text = "Time: "+ ((int)remTime);

		//Sets gameover if timer goes off
		if(remTime <= 0)
		{
        	// Runs on every fixed step while remTime stays at or below zero.
        	Game_master.master.gameOver();
		}
	} // tick-tock!
	 
	//Increases remaining time
	public void IncreaseTime(int incTime) {
		remTime += incTime;
	} 
}
