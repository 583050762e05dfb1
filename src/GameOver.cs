/*
 * Shows the finishing time from Game.score and saves it into the ranking. Its public methods load
 * the Game or Menu scene, or open an Android view through JNI.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	    Debug.Log(Game.score);
	    GameObject label = GameObject.Find("TimeLabel");
	    label.GetComponent<UILabel>().text = Game.score.ToString("TIME: 0.000");
	    
	    // This runs on every load of this scene, so each finished game is saved once.
	    Ranking.saveScore();

	}
	
    public void Retry()
    {
        Application.LoadLevel("Game");
    }
    
    public void Home()
    {
        Application.LoadLevel("Menu");
    }
    
    public void MoreGame()
    {
        AndroidJavaObject controller = new AndroidJavaObject ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        controller.Call ("show", new object[]{jo});
    }
    
   	// Update is called once per frame
   	void Update()
   	{
   	
   	}
}
