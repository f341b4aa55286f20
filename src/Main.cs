/*
 * Drives one endless run. Each frame it raises a time-based score, levels up, saves progress, and
 * on frame-counted timers spawns pooled clouds and boxes below the screen and sometimes a shield
 * or slow-motion powerup. Other scripts reach it through the static instance. Powerup pickups call
 * SlowMotion. The death path calls OnPlayerDeath, which stops scoring and spawning, fades in a
 * vignette blur that opens the game-over screen, and shows an interstitial ad every second death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;
using TMPro;

using UnityStandardAssets.ImageEffects;
using GoogleMobileAds.Api;

public class Main : MonoBehaviour {
	//Objects
	public GameObject box, death;
	public GameObject Player;
	private Vector2 screenBounds;
	private int cTimer;
	public float boxTimer=50;
	/// <summary>
	/// Base box interval in boxTimer units. Every 20 points of score take one unit off, down to a
	/// floor of 90, which is reached at score 12200 (700 - 12200/20 = 90).
	/// </summary>
	private int inspBoxTimer=700;
	private float fScore;
	public int score;
	/// <summary>
	/// Points gained toward the next level, not a best score. It drops by ScorePerLevel each time a
	/// level is earned.
	/// </summary>
	public int hscore;

	public bool dead;
	private int deaths;

	public TextMeshProUGUI scoreText;

	//effects
	VignetteAndChromaticAberration _vignette;
	private bool _blurring;
	private float _blurProgress;
	private float _blurDelay;

	private ObjectPooler objectPooler;

	public static Main instance;

	public GameObject GameOverScreen;
	public int currentLevel=1;


	public GameObject[] powerups;
	int powerupTimer;

	bool slowmo;

	//ADS
	private InterstitialAd interstitial;

	// Awake is called before Start
	void Awake(){
		Application.targetFrameRate = 60;

		instance=this;
		Config.init();
	}

	// Use this for initialization
	void Start () {
		string appId = "YOUR_ADMOB_APP_ID";
		currentLevel=PlayerPrefs.GetInt("currLevel",1);

		// The top-right screen corner in world units. Spawns use ±x as their horizontal range and
		// -y-1 to appear one unit below that bottom height.
		screenBounds = Camera.main.ScreenToWorldPoint( new Vector2(Screen.width, Screen.height) );
		boxTimer = 0;
		cTimer = 0;
		// The first powerup roll happens after 51 frames.
		powerupTimer=50;
		dead = false;
		slowmo=false;

		objectPooler=ObjectPooler.instance;

		_vignette=Camera.main.gameObject.GetComponent<VignetteAndChromaticAberration>();


		MobileAds.Initialize (appId);

		this.RequestInterstitial();

		pcrown=Player.transform.Find("GFX").gameObject.transform.Find("body").gameObject.transform.Find("Crown").gameObject;
	}

	GameObject pcrown;
	// Update is called once per frame
	void Update () {
		if (_blurring)
				{
					// The delay counts down in scaled seconds. After it, progress grows by 1 per
					// second, so the full effect takes about one second.
					if (_blurDelay > 0)
					{
						_blurDelay -= Time.deltaTime;
					}
					else if (_blurProgress < 1)
					{
						_blurProgress += 1 * Time.deltaTime;
						_blurProgress = Mathf.Clamp01(_blurProgress);
						_vignette.intensity = 0.01f * _blurProgress;
						_vignette.blur = 1f * _blurProgress;
						_vignette.blurSpread = 1f * _blurProgress;
						_vignette.blurDistance = 0.5f * _blurProgress;
						_vignette.chromaticAberration = 5f * _blurProgress;
						// The game-over screen turns on with the first fading frame after death,
						// not when the fade ends.
						if(dead){
							GameOverScreen.SetActive(true);
						}
					}
				}
		//if cTimer is less than 0 generate a new cloud
		if ( cTimer < 0) {
			cTimer = 140;
			createCloud ();
		} else {
			cTimer--;
		}

		// After death, scoring, levels, powerups and boxes stop, while the blur and clouds go on.
		if(dead){
			return;
		}

		if(powerupTimer<0){
			powerupDecide();
			powerupTimer=150;
		}
		else{
			powerupTimer--;
		}
		// 100 points per scaled second, so slow motion also slows scoring.
		fScore+=100*Time.deltaTime;
		// Adds only the whole points gained this frame. For example, fScore going from 199.6 to
		// 201.3 adds 201 - 199 = 2.
		hscore+=Mathf.FloorToInt(fScore)-score;
		score=Mathf.FloorToInt(fScore);

		// At most one level is earned per frame, and any surplus carries over.
		if(hscore>Config.main.ScorePerLevel){
			currentLevel++;
			hscore-=Config.main.ScorePerLevel;
		}

		if(currentLevel>PlayerPrefs.GetInt("currLevel",1)){
			PlayerPrefs.SetInt("currLevel",currentLevel);
			PlayerPrefs.Save();
		}
		// The best score is stored without calling Save, and the crown appears once this run
		// passes the stored best.
		if(score>PlayerPrefs.GetInt("highscore",0)){
			PlayerPrefs.SetInt("highscore",score);
			if(!pcrown.activeSelf){
				pcrown.SetActive(true);
			}
		}

		scoreText.text=score.ToString();


		// boxTimer falls by 1000 per scaled second, so 700 units is 0.7 s and the floor of 90 is
		// 0.09 s. Each expiry spawns a box with about 91.4% chance.
		if(boxTimer<0f){
			enemySetup();
			boxTimer=Mathf.Max(90,inspBoxTimer-(score/20));
		}
		else{
			boxTimer-=1000*Time.deltaTime;
		}
	}

	void RequestInterstitial()
      {
          string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
          // Initialize an InterstitialAd.
          this.interstitial = new InterstitialAd(adUnitId);
          // Create an empty ad request.
          AdRequest request = new AdRequest.Builder().Build();
          // Load the interstitial with the request.
          this.interstitial.LoadAd(request);
      }

	//Player Death
	public void Blur(float delay)
        {
            _vignette.enabled = true;
            _blurring = true;
            _blurProgress = 0;
            _blurDelay = delay;
        }
        public void UnBlur()
        {
            _vignette.intensity = 0;
            _vignette.blur = 0;
            _vignette.blurSpread = 0;
            _vignette.blurDistance = 0;
            _vignette.chromaticAberration = 0;
            _vignette.enabled = false;
            _blurring = false;
            _blurProgress = 0;
        }


	/// <summary>
	/// The guard stops stacking. A second run would divide fixedDeltaTime again while reset
	/// multiplies it back only once.
	/// </summary>
	public void SlowMotion(){
		if(!slowmo){
			StartCoroutine(DoSlowMotion());
		}
	}

	IEnumerator DoSlowMotion()
    {
			slowmo=true;
			// With SLOWNESS 2, timeScale is 0.5, and waiting 2.5 scaled seconds lasts 5 real
			// seconds. Any SLOWNESS gives the same 5 real seconds.
			Time.timeScale = 1f / Config.main.SLOWNESS;
			Time.fixedDeltaTime /= Config.main.SLOWNESS;
			yield return new WaitForSeconds(5f /Config.main.SLOWNESS);
			resetSlowmotion();
			yield break;
    }

		void resetSlowmotion(){
			slowmo=false;
			Time.timeScale=1f;
			// Multiplying restores fixedDeltaTime, so every reset must pair with exactly one
			// division.
			Time.fixedDeltaTime *= Config.main.SLOWNESS;
		}

	void powerupDecide(){
		// 25% chance per roll, and no powerups while slow motion runs.
		if(Random.value>0.75f && !slowmo){
			newPowerup();
		}
	}

	void newPowerup(){
		// 67% shield, skipped while a shield is already on, and 33% slow motion. Prefab slot 0
		// must be the shield and slot 1 slow motion.
		if(Random.value>0.33f){
			//shield
			if(PlayerController.instance._shield){
				return;
			}
			else{
				addPowerup(0);
			}

		}
		else{
			//slowmotion
			addPowerup(1);

		}
	}

	void addPowerup(int id){
		Instantiate(powerups[id], new Vector2(Random.Range(-screenBounds.x,screenBounds.x),-screenBounds.y-1),Quaternion.identity);
	}

	void enemySetup(){
		if(Random.value>0.086f){
			//box
			newEnemy("box");
		}
	}

	void createCloud(){
		objectPooler.SpawnFromPool("Cloud",new Vector3(Random.Range(-screenBounds.x-2,screenBounds.x+2),-screenBounds.y-1,9), Quaternion.identity);
	}

	void newEnemy(string id){
		if(id=="box"){
			objectPooler.SpawnFromPool("Cube",new Vector3(Random.Range(-screenBounds.x,screenBounds.x),-screenBounds.y-1,0), Quaternion.identity);

		}

	}


	public void OnPlayerDeath(Vector2 pos){
      CameraShaker.Instance.ShakeOnce(3f, 2.5f, 0f, 0.6f);
			dead=true;

            Instantiate(death,pos,Quaternion.identity);
			Blur(0.5f);

			// Time is restored before stopping coroutines, because stopping DoSlowMotion skips its
			// own reset.
			if(slowmo){
				resetSlowmotion();
				StopAllCoroutines();
			}
			deaths++;

			//show ad
			if(interstitial.IsLoaded() && deaths>=2){
				deaths=0;
				interstitial.Show();
				Debug.Log("show ad");
			}


    }

		public void ShakeCamera(float magnitude,float roughness, float fadeInTime,float fadeOutTime){
			CameraShaker.Instance.ShakeOnce(magnitude,roughness,fadeInTime,fadeOutTime);
		}

}
