/*
 * Runs one play session of a bike scene. Start resets per-run PlayerPrefs keys, enables the bike
 * picked by "Bike_Num" and aims the follow camera at it. Other objects report pickups and hits
 * through the public counter methods, which pass the new totals to the HUD object with
 * SendMessage. Each frame, Update checks the cash achievement windows, handles Escape pausing, and
 * tests the win rule for the current "selectedMode" and "selectedMissioin" keys, calling WinGame
 * once. OnGUI, scaled from a 1280x800 layout, draws the start buttons, the game-over panel and the
 * leaderboard panel. Time.timeScale is 0 while paused or won and goes back to 1 on resume and
 * before any scene load.
 */
using UnityEngine;

[System.Serializable]
public class GameControl : MonoBehaviour 
{

    /// <summary>
    /// Receives "StartSpannning" when either start button in OnGUI is pressed.
    /// </summary>
    public GameObject spawnpoint;

    public bool gameOver=false;
    public bool gameWin=false;
    /// <summary>
    /// Indexed by the "Bike_Num" pref; only that entry is enabled, and its z position gives the
    /// score in OnGUI and GameOver_popup.
    /// </summary>
    public GameObject[] bikes_;
    public bool gameOverCall=false;
	public SmoothFollow cam_;
	 
    /// <summary>
    /// Shared by Escape handling in Update, PauseButton and ResumeButton; while true, Update skips
    /// the win checks and OnGUI calls PausePopUp.
    /// </summary>
    public bool pause_=false;

    /// <summary>
    /// Design resolution used by AutoResize; every GUI Rect below is laid out as if the screen were
    /// this size.
    /// </summary>
    public int Swidth = 1280;
    public int Sheight = 800;
	
    
    public Texture pause_bg;
    public Texture gameover_bg;
    public Texture gameWin_bg;

    
    public GUIStyle  pause_btn;
    
    public GUIStyle  cash_;

    public int hits_=0;
    
    public GUIStyle  hit_Count;

    public GUIStyle  menu_btn;
    public GUIStyle  menu_btn_reward;
    public GUIStyle  retry_btn;
    public GUIStyle  resume_btn;

    public Texture lb_tex;
    public GUIStyle  yes_btn;
    public GUIStyle  no_btn;
    public  GameObject objsound_;


	public GUIStyle textStyle;
	public GUIStyle text_Style;
	public GUIStyle HeadertextStyle;
	public GUIStyle Centertext_Style;
  

    /// <summary>
    /// While true, OnGUI draws LeaderBoard_PopUp every frame until either of its buttons clears it.
    /// </summary>
    public bool play_signin= false; 
    /// <summary>
    /// Makes the high score write in OnGUI happen only on the first GUI pass after gameOver turns
    /// true.
    /// </summary>
    public bool once_over=false; 

    /// <summary>
    /// False until RemoveIntro runs; while false, OnGUI draws the two start buttons.
    /// </summary>
    public bool gamePlay=false; 

    public int selectedMission=0;
    public int missionTarget=0;
    /// <summary>
    /// Guards every win branch in Update so WinGame and its achievement message run once per run,
    /// since Update keeps running after Time.timeScale is set to 0.
    /// </summary>
    public bool winOnce=false;

    public GUIStyle  Fingure_btn;
    public GUIStyle  Fingure_btn2;



    /// <summary>
    /// Lets Update act on the "GameStart" pref only once.
    /// </summary>
    public bool onceTrueStart= false;


	/// <summary>
	/// Compared by exact equality in the checkpoint missions, so mission n of modes 1 and 2 wins
	/// only on a frame where the count is exactly n.
	/// </summary>
	public  int checkpointCount=0;
	public  int blueShieldCount=0;
    public  GameObject HudController;

	public  int countCoins=0;

	public  int heliHitCoins=0;
	public  int zombieHitCoins=0;
	public  GameObject heliWork;

	public  GameObject UnlockAchivments;
	/// <summary>
	/// Set by the first achievement unlock in Update; after that, no more unlock checks run in this
	/// scene.
	/// </summary>
	public  bool OnceUnlockAchived=false;
	public  string en_="null";
	// Use this for initialization
	void Start () {

		//---------------Reset variables For Mission 7 and 8-------------------
		PlayerPrefs.SetInt("Zombie",0);
		PlayerPrefs.SetInt("PunchCount",0);
		//---------------------------------------------------------------------
	    gameOverCall=false;
	    onceTrueStart=false;
	    // "GameStart" must start at 0 so Update does not call RemoveIntro before a start button in
	    // OnGUI sets it to 1.
	    PlayerPrefs.SetInt("GameStart",0);
        PlayerPrefs.SetInt("GameOver",0);
		
        // Enables only the selected bike; a stored index outside bikes_ throws an index exception
        // here.
        bikes_[PlayerPrefs.GetInt("Bike_Num",0)].active=true;
        if(PlayerPrefs.GetInt("Sound",0)==0)
        {
        }
		cam_.target= bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform;

        // The count is reset only when the key already exists; a missing key reads as 0 in the win
        // checks anyway.
        if(PlayerPrefs.HasKey("HitsCount"))
            PlayerPrefs.SetInt("HitsCount",0);	

		// Maps 1 to 6 give targets 70 to 200; any other value, including a missing key read as 0,
		// leaves missionTarget at 0.
		int map =  PlayerPrefs.GetInt("selectedMap");
        if(map==1)
            missionTarget = 70;
        else if(map==2)
            missionTarget = 100;
        else if(map==3)
            missionTarget = 125;
        else if(map==4)
            missionTarget = 150;
        else if(map==5)
            missionTarget = 175;
        else if(map==6)
            missionTarget = 200;

        winOnce=false;

   
	}
	
	/// <summary>
	/// Adds one coin and sends the new total to the HUD; challenge missions 2 and 3 read
	/// countCoins.
	/// </summary>
	public void coinColleted()
	{
		countCoins++;
        HudController.SendMessage("CoinsCollect",countCoins);
	}

	public void CheckPointCounter()
	{
		checkpointCount++;
        HudController.SendMessage("CountCheckPoint",checkpointCount);
        Debug.Log("Checkpoint:"+checkpointCount);


	}

	public void HeliHitCounter()
	{
		heliHitCoins++;
		Debug.Log("heliHitCoins:"+heliHitCoins);
	}

	/// <summary>
	/// Unlike the other counters, this one also stores its total in the "Zombie" pref, which Start
	/// resets to 0.
	/// </summary>
	public void ZombieHitCounter()
	{
		zombieHitCoins++;
		PlayerPrefs.SetInt("Zombie",zombieHitCoins);
		Debug.Log("heliHitCoins:"+zombieHitCoins);
	}

	/// <summary>
	/// Challenge mission 4 needs three of these.
	/// </summary>
	public void blueShieldPointCounter()
	{
		blueShieldCount++;
        HudController.SendMessage("blueShieldCollect",blueShieldCount);
        Debug.Log("Checkpoint:"+blueShieldCount);
	}

	/// <summary>
	/// Clears the loss flags but not once_over, so a later loss shows the panel again without
	/// saving the high score again.
	/// </summary>
	public void ResetFunction()
	{
		gameOver=false;
		gameOverCall=false;
		Debug.Log("Reseted");
	}


    /// <summary>
    /// Freezing time stops physics-driven play while Update and OnGUI keep running; "HitsCount" is
    /// set to 100.
    /// </summary>
    public void WinGame()
    {
        HudController.SendMessage("Congratulations");
        PlayerPrefs.SetInt("HitsCount",100);
        gameWin=true;
        Time.timeScale = 0;
    }

 
	public void ResumeButton()
    {
        Time.timeScale=1;
        pause_=false;
    }

    /// <summary>
    /// Time must go back to 1 before loading, because timeScale carries over into the loaded scene.
    /// </summary>
    public void RetryButton()
    {
        Time.timeScale=1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void MainMenu()
    {
        Time.timeScale=1;
        Application.LoadLevel("bike_select");
    }
	
	// Update is called once per frame
	void Update ()
    {
		// Cash is read from prefs each frame. The achievement windows are 500 wide with both ends
		// excluded, so cash of 3200 matches only the second window (3000 to 3500), and cash of
		// 3000 exactly matches none.
		int cash = PlayerPrefs.GetInt("Cash",0);

		//------------Unlock Achivments-------------
		if(!OnceUnlockAchived)
		{
			if(PlayerPrefs.GetInt("AchivmentUnloacked1")==0 && cash>1000 && cash<1500)
			{
				OnceUnlockAchived=true;
				GameObject.Find("GoogleServices").SendMessage("UnlockAchivment1");
			}
			
			if(PlayerPrefs.GetInt("AchivmentUnloacked2")==0 && cash>3000 && cash<3500)
			{
				OnceUnlockAchived=true;
				GameObject.Find("GoogleServices").SendMessage("UnlockAchivment2");
			}
			if(PlayerPrefs.GetInt("AchivmentUnloacked3")==0 && cash>5000 && cash<5500)
			{
				OnceUnlockAchived=true;
				GameObject.Find("GoogleServices").SendMessage("UnlockAchivment3");
			}
			if(PlayerPrefs.GetInt("AchivmentUnloacked4")==0 && cash>7000 && cash<7500)
			{
				OnceUnlockAchived=true;
				GameObject.Find("GoogleServices").SendMessage("UnlockAchivment4");
			}
			if(PlayerPrefs.GetInt("AchivmentUnloacked5")==0 && cash>10000 && cash<10500)
			{
				OnceUnlockAchived=true;
				GameObject.Find("GoogleServices").SendMessage("UnlockAchivment5");
			}
		}

		// A start button in OnGUI sets "GameStart" to 1; the next Update ends the intro.
		if(!onceTrueStart)
		{
			if(PlayerPrefs.GetInt("GameStart")==1)
			{
				onceTrueStart=true;
				RemoveIntro();
			}
		}


		// Escape pauses only while the game is running, not over and not won, and resumes only
		// from pause; after a loss or a win it does nothing.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!pause_ && !gameOver && !gameWin)
			{
                pause_=true;
                Time.timeScale = 0;
			}
			
            else if(pause_)
            {
                pause_=false;
                Time.timeScale = 1;
            }
		}



        //---------------Game Completionn Requirements-----------------
        if(!pause_ && !gameOver)
        {
            
            // Mode 0 holds challenge missions with per-mission counts, and modes 1 and 2 share the
            // same checkpoint rule; any other mode never wins here.
            int missionMode=PlayerPrefs.GetInt("selectedMode");



            // Missions 6, 7, 9 and 10 need both "HitsCount" and "PunchCount" at their limits, for
            // example 10 of each plus two heli hits for mission 10.
            if(missionMode==0) //challange0
            {
                //-----------------challenge Mode Custom---------------------


                if(PlayerPrefs.GetInt("selectedMissioin")==10 && heliHitCoins>=2 && PlayerPrefs.GetInt("HitsCount")>=10 && PlayerPrefs.GetInt("PunchCount")>=10 && !winOnce)
                {
                    winOnce=true;
                    WinGame();      
                }

                if(PlayerPrefs.GetInt("selectedMissioin")==9 && zombieHitCoins>=2 && PlayerPrefs.GetInt("HitsCount")>=10 && PlayerPrefs.GetInt("PunchCount")>=10 && !winOnce)
                {
                    winOnce=true;
                    WinGame(); 
                    UnlockAchivments.SendMessage("Achivment5Cleared");
                }

                // Missions 8, 5, 4, 3 and 2 accept either count, so mission 3 wins with three
                // coins and a "PunchCount" of 3 even if "HitsCount" is 0.
                if(PlayerPrefs.GetInt("selectedMissioin")==8 )
                    if(zombieHitCoins>=2)
                        if(PlayerPrefs.GetInt("HitsCount")>=5 || PlayerPrefs.GetInt("PunchCount")>=5)
                            if(!winOnce)
                            {
                                winOnce=true;
                                WinGame(); 
                            }

                if(PlayerPrefs.GetInt("selectedMissioin")==7 && PlayerPrefs.GetInt("HitsCount")>=7 && PlayerPrefs.GetInt("PunchCount")>=7 && !winOnce)
                {
                    winOnce=true;
                    WinGame(); 
                    UnlockAchivments.SendMessage("Achivment4Cleared");
                }

                if(PlayerPrefs.GetInt("selectedMissioin")==6 && PlayerPrefs.GetInt("HitsCount")>=5 && PlayerPrefs.GetInt("PunchCount")>=5 && !winOnce)
                {
                    winOnce=true;
                    WinGame(); 
                }

                if(PlayerPrefs.GetInt("selectedMissioin")==5 )
                    if(heliHitCoins>=1)
                        if(PlayerPrefs.GetInt("HitsCount")>=5 || PlayerPrefs.GetInt("PunchCount")>=5)
                            if(!winOnce)
                            {
                                winOnce=true;
                                WinGame(); 
                                UnlockAchivments.SendMessage("Achivment3Cleared");
                            }

                if(PlayerPrefs.GetInt("selectedMissioin")==4 )
                    if(blueShieldCount>=3)
                        if(PlayerPrefs.GetInt("HitsCount")>=5 || PlayerPrefs.GetInt("PunchCount")>=5)
                            if(!winOnce)
                            {
                                winOnce=true;
                                WinGame();
                            }
    
                if(PlayerPrefs.GetInt("selectedMissioin")==3 )
                    if(countCoins>=3)
                        if(PlayerPrefs.GetInt("HitsCount")>=3 || PlayerPrefs.GetInt("PunchCount")>=3)
                            if(!winOnce)
                            {
                                winOnce=true;
                                WinGame();      
                                UnlockAchivments.SendMessage("Achivment2Cleared");
                            }


                if(PlayerPrefs.GetInt("selectedMissioin")==2 )
                    if(countCoins>=5)
                        if(PlayerPrefs.GetInt("HitsCount")>=2 || PlayerPrefs.GetInt("PunchCount")>=2)
                            if(!winOnce)
                            {
                                winOnce=true;
                                WinGame();  
                            }

            

                
                // Mission 1 wins on the first checkpoint and sends the first achievement; missions
                // 3, 5, 7 and 9 send the others.
                if(PlayerPrefs.GetInt("selectedMissioin")==1 && checkpointCount==1)
                {
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame();      
                        UnlockAchivments.SendMessage("Achivment1Cleared");
                    }
                }
            }
            else if(missionMode==1) //Time Trial 1
            {
                //-----------------Training Mission---------------------
                if(PlayerPrefs.GetInt("selectedMissioin")==1 && checkpointCount==1)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
                // Mission 2 wins on the frame checkpointCount becomes 2; a count already past 2 no
                // longer matches.
                if(PlayerPrefs.GetInt("selectedMissioin")==2 && checkpointCount==2)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }

                if(PlayerPrefs.GetInt("selectedMissioin")==3 && checkpointCount==3)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }

                if(PlayerPrefs.GetInt("selectedMissioin")==4 && checkpointCount==4)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }

                if(PlayerPrefs.GetInt("selectedMissioin")==5 && checkpointCount==5)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
            }
            else if(missionMode==2)  //Train3
            {
                
                //-----------------Traning Mission Win---------------------
                if(PlayerPrefs.GetInt("selectedMissioin")==1 && checkpointCount==1)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
                if(PlayerPrefs.GetInt("selectedMissioin")==2 && checkpointCount==2)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
                if(PlayerPrefs.GetInt("selectedMissioin")==3 && checkpointCount==3)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
                if(PlayerPrefs.GetInt("selectedMissioin")==4 && checkpointCount==4)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
                if(PlayerPrefs.GetInt("selectedMissioin")==5 && checkpointCount==5)
                    if(!winOnce)
                    {
                        winOnce=true;
                        WinGame(); 
                    }
            }
        }
        
	}

	/// <summary>
	/// Only sets the flag; OnGUI then saves the high score and shows the panel, and Update stops
	/// the win checks.
	/// </summary>
	public void GameOver() {   
		gameOver = true;
        Debug.Log("call over here");
	}

    /// <summary>
    /// Same effect as pressing Escape during play, but without the gameOver and gameWin checks.
    /// </summary>
    public void PauseButton()
    {
        pause_=true;
        Time.timeScale=0;
    }

	/// <summary>
	/// Called from Update once "GameStart" reads 1, which hides the start buttons in OnGUI.
	/// </summary>
	public void RemoveIntro()
	{
		gamePlay = true;
	}

    public void OnGUI() {
	  

        // Must run first so every Rect drawn below is scaled.
        AutoResize(Swidth,Sheight);
	
		if(!gamePlay)
		{
            // Both start buttons run the same steps; heliWork is switched on only for challenge
            // missions 5, 9 and 10.
            if(GUI.Button(new Rect(Swidth/2-50, Sheight/2 + 50, 217, 103), "", Fingure_btn))
            {
               PlayerPrefs.SetInt("GameStart",1);
                spawnpoint.SendMessage("StartSpannning");
                HudController.SendMessage("hideMissionObjective");

                int missionMode=PlayerPrefs.GetInt("selectedMode");
                if(missionMode==0)
                {
                    int selectMission =  PlayerPrefs.GetInt("selectedMissioin");
                    if(selectMission==5)
                        heliWork.SetActive(true);
                    else if(selectMission==9)
                        heliWork.SetActive(true);
                    else if(selectMission==10)
                        heliWork.SetActive(true);
                }

            }

            if(GUI.Button(new Rect(Swidth/2-155, Sheight/2 + 150, 350, 50), "", Fingure_btn2))
            {
                PlayerPrefs.SetInt("GameStart",1);
                spawnpoint.SendMessage("StartSpannning");
                HudController.SendMessage("hideMissionObjective");

                int missionMode=PlayerPrefs.GetInt("selectedMode");
                if(missionMode==0)
                {
                    int selectMission =  PlayerPrefs.GetInt("selectedMissioin");
                    if(selectMission==5)
                        heliWork.SetActive(true);
                    else if(selectMission==9)
                        heliWork.SetActive(true);
                    else if(selectMission==10)
                        heliWork.SetActive(true);
                }
            }
        }

	
   
        //------------------Game Win--------------------
        if(gameWin)
        {
            
        }
        
        //-------------------Pause--------------------
        if (!pause_ && !gameOver && !gameWin) {
			
           
        }

        //-------------------Popup Pause--------------------
        if(pause_)
        {
            PausePopUp();
        }

        //------------------Game Over--------------------
		if(gameOver && !once_over)
        {
            once_over= true;
            // The distance score is world z divided by 200, so z of 1600 gives 8, shown as "8 km";
            // it is stored only when it beats the saved "HighScore".
            float d = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform.position.z/200;
            if(d > PlayerPrefs.GetFloat("HighScore",0))
                PlayerPrefs.SetFloat("HighScore",d);
        }        
		// Drawn on every GUI pass while gameOver stays true, unlike the save above.
		if(gameOver)
            GameOver_popup();

        //------------------Leader Board--------------------
        if(play_signin)
            LeaderBoard_PopUp();
    }

    public void LeaderBoard_PopUp()
    {
        GUI.DrawTexture(new Rect(Swidth/2 - lb_tex.width/2 ,Sheight/2 - lb_tex.height/2 ,lb_tex.width ,lb_tex.height),lb_tex);
        // The saved high score is shown rounded to a whole number with F0.
        GUI.Label(new Rect(Swidth/2-125,Sheight/2,300,100),""+ PlayerPrefs.GetFloat("HighScore",0).ToString("F0")+" km",text_Style);

        if (GUI.Button(new Rect(Swidth/2-159-40,Sheight/2 + 80,159,127), "", yes_btn)) {
            play_signin = false;
        }
        if (GUI.Button(new Rect(Swidth/2+40,Sheight/2 + 80,159,127), "", no_btn)) {
            play_signin = false;
        }
    }

    public void PausePopUp()
    {
        
    }

    public void GameOver_popup()
    {
        
        // Centered by subtracting half the texture size within the 1280x800 layout.
        GUI.DrawTexture(new Rect(Swidth/2 - gameover_bg.width/2 ,Sheight/2 - gameover_bg.height/2 ,gameover_bg.width ,gameover_bg.height),gameover_bg);


        // Recomputed on every pass, so the shown score follows the bike if it still moves.
        float d = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform.position.z/200;
        GUI.Label(new Rect(Swidth/2-250,Sheight/2+20 ,300,100),"Score      : "+d.ToString("F0")+" km" ,textStyle);
        GUI.Label(new Rect(Swidth/2-250,Sheight/2+70 ,300,100),"High Score : "+PlayerPrefs.GetFloat("HighScore",0).ToString("F0")+" km" ,textStyle);

       


        if (GUI.Button(new Rect(Swidth/2-160, Sheight/2+120, 118, 134), "", menu_btn)) {
            // Loads the "Main" scene, while MainMenu loads "bike_select".
            Application.LoadLevel("Main");
        }
        
        if (GUI.Button(new Rect(Swidth/2+35, Sheight/2+120, 118, 134), "", retry_btn)) {
            Application.LoadLevel(Application.loadedLevelName);
        }

        if (GUI.Button(new Rect(Swidth/2+190, Sheight/2+120, 198, 144), "", menu_btn_reward)) {
            
        }

    }

    /// <summary>
    /// Scales the GUI from the design size to the real screen; a 1920x1200 screen with 1280x800
    /// gives 1.5 on both axes, while 1920x1080 gives 1.5 by 1.35 and stretches the layout.
    /// </summary>
    public static void AutoResize(int screenWidth, int screenHeight) {
       Vector2 resizeRatio = new Vector2((float)Screen.width / screenWidth, (float)Screen.height / screenHeight);
      GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1));
    }
}
