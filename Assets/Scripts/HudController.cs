/*
 * Keeps the latest coin, checkpoint and shield counts passed to its message handlers, each of
 * which replaces the shown value rather than adding to it, and draws them every OnGUI. The mission
 * number, read once in Start, labels the objective header until hideMissionObjective and the
 * completion header after Congratulations.
 */
using UnityEngine;

// Shows the totals that GameControl sends, the mission objective until play starts, and the win.
public class HudController : MonoBehaviour 
{
	public GUIStyle text_Style;
	public GUIStyle HeadertextStyle;

	public int coins_=0;
	public int checkPoints_=0;
	public int blueShields_=0;
	public bool showObjective=true;
	public bool missionWon=false;
	public int selectedMission=0;

	// Use this for initialization
	void Start () {
		// The key is read as spelled here; when it was never set, GetInt gives 0 and the headers
		// read "Mission 0".
		selectedMission = PlayerPrefs.GetInt("selectedMissioin");
	}

	void CoinsCollect(int count)
	{
		coins_=count;
	}

	void CountCheckPoint(int count)
	{
		checkPoints_=count;
	}

	void blueShieldCollect(int count)
	{
		blueShields_=count;
	}

	void hideMissionObjective()
	{
		showObjective=false;
	}

	void Congratulations()
	{
		missionWon=true;
	}

	void OnGUI () {
		GameControl.AutoResize(1280,800);
		GUI.Label(new Rect(20,20,300,40),"Coins : "+coins_,text_Style);
		GUI.Label(new Rect(20,60,300,40),"Check Points : "+checkPoints_,text_Style);
		GUI.Label(new Rect(20,100,300,40),"Shields : "+blueShields_,text_Style);

		if(showObjective)
			GUI.Label(new Rect(440,150,400,60),"Mission "+selectedMission,HeadertextStyle);
		if(missionWon)
			GUI.Label(new Rect(440,300,400,60),"Mission "+selectedMission+" Complete",HeadertextStyle);
	}
}
