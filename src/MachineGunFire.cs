using System.Collections;
using UnityEngine;

/// <summary>
/// Fires from the screen centre while a burst runs; a burst starts only after setFireMode(true) and
/// ends on ceaseFire.
/// </summary>
public class MachineGunFire : MonoBehaviour
{
    //to hold the Muzzle Flash objet
    public GameObject muzzle;
    //to hold the Explosion 
    public GameObject explosion;

    //the blast marker      
    GameObject blast;
    //to show the hit point info
    RaycastHit hit;
    //to set the fireing mode
    private bool firemode;
    //to get the camera
    public GameObject mainCam;
    //to count the number of box hits for each range box
    public float hitCount;
    //to hold the Broken Box objet
    public GameObject brokeBox;
    //the damage caused per bullet
    public float damage;
    //to set the missile mode
    private bool missilePower;
    /// <summary>
    /// Read every frame in Update, so it must be assigned; while its flag is set each hit deals
    /// twice the damage.
    /// </summary>
    public RunningOut isDoublePower;
    public AudioManager audioManager;
    public AudioClip FireSoundClip;
    /// <summary>
    /// Only colliders on these layers can stop the aiming ray, so anything else is shot through.
    /// </summary>
    public LayerMask myLayerMask;
    bool play;
    //set by each shot that hits, so Update counts that hit once
    bool newHit;

    AudioSource source;

    //to initialize variables
    void Start()
    {

        //initialize the fire mode
        firemode = false;
        //initialize the box(HitCounter)
        hitCount = 0;
        //set the damage
        damage = 1f;
        //initialized the missile bonus to false
        missilePower = false;

        play = false;
        source = GetComponent<AudioSource>();
    }
	
	//Called once per frame
	void Update () {
        //if a effect hits
        if (hit.collider !=null && newHit)
        {
            newHit = false;
            //if the object is a box
            if (hit.collider.tag.Equals("Box"))
            {
                //reapeatedly accumulate the box hits
                hitCount = hitCount + 1;
            }
            else
            {
                //restart the hit count
                hitCount = 0;
            }
            //if 20 continuous hits occurs
            if (hitCount == 20)
            {
                //re initialize the box
                hitCount = 0; //reinitialize
                //do the blast
                Blast();
                //do the box explosion
                BoxExplosion();
               
                
            }

        }
        //if the double power is on
        if (isDoublePower.have == true)
        {
            //set  the missile power as true
            missilePower = true;
        }
        else
        {
            //revoke the missile power
            missilePower = false;
        }
	
	}

    //what to do when the box explode happens
    void BoxExplosion()
    {
        //call the countdown function
        GameController.counterDown();
        //destroy the current box object
        Destroy(hit.transform.gameObject);
        //instantiate the broken object and put it in its place
        Instantiate(brokeBox, hit.point, Quaternion.FromToRotation(new Vector3(0, 1, 0), hit.normal));
    }
 

	//to be called when fire button is pressed
	public void fire()
    {


       
        //if the fire mode is set to true
        if (firemode == true)
        {

            // play is only set here and in ceaseFire.
            play = true;


    
            //start firing
            StartCoroutine("brust");



        }



    }


    //to stop the firing
    public void ceaseFire()
    {
        // StopCoroutine by name halts every burst started by fire(), but an already scheduled
        // muzzleFlash Invoke still runs once more.
        play = false;
        //stop the fire
        StopCoroutine("brust");
     

    }

    //to keep changing between the off and on states
    //of the Muzzle object
    //@ disable -- to hide the muzzle
    //@ !disable -- to show the muzzle 
    IEnumerator brust()
    {

        
        // Runs until ceaseFire stops it by name, so fire() must start it by the same name.
        while (true)
        {
            
                //flash the muzzle
                muzzleFlash();

         
                // Called once per shot, every 0.1 seconds while the burst runs.
                audioManager.continousPlaying(FireSoundClip);

                //create a ray from the camera
                if (Physics.Raycast(mainCam.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit, Mathf.Infinity, myLayerMask))
                {
                    newHit = true;
                    //if an explosion effect is set
                    if (explosion != null)
                    {
                        //include a blast effect as well
                        Invoke("Blast", 0.1f);
                    }
                    //it the object hit has the Enimy tag
                    //and tge object has the Damage as a behaviour
                    if (hit.collider.CompareTag("Enimy") && hit.collider.gameObject.GetComponent<Damage>() != null)
                    {
                        //reduce the enimies health based on the missile power
                        hit.collider.gameObject.GetComponent<Damage>().damage(missilePower == true ? 2 * damage : damage);
                    }

                }
                //wait 0.09 seconds
                Invoke("muzzleFlash", 0.09f);
                //wait for 0.1 seconds
                yield return new WaitForSeconds(0.1f);
            

        }

     

    }

    //to set the fire Mode
    public void setFireMode(bool mode)
    {
        // fire() does nothing until this is given true.
        firemode = mode;
    }

    //to reacreate the Explosion prefab
    void Blast()
    {
        //copy the Explosion prefab
        blast = Instantiate(explosion);
        //put it in the position of the impact
        blast.transform.position = hit.point;

    }

    //called when we need to destroy the explosion effect
    void destBlast()
    {
        // The blast field holds only the latest explosion, so only that one can be removed here.
        Destroy(blast.gameObject);
    }

    //to hide or show the muzzle flash
    void muzzleFlash()
    {
        //flash the muzzle
        muzzle.SetActive(!muzzle.activeSelf);
    }
}
