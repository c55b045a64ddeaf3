using UnityEngine;

// From StartSpannning on, puts a copy of the car every interval seconds at this z, in one of the
// three lanes that Opponent_AI drives.
public class SpawnPoint : MonoBehaviour 
{
	public GameObject car;
	public float interval=3;
	public bool spawning=false;

	private float timer_;
	private float[] lanes_ = {-3.5f,0,3.5f};

	void StartSpannning()
	{
		spawning=true;
	}

	// Update is called once per frame
	void Update () {
		if(!spawning)
			return;
		timer_-=Time.deltaTime;
		if(timer_<=0)
		{
			timer_=interval;
			Vector3 pos = new Vector3(lanes_[Random.Range(0,3)],transform.position.y,transform.position.z);
			Instantiate(car,pos,Quaternion.identity);
		}
	}
}
