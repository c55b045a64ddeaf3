using UnityEngine;

// Records each cleared challenge achievement in PlayerPrefs, so that the record lasts.
public class UnlockAchivments : MonoBehaviour 
{
	void Achivment1Cleared() { Cleared(1); }
	void Achivment2Cleared() { Cleared(2); }
	void Achivment3Cleared() { Cleared(3); }
	void Achivment4Cleared() { Cleared(4); }
	void Achivment5Cleared() { Cleared(5); }

	void Cleared(int n)
	{
		PlayerPrefs.SetInt("Achivment"+n+"Cleared",1);
	}
}
