/*
 * Runs a timed addition drill on a 10 by 10 grid: the top row and left column hold random digits,
 * and each inner cell must be filled with the sum of its column and row headers, in row order from
 * (1,1) to (9,9). Start builds the grid and chains three one-second tweens as a 3-2-1 countdown;
 * only after the last one sets gamestart do Update's timer and OnClick's answers take effect.
 * OnClick checks the pressed digit and advances the highlighted cell through createCurrentCell.
 * After the last cell it stores the elapsed time in the static score and loads the GameOver scene.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
   	/// <summary>
   	/// Prefab cloned for every grid cell; it needs a UISprite and a child UILabel, and its sprite
   	/// size sets the cell spacing.
   	/// </summary>
   	public GameObject cell;
   	public GameObject timeObj;
   	
   	// ポーズ関連
    public GameObject pauseGUI;
    
    // カウントダウン関連
    public GameObject contdown1;
    public GameObject contdown2;
    public GameObject contdown3;
    public GameObject countdownGUI;
    
    private int cellCountX;
    private int cellCountY;
   	
   	/// <summary>
   	/// Digit drawn for each cell in row-major order; 0 for inner cells and the corner.
   	/// </summary>
   	private int[] cellArray;
   	private GameObject[] cellObjArray;
   	
   	/// <summary>
   	/// Row-major index of the cell awaiting an answer; starts at 11, which is (1,1), and moves
   	/// right, then down.
   	/// </summary>
   	private int currentCellIndex;
   	
   	/// <summary>
   	/// Tens digit already entered for a two-digit sum, or 0 while none is pending; OnClick adds ten
   	/// times this to the pressed digit.
   	/// </summary>
   	private int answer_buffer = 0;
   	
   	/// <summary>
   	/// Static so the GameOver and Ranking scenes can read the finishing time after this scene is
   	/// unloaded.
   	/// </summary>
   	public static float score;
        
	// タイム関連
    private float time = 0;
    private float start_time;
    private bool timer_start = true;
    private bool gameover = false;
    /// <summary>
    /// False until the countdown ends and while paused; Update and OnClick do nothing while it is
    /// false.
    /// </summary>
    private bool gamestart = false;
    private bool pause = false;

   	// Use this for initialization
   	void Start()
   	{
   		cellCountX = 10;
		cellCountY = 10;
   		
   		cellArray = new int[cellCountX * cellCountY];
   		cellObjArray = new GameObject[cellCountX * cellCountY];
   		
   		currentCellIndex = getCellIndex(1, 1);
   		
   		int i = 0;
   		
   		GameObject bg = GameObject.Find("bg");
   		UISprite cell_sprite = cell.GetComponent<UISprite>();
   		
   		for(int indexY = 0; indexY < cellCountY; indexY++)
   		{
   			for(int indexX = 0; indexX < cellCountX; indexX++)
   			{
	   			int num = 0;
   				
   				GameObject obj = (GameObject)Instantiate(cell, new Vector3(0, 0, 0), Quaternion.identity);
	   			obj.transform.parent = bg.transform;
   				obj.transform.localScale = new Vector3(1, 1, 1);
   				int space_offset = 2;
   				// Grid width without the trailing gap. With a 40-pixel sprite this is 42 * 10 - 2
   				// = 418, and column 0 sits at 0 - 209 + 20 = -189, so the grid is centred on x 0.
   				float width = (cell_sprite.width + space_offset) * cellCountX - space_offset;
   				float xpos = (indexX * ( cell_sprite.width + space_offset)) - width / 2 + cell_sprite.width / 2;
   				float ypos = -indexY * (cell_sprite.height + space_offset);
   				
   				obj.transform.localPosition = new Vector3(xpos, ypos, 0); 
   				
   				// True when exactly one of indexX and indexY is 0, so the header row and column
   				// get a digit from 1 to 9 (the int Range excludes 10), while inner cells and the
   				// corner stay blank.
   				if(!(indexX != 0 && indexY != 0 || indexX == 0 && indexY == 0))
	   			{
		   			num = Random.Range(1, 10);
		   			
		   			UILabel label = obj.GetComponentInChildren<UILabel>();
		   			label.text = num.ToString();
		   			label.color = Color.black;
		   			obj.GetComponent<UISprite>().color = new Color(0.7f, 0.7f, 0.7f, 1);
		   		}
		   		else
		   		{
		   			UILabel label = obj.GetComponentInChildren<UILabel>();
		   			label.text = string.Empty;
		   			obj.GetComponent<UISprite>().color = new Color(0.9f, 0.9f, 0.9f, 1);
		   		}
		   		
		   		// The corner shows the operator sign instead of a number.
		   		if(indexX == 0 && indexY == 0)
	   			{
		   			UILabel label = obj.GetComponentInChildren<UILabel>();
		   			label.text = "+";
		   			label.color = Color.black;
		   			obj.GetComponent<UISprite>().color = new Color(0.7f, 0.7f, 0.7f, 1);
		   		}
		   		
		   		cellArray[i] = num;
		   		cellObjArray[i] = obj;
		   		
		   		i++;
   			}
   		}
   		
   		// With init set, the previous headers are not reset and the index does not advance, so
   		// (1,1) is the first highlighted cell.
   		createCurrentCell(true);
   		
   		// カウントダウンの実行
        iTween.ScaleTo(contdown3, iTween.Hash("x", 1, "y", 1, "time", 1f, "oncomplete", "oncomplete3", "oncompletetarget", gameObject));
   	}
    
    void oncomplete3()
    {
        contdown3.SetActive(false);
        iTween.ScaleTo(contdown2, iTween.Hash("x", 1, "y", 1, "time", 1f, "oncomplete", "oncomplete2", "oncompletetarget", gameObject));
    }
    
    void oncomplete2()
    {
        contdown2.SetActive(false);
        iTween.ScaleTo(contdown1, iTween.Hash("x", 1, "y", 1, "time", 1f, "oncomplete", "oncomplete1", "oncompletetarget", gameObject));
    }
    
    void oncomplete1()
    {
        contdown1.SetActive(false);
        // カウントダウンの非表示
        countdownGUI.transform.localPosition = new Vector3(0, 3000, 0);

        // タイマーの開始
        gamestart = true;
        // Base for Update's elapsed time.
        start_time = Time.time;
    }
   	
   	void createCurrentCell(bool init = false)
   	{
   		int indexX = currentCellIndex % cellCountX;
   		int indexY = currentCellIndex / cellCountX;
   		
   		if(init == false)
   		{
	   		// Returns the headers of the cell just answered to black before the index moves on.
	   		int prevOffIndexX = getCellIndex(indexX, 0);
	   		GameObject prevObj1 = cellObjArray[prevOffIndexX];
	   		UISprite prev_sprite1 = prevObj1.GetComponent<UISprite>();
	   		prev_sprite1.GetComponentInChildren<UILabel>().color = Color.black;
	   		Debug.Log(prev_sprite1.GetComponentInChildren<UILabel>().text);
	   		
	   		int prevOffIndexY = getCellIndex(0, indexY);
	   		GameObject prevObj2 = cellObjArray[prevOffIndexY];
	   		UISprite prev_sprite2 = prevObj2.GetComponent<UISprite>();
	   		prev_sprite2.GetComponentInChildren<UILabel>().color = Color.black;
	   		
	   		// After column 9 the index wraps to column 1 of the next row, skipping the header
	   		// column; for example, index 19, which is (9,1), becomes 21, which is (1,2).
	   		if(indexX == cellCountX - 1)
	   		{
		   		currentCellIndex = getCellIndex(1, indexY + 1);
		   	}
		   	else
		   	{
		   		currentCellIndex = currentCellIndex + 1;
		   	}
		}
   		indexX = currentCellIndex % cellCountX;
   		indexY = currentCellIndex / cellCountX;
   		
   		int offIndexX = getCellIndex(indexX, 0);
   		GameObject obj1 = cellObjArray[offIndexX];
   		UISprite sprite1 = obj1.GetComponent<UISprite>();
   		// White header labels mark the two addends for the current cell.
   		sprite1.GetComponentInChildren<UILabel>().color = Color.white;
   		
   		int offIndexY = getCellIndex(0, indexY);
   		GameObject obj2 = cellObjArray[offIndexY];
   		UISprite sprite2 = obj2.GetComponent<UISprite>();
   		sprite2.GetComponentInChildren<UILabel>().color = Color.white;
   		
   		GameObject current_obj = cellObjArray[currentCellIndex];
   		current_obj.GetComponent<UISprite>().color = Color.gray;
   	}
   	
   	int getCellIndex(int indexX, int indexY)
   	{
   		// Row-major with 10 cells per row; the X and Y counts are equal, so using cellCountY as
   		// the stride gives the same result.
   		return indexY * (cellCountY) + indexX;
   	}
   	   	
   	// Update is called once per frame
   	void Update()
   	{
   		if(gameover)
        {
            return;
        }
        if (gamestart == false)
        {
             return;
        }

        // タイマーの時間計測
        time = (Time.time - start_time);
        // The literal text stays in the custom format, so 12.3456 shows as "TIME: 12.346".
        timeObj.GetComponent<UILabel>().text = time.ToString("TIME: 0.000");
   	}
   	
   	public void OnClick()
   	{
   		if (gamestart == false)
        {
             return;
        }
        
        if(gameover)
        {
            return;
        }
        
        
   		// The digit comes from the pressed button's GameObject name, so every answer button must
   		// be named with a single integer.
   		int num = int.Parse(UIButton.current.name);
   		
   		int indexX = currentCellIndex % cellCountX;
   		int indexY = currentCellIndex / cellCountX;
   		
   		int offIndexX = getCellIndex(indexX, 0);
   		UILabel label1 = cellObjArray[offIndexX].GetComponent<UISprite>().GetComponentInChildren<UILabel>();
   		int num1 = int.Parse(label1.text);
   		
   		int offIndexY = getCellIndex(0, indexY);
   		UILabel label2 = cellObjArray[offIndexY].GetComponent<UISprite>().GetComponentInChildren<UILabel>();
   		int num2 = int.Parse(label2.text);
   		
   		// With header digits from 1 to 9, the sum runs from 2 to 18.
   		int ans = num1 + num2;
   		if(ans != num + answer_buffer * 10)
   		{
   			// A first press that matches the tens digit is stored. For headers 7 and 8 (sum 15),
   			// pressing 1 sets answer_buffer to 1 and adds 10 to each tagged label; pressing 5 then
   			// gives 5 + 10 = 15, which matches.
   			if(ans >= 10 && (ans / 10) == (num + answer_buffer * 10))
   			{
   				answer_buffer = num;
   				GameObject[] objs = GameObject.FindGameObjectsWithTag("answer");
   				foreach(GameObject obj in objs)
   				{
   					int buf = int.Parse(obj.GetComponentInChildren<UILabel>().text);
   					buf = buf + ((ans / 10) * 10);
   					obj.GetComponentInChildren<UILabel>().text = buf.ToString();
   				}
   			}
		   		
   			// Any other wrong digit is ignored, with no penalty.
   			return;
   		}
   		
   		GameObject[] objs1 = GameObject.FindGameObjectsWithTag("answer");
   		foreach(GameObject obj in objs1)
   		{
   			int buf = int.Parse(obj.GetComponentInChildren<UILabel>().text);
   			// Restores the answer labels to single digits once the sum is complete.
   			buf = buf % 10;
   			obj.GetComponentInChildren<UILabel>().text = buf.ToString();
   		}
   		answer_buffer = 0;
   		
   		cellObjArray[currentCellIndex].GetComponent<UISprite>().GetComponentInChildren<UILabel>().text = ans.ToString();
   		
   		cellObjArray[currentCellIndex].GetComponent<UISprite>().color = Color.white;
   		
   		//終了
   		if(indexX == cellCountX - 1 && indexY == cellCountY - 1)
   		{
   			Debug.Log("GameOver!");
            gameover = true;
   			score = time;
   			Application.LoadLevel("GameOver");
   			return;
   		}
   		
   		createCurrentCell();
   	}
   	
    public void OnPause()
    {
        if (gamestart == false)
        {
            return;
        }
    
        // Time.time is scaled, so with timeScale at 0 the paused period is not counted in the
        // time.
        Time.timeScale = 0f;
        gamestart = false;
        // Brings the pause panel into view; OnResume moves it back to y 2000.
        pauseGUI.transform.localPosition = new Vector3(0, 0, 0);
    }
    
    public void OnResume()
    {
        pauseGUI.transform.localPosition = new Vector3(0, 2000, 0);
        Time.timeScale = 1;
        gamestart = true;
    }
    
    public void OnGivup()
    {
        // timeScale is global and persists across scene loads, so it is reset before the Menu
        // scene loads.
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
    }
    
    public void MoreGame()
    {
        // Android only: builds a Java controller through JNI and calls its show method with the
        // current Unity activity.
        AndroidJavaObject controller = new AndroidJavaObject ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        controller.Call ("show", new object[]{jo});
    }
}
