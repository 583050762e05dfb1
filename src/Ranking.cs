/*
 * Keeps the five lowest times in PlayerPrefs under keys ranking1 to ranking5 and shows them on the
 * Ranking scene. saveScore, called from GameOver, merges the new time into the stored list, while
 * readScore fills empty slots with RANKING_VALUE_DEFAULT.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ranking : MonoBehaviour
{
	public static int MAX_RANKING_COUNT = 5;

	public static int RANKING_VALUE_DEFAULT = 99999999;
	
	// Use this for initialization
	void Start()
	{
		Debug.Log("score: " + Game.score.ToString());
		
		List<float> scores = readScore();
		
		for(int i = 1; i <= MAX_RANKING_COUNT; i++)
		{
		    Debug.Log("scores:" + scores[i - 1].ToString());

		}
		
		if(scores.Count > 0)
		{
		    for(int i = 1; i <= MAX_RANKING_COUNT; i++)
		    {
		        // Slots still at the default, or at 0, are skipped, and their labels keep the
		        // scene's text.
		        if(scores[i - 1] > 0 && scores[i - 1] != RANKING_VALUE_DEFAULT)
		        {
		            GameObject.Find("RankLabel" + i.ToString()).GetComponent<UILabel>().text = scores[i-1].ToString("0.000");
		        }
		    }
		}
    }
    
    static public List<float> readScore()
    {
        List<float> scores = new List<float>();
        
		for(int i = 1; i <= MAX_RANKING_COUNT; i++)
		{
		    scores.Add(PlayerPrefs.GetFloat("ranking" + i.ToString(), RANKING_VALUE_DEFAULT));
		}
		
		return scores;
    }
    
    static public void saveScore()
    {
        
        if(Game.score == 0)
        {
            return;
        }
        
        List<float> scores = readScore();
        scores.Add(Game.score);
        
        // Sorting the six values ascending and writing back the first five drops the slowest; for
        // example, stored 10 and 12 plus three defaults, with a new 11, gives 10, 11, 12 and two
        // defaults.
        scores.Sort();
		for(int i = 1; i <= MAX_RANKING_COUNT; i++)
		{
		    PlayerPrefs.SetFloat("ranking" + i.ToString(), scores[i - 1]);
		}
        PlayerPrefs.Save();
    }
    
    public void Retry()
    {
        Application.LoadLevel("Game");
    }
    
    public void Home()
    {
        Application.LoadLevel("Menu");
    }
	// Update is called once per frame
	void Update()
	{
	
	}
}
