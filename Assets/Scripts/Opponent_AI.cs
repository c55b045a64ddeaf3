/*
 * Drives an opponent vehicle along lanes. Update limits speed to about 40 km/h through front motor
 * torque and runs AI every timer_AI seconds, which picks a target x of -3.5, 0 or 3.5 from side
 * raycasts. LineChange then eases the body toward that x while turning the wheel and body yaw. It
 * reads gameOver from the GameControl found by tag and brakes all four wheels once the run is
 * lost. Bullets wear power_ down until explodeSelf spawns the explosion, stops updates and retags
 * the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Opponent_AI : MonoBehaviour 
{
	public WheelCollider[] wheels_;
	public Transform w_l;
	public Transform w_r;
	public bool game_over;
	public float m_torq;
	public float timer_AI;
	/// <summary>
	/// Counts down to the next AI call; it starts at 0, so the first Update calls AI at once.
	/// </summary>
	private float timer_;
	public GameControl game_control;
	public bool Ai_;
	public bool dummy;

    /// <summary>
    /// Set by explodeSelf; once true, Update returns immediately.
    /// </summary>
    public bool dest_;
    /// <summary>
    /// Bullet hits left before exploding: with 3, the third hit explodes the car.
    /// </summary>
    public int power_=3;

	/// <summary>
	/// Lane x positions; des_x is changed only by AI.
	/// </summary>
	private float cur_x;
	private float des_x;

    public GameObject explode;
	// Use this for initialization
	void Awake () 
	{
	    // Needs an object tagged "GameController" that carries a GameControl component.
	    game_control = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControl>();

		int chanceL = Random.Range(0,10);
		if(chanceL>7)
			if(!dummy)
				{
			}
	}
		
	// Use this for initialization
	void Start () 
	{
	 if(PlayerPrefs.GetInt("Sound",0)==0)
	 	audio.Play();
        cur_x=this.gameObject.transform.position.x;
        des_x=this.gameObject.transform.position.x;
	}
	
	// Update is called once per frame
	void Update ()
     {


         if(dest_)
            return;
        
		// Converts m/s to km/h, so 11.2 m/s gives 40.3, at or above the limit, and torque drops to
		// 0 until the car slows.
		float kmh = this.rigidbody.velocity.magnitude*3.6f;
		if(!game_control.gameOver)
        {
        
            // With Ai_ off, no lane is picked, but LineChange still moves toward the last des_x.
            if(Ai_)
                if(timer_ <=0)
                {
                    timer_=timer_AI;
                    AI();
                }
                else
                    timer_-=Time.deltaTime;
            LineChange();

            if(kmh>=40)
            {
                    wheels_[0].motorTorque=0;
                    wheels_[1].motorTorque=0;
            }
            else
            {
                    wheels_[0].motorTorque=m_torq;
                    wheels_[1].motorTorque=m_torq;
            }
        }
        else
        {
            
                wheels_[0].motorTorque=0;
                wheels_[1].motorTorque=0;	
                wheels_[0].brakeTorque=100;
                wheels_[1].brakeTorque=100;	
                wheels_[2].brakeTorque=100;
                wheels_[3].brakeTorque=100;	

                if(PlayerPrefs.GetInt("Sound",0)==0)
                    if(audio.isPlaying)
                        audio.Stop();
		}
	}
	

	public void AI()
	{

		RaycastHit hitRight = new RaycastHit();
		
		RaycastHit hitLeft = new RaycastHit();
		
		// Rays start one unit above the pivot and reach 100 units; a miss leaves distance at 0, so
		// that side counts as blocked.
		Physics.Raycast(new Vector3(this.transform.position.x,this.transform.position.y+1,this.transform.position.z), Vector3.left, out hitLeft, 100);
		Physics.Raycast(new Vector3(this.transform.position.x,this.transform.position.y+1,this.transform.position.z), Vector3.right, out hitRight, 100);


		
		bool right_open=false;
		bool left_open=false;
		
		if(hitRight.distance>4.5f)
			right_open=true;
		if(hitLeft.distance>4.5f)
		 	left_open=true;
		
		// More than 0.75 off center returns to lane 0 when the way back is open. Otherwise a coin
		// flip prefers right, falls back to left, and keeps des_x if both sides are blocked.
		if(cur_x>0.75f && left_open)
			des_x=0;
		else if(cur_x<-0.75f && right_open)
			des_x=0;
		else
		{
		int r= Random.Range(0,2);
			if(r>0 && right_open)
				des_x=3.5f;
			else
			if(left_open)
				des_x=-3.5f;
		}
		
	}
	
	public void LineChange()
	{
	
		
		// Moves a deltaTime*0.2 fraction of the gap each frame; at 60 fps going from 0 to 3.5,
		// that is about 0.012 units in the first frame.
		float l = Mathf.Lerp(this.gameObject.transform.position.x,des_x,Time.deltaTime*0.2f);
		Vector3 pos = this.gameObject.transform.position;
		pos.x=l;
		this.gameObject.transform.position=pos;
		
		cur_x=this.gameObject.transform.position.x;
		
		
		// Steers left when more than 0.75 right of the target, right when more than 0.75 left of
		// it, and straight within that band.
		if(cur_x>des_x+0.75f)
			LineChangeleft();
		else if(cur_x<des_x-0.75f)
			LineChangeright();
		else
			StraightLine();
	}
	
	public void StraightLine()
	{
		float a = Mathf.LerpAngle(w_l.localEulerAngles.y,0,Time.deltaTime*4);
		Vector3 n = w_l.localEulerAngles;
		n.y=a;
		w_l.localEulerAngles=n;
		
		float b =Mathf.LerpAngle(w_r.localEulerAngles.y,0,Time.deltaTime*4);
		Vector3 m = w_r.localEulerAngles;
		m.y=b;
		w_r.localEulerAngles=m;
		
		// Body yaw -90 is the straight heading; the lane-change methods turn it 10 degrees either
		// way.
		float c = Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y,-90,Time.deltaTime*2);
		Vector3 o = this.gameObject.transform.localEulerAngles;
		o.y=c;
		this.gameObject.transform.localEulerAngles=o;

        // Pitch and roll are cleared in world space each frame.
        Vector3 f = this.gameObject.transform.eulerAngles;
		f.x=0;
		this.gameObject.transform.eulerAngles=f;

		Vector3 t = this.gameObject.transform.eulerAngles;
		t.z=0;
		this.gameObject.transform.eulerAngles=t;
	}
	
	public void LineChangeleft()
	{
		float a = Mathf.LerpAngle(w_l.localEulerAngles.y,-30,Time.deltaTime*2);
		Vector3 n = w_l.localEulerAngles;
		n.y=a;
		w_l.localEulerAngles=n;
		
		float b =Mathf.LerpAngle(w_r.localEulerAngles.y,-30,Time.deltaTime*2);
		Vector3 m = w_r.localEulerAngles;
		m.y=b;
		w_r.localEulerAngles=m;
	
		float c = Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y,-100,Time.deltaTime);
		Vector3 o = this.gameObject.transform.localEulerAngles;
		o.y=c;
		this.gameObject.transform.localEulerAngles=o;
	}
	
		public void LineChangeright()
	{
		float a = Mathf.LerpAngle(w_l.localEulerAngles.y,30,Time.deltaTime);
		Vector3 n = w_l.localEulerAngles;
		n.y=a;
		w_l.localEulerAngles=n;
		
		float b =Mathf.LerpAngle(w_r.localEulerAngles.y,30,Time.deltaTime);
		Vector3 m = w_r.localEulerAngles;
		m.y=b;
		w_r.localEulerAngles=m;
		
		float c = Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y,-80,Time.deltaTime);
		Vector3 o = this.gameObject.transform.localEulerAngles;
		o.y=c;
		this.gameObject.transform.localEulerAngles=o;
	}

    public void OnCollisionEnter(Collision obj) {

        // A player hit stops the car dead and sets game_over one second later through Hit_Brake.
        if(obj.gameObject.tag.Equals("Player")) {

                gameObject.rigidbody.velocity = Vector3.zero;	
                gameObject.rigidbody.angularVelocity = Vector3.zero;

                StartCoroutine(Hit_Brake());
        }

        if(obj.gameObject.tag.Equals("Bullet"))
        if(!dest_)
        {
            if(power_>1)
                power_--;
            else
                StartCoroutine(explodeSelf());
        }

    }
	
    /// <summary>
    /// Applies the same bullet rule as OnCollisionEnter, for trigger colliders.
    /// </summary>
    public void OnTriggerEnter(Collider obj) 
    {
        if(obj.gameObject.tag.Equals("Bullet"))
            if(!dest_)
            {
                if(power_>1)
                    power_--;
                else
                    StartCoroutine(explodeSelf());
            }
    }

    public IEnumerator explodeSelf()
    {
        this.gameObject.rigidbody.mass=50;
        dest_=true;
        wheels_[0].motorTorque=0;
        wheels_[1].motorTorque=0;
        Instantiate(explode,this.gameObject.transform.position,Quaternion.identity);
        yield return new WaitForSeconds(0.8f);

        // The tag changes 0.8 s after the explosion is spawned.
        this.gameObject.tag="CarDestroy";
    }
	
	public IEnumerator Hit_Brake() 
	{
		yield return new WaitForSeconds(1);
		game_over = true;
	}
}
