using UnityEngine;

/// <summary>
/// Sets up GameFeat and a row of icon ads on the current Android activity.
/// </summary>
public class Menu : MonoBehaviour {

	AndroidJavaClass plugin;
	AndroidJavaClass unityPlayer;
	AndroidJavaClass gfAppController;
	
	AndroidJavaObject activity;
		
    // Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		 // Hidden on every menu start.
		 GameObject.Find("GameCenter").SetActive(false);
		 
		unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
        // The current Android activity is the Context that each plugin call below takes.
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        
        plugin = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");

        //GameFeatSDKプラグインの初期化処理をします
        plugin.CallStatic("activateGF", activity, true, true, true);//第一引数：android Context - 通常はthisで問題ありません
        
        //unity の raw のアイアドの初期化処理です
        plugin.CallStatic("initIconAd", activity);//第一引数：android Context - 通常はthisで問題ありません
        //アイコンの位相調整
        int width = Screen.width;
        // Eight square icons, each one eighth of the screen width, in one row at y 0. A 720-pixel
        // screen gives 90-pixel icons at x 0, 90, up to 630. Integer division can leave up to 7
        // pixels unused.
        int iconSize = width / 8;
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, 0, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 2, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 3, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 4, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 5, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 6, 0);//第一引数：android Context - 通常はthisで問題ありません
        plugin.CallStatic("setIconAd", activity, iconSize, iconSize, iconSize * 7, 0);//第一引数：android Context - 通常はthisで問題ありません

        //unity の raw のアイアドのロード処理（ネットワークから情報を取ってきます） です
        plugin.CallStatic("loadIconAd", activity);//第一引数：android Context - 通常はthisで問題ありません
			
	}

    public void GameStart()
    {
        Application.LoadLevel("Game");
    }
    
    public void Ranking()
    {
        Application.LoadLevel("Ranking");
    }
    
    public void MoreGames()
    {
        // Opens a store search through a market URI.
        Application.OpenURL("market://search?q=pub:Selnodor");
    }
    
    public void GameCenter()
    {
    }
    
	// Update is called once per frame
	void Update () {
	
	}
	
	///
	/// 一時停止・復帰処理
	///
	void OnApplicationPause(bool pauseStatus) {
	   // On return from the background, fetch the activity again and re-activate GameFeat. The
	   // icon ads are not set up again here.
	   if(!pauseStatus){
                unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
                activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        
                plugin = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");

                //GameFeatSDKプラグインの初期化処理をします
                plugin.CallStatic("activateGF", activity, true, true, true);//第一引数：android Context - 通常はthisで問題ありません
	    }
	}
}
