/*
 * Runs the single runner character through a grid of cells. It creates the character and its
 * attachments, and each frame it reads input, moves the runner, applies lean, checks pickups and
 * obstacles, and counts down power-up and resurrection timers. At the end of a run it handles
 * death, resurrection and saving. OnUpdate is not a Unity message, so the per-frame tick comes
 * from whatever calls it; OnUpdate hands off to UpdatePlayer, which runs a fixed sequence of
 * update steps. Progress through the current cell is GameData.PlayerTimer, running from 0 to 1,
 * and UpdateObstacles moves to the neighbouring cell when it reaches 1. Most run state lives in
 * the static GameData and PlayerData, shared with menus and other systems. CreatePlayer must run
 * before updates read its objects, and CleanupPlayerObjects must run before CreatePlayer will
 * build them again.
 */
using UnityEngine;
using System.Collections;

public class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// Prefix joined to an entry of PlayerMeshPrefabNames, picked by PlayerData.SkinSelected, to
	/// form the Resources path of the character prefab.
	/// </summary>
	public const string PlayerPrefabPath 		= "Characters/Angry Gran/";
	/// <summary>
	/// Used as a Lerp factor times deltaTime: at 60 fps 10 * 0.0167 is about 0.17, so the pet
	/// closes roughly a sixth of its remaining gap each frame.
	/// </summary>
	private const float PET_FOLLOW_DAMPING 		= 10f;
	private const float PET_FOLLOW_DISTANCE 	= 0.2f;
	
	
	/// <summary>
	/// Starts true, so UpdatePlayer skips the alive branch until CreatePlayer clears it at the end
	/// of setup.
	/// </summary>
	public bool	IsDead = true;
	private enCellDir	m_PlayerDirection;			// The current (default) direction that the player is travelling in
	private enCellDir	m_PlayerNextDirection;		// The next (default) direction that the player is about to travel in

	/// <summary>
	/// Direction of the cell just left, recorded on each cell step. The turn check in
	/// UpdateObstacles only runs when this differs from the current cell's direction, which is to
	/// say on a corner cell.
	/// </summary>
	private enCellDir	m_PlayerPreviousCellDirection;

	/// <summary>
	/// Set to 1 or 2 seconds by SLIDEMOFO and counted down in UpdateSlide; obstacle checks treat
	/// any positive value as ducking.
	/// </summary>
	private float		m_PlayerSlide;				// If greater than 0, then the player is sliding
	private float		m_PlayerJumpHeight;			// If greater than 0, the player is jumping
	private float		m_PlayerJumpVelocity;		// The current sinusoidal velocity of the jump
	

    /// <summary>
    /// Started, together with CollectSparkle, when a collectable power-up is picked up in
    /// UpdatePowerUpCollisions.
    /// </summary>
    public FullRotate CollectRotate;
    public FadeInOut CollectSparkle;
	private float		m_TargetTilt;				// The target lean that the player wants to tilt
	/// <summary>
	/// Sideways offset applied with Translate after UpdatePosition places the runner on the cell
	/// centre line. It is clamped to ±TiltRange, and collision areas and ledge cells compare it
	/// against lean limits.
	/// </summary>
	private float		m_tilt;						// The current lean rotation of the player

	/// <summary>
	/// Time scale for the runner alone. Slow time pulls it below 1, while sprint and boost push it
	/// up to PowerupMaxSpeed. Above 1 it blocks turning and skips all obstacle checks.
	/// </summary>
	private float 		m_PlayerUpdateTimeMultiplier = 1;
	/// <summary>
	/// Copied from the sensitivity option in CreatePlayer, with a floor of SensitivityLowest, and
	/// multiplied into every tilt step in UpdateLean.
	/// </summary>
	private float		m_TiltMultiplier		= 1;

	/// <summary>
	/// While positive, lean input is ignored, the camera yaws at random and duck and jump cells
	/// kill even a correctly timed move. It decays at one per second of scaled time.
	/// </summary>
	private float		m_Stumble;					// If greater than 0, then the player will stumble which adds larger drifting to tilt
	
	/// <summary>
	/// Set by the first turn input and cleared by UpdateObstacles when a new cell starts, so only
	/// one turn is accepted per cell.
	/// </summary>
	private bool		m_HasTurned;				// Can the player turn?
	/// <summary>
	/// Cleared by a double jump and restored by the next ground jump in ApplyJumpForce, which
	/// allows at most one double jump per ground jump.
	/// </summary>
	private bool		m_AllowDoubleJump = true;
	
	private InputManager	m_InputManager;
	private csSmoothFollow	m_CameraSmoothFollow;
    
	/// <summary>
	/// Tilt rate. SmoothTiltingStart ramps it from 0 to MobileTiltSpeed once the run passes
	/// distance 25, so lean takes effect gradually.
	/// </summary>
	float 			TiltSpeed;

	/// <summary>
	/// Found lazily in Start or CreatePlayer; UpdateChavs and UpdateObstacles read its Chavs list.
	/// </summary>
	ChavManager 		m_ChavManager;

	// Making classes calls more efficient.
	csGranRun 			GranRunClass;
	GameCoinManager 	CoinManager;
	
	/// <summary>
	/// Indexed by PlayerData.SkinSelected, so the selected skin number must be a valid index into
	/// this array.
	/// </summary>
	public string[]		PlayerMeshPrefabNames;

	public GameObject	ShadowPrefab;
	public GameObject	WingPrefab;
	public GameObject	WingOrangePrefab;
	public ParticleSystem	SmokeParticles;
	public ParticleSystem	SlideDustParticles;
	public ParticleSystem	CoinParticles;
	public ParticleSystem	PowerupStarsParticles;
	public GameObject	ShieldPrefab;
	
	/// <summary>
	/// Small billboard parented above the head. It is shown with the magnet pickup's material while
	/// the magnet lasts and flashes in its final 3 seconds.
	/// </summary>
	private GameObject	m_PowerupBillboard;
	private GameObject	m_WingsInstance;
	private GameObject	m_WingsOrangeInstance;

	/// <summary>
	/// Empty object that the smooth-follow camera targets. UpdatePosition and UpdateLean move it
	/// each frame, 0.25 above and 0.1 ahead of the runner.
	/// </summary>
	private GameObject	cameraTarget;
	private GameObject 	m_PlayerObject;
	private GameObject	m_PlayerShadow;
	private GameObject	m_ShieldInstance;
	
	private Transform	m_DustParticlesTransform;
	private Transform	m_SmokeParticlesTransform;
	private Transform	m_CameraTargetTransform;
	private Transform	m_CoinParticlesTransform;
	private Transform	PlayerTransform;
	private Transform	PlayerLeanRotationTransform;
	private Transform	PlayerShadowTransform;

	public Material		GranPoweredMaterial;
	public Material		RezMaterial;
	public Material		BoostMaterial;
	public Material		SuperBoostMaterial;
	/// <summary>
	/// Pet objects are built by InitializePetObject and released by DestroyPetObject;
	/// UpdatePetPosition lerps the pet toward the follow marker.
	/// </summary>
	private GameObject	m_PetFollowObject;
	private Transform	m_PetFollowTransform;
	private GameObject	m_PetObject;
	private Transform	m_PetObjectTransform;
	/// <summary>
	/// Cell-based position rebuilt by UpdatePosition each frame before jump height is added. The
	/// lean offset is applied to the transform only, not to this field.
	/// </summary>
	public Vector3 		Position;

	private bool DebuggingCamera = false;
	/// <summary>
	/// Cached list counts for the reverse loops in UpdateChavs and UpdateCoins.
	/// </summary>
	private int m_ChavCount = 0;
	private int m_CoinCount = 0;

	/// <summary>
	/// deltaTime captured at the start of OnUpdate; UpdateTimer uses it for speed, timer and score.
	/// </summary>
	float timeIncrease = 0.0f;

	/// <summary>
	/// Runner position at the end of the previous collision pass. CreatePlayer resets it to zero,
	/// so the first pass interpolates from the world origin.
	/// </summary>
	private Vector3 m_PreviousPositionForCoinCalc;
	/// <summary>
	/// These three flags keep the matching flash coroutine from being started twice. Clearing a
	/// flag ends that coroutine's loop at its next wake-up.
	/// </summary>
	private bool m_WingsFlashing;
	private bool m_ShieldFlashing;
	private bool m_MagnetFlashing;
	/// <summary>
	/// Fractional distance carried between frames while boosting. At 25 per second and 0.016 s
	/// frames it gains 0.4 a frame: after three frames it holds 1.2, adds 1 to the run and keeps
	/// 0.2.
	/// </summary>
	private float m_BoostDistance;

	/// <summary>
	/// Caches scene singletons. GameObject.Find returns null when no object named DeathMenu exists,
	/// and then the GetComponent call throws.
	/// </summary>
	private void Awake()
	{
		GranRunClass 	= (csGranRun)FindObjectOfType(typeof(csGranRun));
		CoinManager 	= (GameCoinManager)FindObjectOfType(typeof(GameCoinManager));
		m_InputManager  = (InputManager)FindObjectOfType(typeof(InputManager));
		deathMenu = GameObject.Find("DeathMenu").GetComponent<MenuDeath>();
	}
	
	/// <summary>
	/// Caches particle transforms and subscribes to swipe and touch events. m_InputManager must
	/// already be set by Awake.
	/// </summary>
	private void Start()
	{
		m_CameraSmoothFollow = Camera.main.GetComponent<csSmoothFollow>();
		m_SmokeParticlesTransform = SmokeParticles.transform;
		
		if (m_ChavManager == null)
		{
			m_ChavManager = (ChavManager)FindObjectOfType(typeof(ChavManager));
		}
		
		m_DustParticlesTransform = SlideDustParticles.transform;
		m_CoinParticlesTransform = CoinParticles.transform;
		
		// Hook up the events for when we receive touches and swipes
		m_InputManager.TouchSwipe 	+= this.OnSwipeReceived;
		m_InputManager.TouchBegin 	+= this.HandleM_InputManagerTouchBegin;
		m_InputManager.TouchEnded 	+= this.HandleM_InputManagerTouchEnded;
	}
	
	/// <summary>
	/// Loads a prefab from Resources by path and clones it. Resources.Load returns null for an
	/// unknown path, and Instantiate then throws.
	/// </summary>
	public static GameObject InstaniateObject(string stringName)
	{
		print(stringName);
		return (GameObject)Instantiate(Resources.Load(stringName));
	}
	
	public static void DestroyObject(GameObject objectToDestroy)
	{
		Destroy(objectToDestroy);
	}
	
	
	/// <summary>
	/// Once the cutscene is over, it switches the camera to the runner, tunes the camera damping by
	/// distance, ramps tilt, runs UpdatePlayer and pins the particle emitters to the runner. During
	/// the cutscene it only places the start smoke at Position.
	/// </summary>
	public void OnUpdate()
	{
		timeIncrease = Time.deltaTime;

    	if (!GameData.IsCutscenePlaying)
    	{
			this.m_Playing = true;
			// The camera is handed over once the run reaches distance 25 or is more than 70%
			// through the first cell.
			if (GameData.DistanceThisRun >= 25 || GameData.PlayerTimer > 0.7f)
			{
                GameData.IsCameraInCutscene = false;
            	// During the dive the camera target is set to null, which stops the camera from
            	// following the rolling body.
            	if (!rollingForward)
            	{
           			m_CameraSmoothFollow.target = m_CameraTargetTransform;
            	}
            	else
            	{
            		m_CameraSmoothFollow.target = null;
            	}

            	Camera.main.fieldOfView = 60f;
			}
 
    		// Set every frame outside the cutscene, overriding the false that CreatePlayer writes.
    		GameData.AllowTilting = true;
    		// From distance 30 onward this runs each frame, hiding the starting consumables and
    		// switching to the end damping values.
    		if (GameData.DistanceThisRun >= 30)
    		{
    			NMenuManager.Manager.OnHideStartingConsumables();
    			m_CameraSmoothFollow.rotationDamping = GameConstants.CameraEndDamping;
   				m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceEndDamping;
    		}
    		else
    		{
    			m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceStartDamping;
    		}
    		
    		SmoothTiltingStart();		
			
			UpdatePlayer();
			
			m_DustParticlesTransform.position = m_PlayerObject.transform.position + new Vector3(0, 0.05f, 0);
    		// Coin particles take the runner's Euler angles plus a fixed offset, so the burst
    		// turns with the runner at corners.
    		m_CoinParticlesTransform.rotation = Quaternion.Euler(m_PlayerObject.transform.rotation.eulerAngles + new Vector3(320, 290, 180));
			m_CoinParticlesTransform.position = m_PlayerObject.transform.position + new Vector3(0, 0.05f, 0);
			PowerupStarsParticles.transform.position = m_PlayerObject.transform.position + new Vector3(0, 0.05f, 0);
			
			m_CameraSmoothFollow.TargetDistance = GameConstants.CameraNormalDistance;
			
			// The death distance replaces the normal distance written just above.
			if (IsDead)
			{
				m_CameraSmoothFollow.TargetDistance = 1.0f;
			}
		}
    	else
    	{
			m_SmokeParticlesTransform.position = Position + new Vector3(0, 0.05f, 0);
		}
	}

	/// <summary>
	/// Waits while the cutscene plays and play has not started, then restarts the smoke at a fixed
	/// spot and credits one PlayGame mission step.
	/// </summary>
	private IEnumerator FireStartingSmokeParticles()
    {
		while(GameData.IsCutscenePlaying && !this.m_Playing)
		{
			yield return new WaitForEndOfFrame();
		}
   		SmokeParticles.transform.position = new Vector3(0, 0.05f, -0.5f);
    	// Deactivating and then activating the particle object resets the system before the burst
    	// is emitted.
    	SmokeParticles.gameObject.SetActive(false);
    	SmokeParticles.gameObject.SetActive(true);
    	SmokeParticles.Emit(GameConstants.ParticleSmokeAmount);
    	Mission.AddProgressToMissions(MissionType.PlayGame, 1.0f);
		Mission.SaveAll();
    }
    
    /// <summary>
    /// Beyond distance 25, TiltSpeed rises by TiltSpeedIncrease per second of scaled time until it
    /// is capped at MobileTiltSpeed. Below 25 it is held at 0, so lean input does nothing.
    /// </summary>
    void SmoothTiltingStart()
    {
    	if (GameData.DistanceThisRun >= 25)
		{
			// When the cutscene is done smoothly transition into tilting.
			GameData.AllowTilting = true;
			if (TiltSpeed < GameConstants.MobileTiltSpeed)
			{
				TiltSpeed += GameConstants.TiltSpeedIncrease * (Time.deltaTime * this.m_PlayerUpdateTimeMultiplier);
				if (TiltSpeed > GameConstants.MobileTiltSpeed)
				{
					TiltSpeed = GameConstants.MobileTiltSpeed;
				}
			}
		}
    	else
    	{
    		TiltSpeed = 0.0f;
    	}
    }
    
	/// <summary>
	/// Builds a fresh run. It resets the per-run GameData counters, clears chavs, loads the chosen
	/// skin, sets animation speeds, creates the camera target, wings, shadow, billboard and shield,
	/// places the runner on cell 0 facing north and starts the opening smoke.
	/// </summary>
	public void CreatePlayer()
	{
        // Frees assets left over from the previous run before the new skin prefab is loaded.
        Resources.UnloadUnusedAssets();
        
        this.m_Playing        = false;
        rollingForward = false;
        GameData.HitHighscore = false;
        
        GameData.OptionSensitivity = PlayerData.Sensitivity;
        m_TiltMultiplier = GameData.OptionSensitivity;
        
        if (m_TiltMultiplier < GameConstants.SensitivityLowest)
        {
        	m_TiltMultiplier = GameConstants.SensitivityLowest;
        }
        
        // Returns early if a runner still exists; CleanupPlayerObjects must have cleared
        // m_PlayerObject first. The flags and sensitivity above are already set by then.
        if (this.m_PlayerObject != null)
		{
			AVDebug.LogWarning("CreatePlayer was called while m_PlayerObject was not null");
			return;
		}

		// Saved data is loaded first, so the per-run resets below overwrite any values it brings
		// in.
		GameData.LoadSavedData();

		// Initialize the player variables
		GameData.ScoreThisRun 	= 0;
		GameData.ScoreCoinMultiplier = 0;
		GameData.MultiplierHeight = 0;
		// Chav combo counter. It starts at 1 and is the factor in each smash score, so the first
		// smash scores 50 times the multiplier.
		GameData.ChavsHit 		= 1;
		GameData.CoinsCollectedOnRun = 0;
		GameData.CoinHUDString	= "0";
		GameData.DoubleJumpHUDString = GameData.DoubleJumpQuantity.ToString();
		GameData.ResurrectionHUDString = GameData.ResurrectionQuantity.ToString();
		GameData.ChavsSpawned   = 0;
		GameData.ChavsAboutToSpawn = 0;
		GameData.ChavsBashedOnRun = 0;
		GameData.CoinsSpawned   = 0;
		GameData.CoinsMissed	= 0;
		GameData.ResurrectionsThisRun = 0;
		GameData.PowerupsCollected = 0;
		GameData.HasPostedToFacebook = false;
		GameData.HasPostedToTwitter = false;
		GameData.HasSeenDeathScreenThisRun = false;
		GameData.HasJustBeenInRun = true;
		
		if (m_ChavManager == null)
		{
			m_ChavManager  = (ChavManager)FindObjectOfType(typeof(ChavManager));
		}
		m_ChavManager.DestroyAll();
		
		GameData.DoubleJumpQuantity = PlayerData.DoubleJump;
		GameData.ResurrectionQuantity = PlayerData.Resurrection;
		GameData.BoostQuantity = PlayerData.Boost;
		GameData.SuperBoostQuantity = PlayerData.SuperBoost;
		
        GameData.HasDoubleCoinsUpgrade = false;
		// The double coins upgrade counts only when the stored secure integer equals exactly 1.
		GameData.HasDoubleCoinsUpgrade = PlayerData.GetIntSecure("dblCoins") == 1;
		
		GameData.AllowTilting = false;
	        
		// The character spawns at y = -100.7, away from the track; the first UpdatePosition moves
		// it onto cell 0.
		this.m_PlayerObject = (GameObject)Instantiate(Resources.Load(PlayerPrefabPath + this.PlayerMeshPrefabNames[PlayerData.SkinSelected]), new Vector3(0.13f, -100.7f, -2.1f), Quaternion.Euler(0, 0, 0));

		this.PlayerTransform = this.m_PlayerObject.transform;
		m_PreviousPositionForCoinCalc = Vector3.zero;
		
		// AnimationSpeedSlide is a shared static that is rewritten per skin, and
		// UpdateAnimationSpeeds and ChangeSkin read it later.
		if (PlayerData.SkinSelected == 22)
		{
			GameConstants.AnimationSpeedSlide = 0.35f;
		}
		else
		{
			GameConstants.AnimationSpeedSlide = 0.7f;
		}
		
		// Starting speed is the base speed times two upgrade factors: for example 1 * 1.1 * 1.1
		// gives 1.21.
		GameData.PlayerRunSpeed = GameConstants.SpeedStart*PlayerData.FasterSpeed*PlayerData.FasterSpeed2;

		this.m_PlayerObject.animation["run"].speed		= GameData.PlayerRunSpeed * GameConstants.AnimationSpeedRun * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["run_look"].speed	= 0.5f;
		
		// HACK
		AVDebug.Log("Hack: Speedup Cupid Animations");
		// This branch sets the jump, slide and flip states without checking that they exist,
		// unlike the branch below.
		if (PlayerData.SkinSelected == 16)
		{
			this.m_PlayerObject.animation["jump"].speed		= GameConstants.AnimationSpeedJump * this.m_PlayerUpdateTimeMultiplier * 2.5f;
			this.m_PlayerObject.animation["slide"].speed	= GameConstants.AnimationSpeedSlide * this.m_PlayerUpdateTimeMultiplier * 1.5f;
			this.m_PlayerObject.animation["jump_flip"].speed= GameConstants.AnimationSpeedJump * this.m_PlayerUpdateTimeMultiplier * 2.5f;
		}
		else
		{
			// An AnimationState converts to false when the skin's Animation lacks that clip, so
			// missing states are skipped.
			if (this.m_PlayerObject.animation["jump_flip"]) this.m_PlayerObject.animation["jump_flip"].speed = GameConstants.AnimationSpeedJump * this.m_PlayerUpdateTimeMultiplier;
			if (this.m_PlayerObject.animation["jump"]) this.m_PlayerObject.animation["jump"].speed		= GameConstants.AnimationSpeedJump * this.m_PlayerUpdateTimeMultiplier;
			if (this.m_PlayerObject.animation["slide"]) this.m_PlayerObject.animation["slide"].speed	= GameConstants.AnimationSpeedSlide * this.m_PlayerUpdateTimeMultiplier;			
		}
		
		if (this.m_PlayerObject.animation["kick"]) this.m_PlayerObject.animation["kick"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;
		if (this.m_PlayerObject.animation["backflip"]) this.m_PlayerObject.animation["backflip"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;
		if (this.m_PlayerObject.animation["punch"]) this.m_PlayerObject.animation["punch"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;


    	// A new camera target is made on every run; CleanupPlayerObjects recycles the previous
    	// one.
    	cameraTarget = new GameObject();
    	cameraTarget.name = "Camera Lookat";
    	cameraTarget.transform.position = PlayerTransform.position;
    	cameraTarget.transform.position += new Vector3(0f, 0.25f, 0.1f);
    	m_CameraTargetTransform = cameraTarget.transform;

		// Start the player at the starting cell
		GameData.PlayerCurrentCell      = GranRunClass.m_cells[0];
		this.m_PlayerDirection			= enCellDir.North;
		this.m_PlayerNextDirection		= enCellDir.North;
		this.m_PlayerPreviousCellDirection = enCellDir.North;
		

		this.m_PlayerSlide				= 0;
		GameData.DistanceThisRun		= 0;
		
		// wings
		ShieldPoint shieldPoint = this.m_PlayerObject.GetComponentInChildren<ShieldPoint>();
		bool isDefaultShieldPoint = shieldPoint == null;
		
		Transform parent = shieldPoint == null ? this.m_PlayerObject.GetComponentInChildren<SkinnedMeshRenderer>().transform : shieldPoint.transform;
		
		// Wings are created hidden and parented to the anchor so they follow the animated body;
		// ActivateResurrection shows them.
		this.m_WingsInstance 			= Instantiate(this.WingPrefab,  this.PlayerTransform.position + new Vector3(0, 0.02f, -0.001f), Quaternion.Euler(0, 180, 0)) as GameObject;
		this.m_WingsInstance.animation["idle"].speed = 1.4f;
		this.m_WingsInstance.transform.parent = parent;
		this.m_WingsInstance.SetActive(false);
		
		this.m_WingsOrangeInstance 		= Instantiate(this.WingOrangePrefab, this.PlayerTransform.position + new Vector3(0, 0.02f, -0.001f), Quaternion.Euler(0, 180, 0)) as GameObject;
		this.m_WingsOrangeInstance.animation["idle"].speed = 1.4f;
		this.m_WingsOrangeInstance.transform.parent = parent;
		this.m_WingsOrangeInstance.SetActive(false);
		
		// The shadow is parked far off at first; UpdateLean moves it under the runner each frame.
		this.m_PlayerShadow				= (GameObject)Instantiate(this.ShadowPrefab, new Vector3(-10000, -10000, -10000), Quaternion.identity);
		this.PlayerShadowTransform 		= this.m_PlayerShadow.transform;
		
		this.m_PowerupBillboard			= AVUtility.CreateBillboardWithMaterial(null, 0.02f);
		this.m_PowerupBillboard.transform.position = this.m_PlayerObject.transform.position;
		this.m_PowerupBillboard.transform.parent = this.m_PlayerObject.transform;
		this.m_PowerupBillboard.renderer.enabled = false;
		
		this.m_ShieldInstance			= AVUtility.Instantiate(this.ShieldPrefab);
		this.m_ShieldInstance.transform.parent = parent;
		this.m_ShieldInstance.transform.localPosition = new Vector3(0, 0, 0);
		
		if (!isDefaultShieldPoint)
		{
			if (PlayerData.SkinSelected == 16)
			{ // cupid
				this.m_ShieldInstance.transform.localPosition = new Vector3(0, 0.07f, -0.004f);
			}
			else if (PlayerData.SkinSelected == 17)
			{ // british cupid
				this.m_ShieldInstance.transform.localPosition = new Vector3(0, 0f, 0.08f);
			}
			else if (PlayerData.SkinSelected == 18)
			{ // granny
				this.m_ShieldInstance.transform.localPosition = new Vector3(0, 0.07f, -0.007f);
			}
			else
			{ // default
				this.m_ShieldInstance.transform.localPosition = new Vector3(0, 0, 0);
			}
			
			this.m_WingsOrangeInstance.transform.localPosition = new Vector3(-0.043f, 0.045f, 0);
			this.m_WingsInstance.transform.localPosition = new Vector3(-0.043f, 0.045f, 0);
		}
		
		this.m_ShieldInstance.transform.localScale = new Vector3(1, 1, 1);
		this.m_ShieldInstance.renderer.enabled = false;
		
		// The cooldown starts full, so the first self-triggered resurrection has to wait
		// ResurrectionTimeout seconds of unprotected play.
		GameData.ResurrectionCooldownLeft = GameConstants.ResurrectionTimeout;
		
		// The smoke coroutine waits for the cutscene, and IsDead turns false only after every
		// object above exists.
		StartCoroutine(this.FireStartingSmokeParticles());
		IsDead = false;			
	}
	
	/// <summary>
	/// Does nothing without a current pet. Logs and stops if the pet has no mesh. Otherwise it
	/// takes the mesh from the pool and adds an empty follow marker.
	/// </summary>
	private void InitializePetObject()
	{
		if (Pet.CurrentPet == null)
		{
			return;
		}
		
		if (Pet.CurrentPet.MeshPrefab == null)
		{
			AVDebug.LogError("GamePlayer: InitializePetObject() - MeshPrefab for pet [" + Pet.CurrentPet.Name + "] is null");
			return;
		}
		
		this.m_PetObject = PoolingManager.Create(Pet.CurrentPet.MeshPrefab);
		this.m_PetObjectTransform = this.m_PetObject.transform;
		
		this.m_PetFollowObject = new GameObject("Pet Follow");
		this.m_PetFollowTransform = this.m_PetFollowObject.transform;
	}
	
	/// <summary>
	/// Detaches each pet object from any parent before recycling or destroying it, then nulls the
	/// fields so a second call does nothing.
	/// </summary>
	private void DestroyPetObject()
	{
		if (this.m_PetObject != null)
		{
			if (this.m_PetObject.transform.parent != null)
			{
				this.m_PetObject.transform.parent = null;
			}
			PoolingManager.Recycle(this.m_PetObject);
			this.m_PetObject = null;
		}
		
		if (this.m_PetFollowObject != null)
		{
			if (this.m_PetFollowObject.transform.parent != null)
			{
				this.m_PetFollowObject.transform.parent = null;
			}
			
			Destroy(this.m_PetFollowObject);
			this.m_PetFollowObject = null;
		}
	}
	
	/// <summary>
	/// Places the follow marker 0.3 ahead, 0.075 to the side and 0.125 up, rotated to the travel
	/// direction; facing north that is +z ahead and +x sideways. The pet then lerps toward the
	/// marker.
	/// </summary>
	private void UpdatePetPosition()
	{
		if (this.m_PetObject != null)
		{
			switch (this.m_PlayerDirection)
			{
				case enCellDir.North:
					this.m_PetFollowTransform.position = this.Position + new Vector3(0.075f, 0.125f, 0.3f);
					break;
				
				case enCellDir.South:
					this.m_PetFollowTransform.position = this.Position + new Vector3(-0.075f, 0.125f, -0.3f);
					break;
				
				case enCellDir.East:
					this.m_PetFollowTransform.position = this.Position + new Vector3(0.3f, 0.125f, 0.075f);
					break;
				
				case enCellDir.West:
					this.m_PetFollowTransform.position = this.Position + new Vector3(-0.3f, 0.125f, -0.075f);
					break;
			}
			
			this.m_PetObjectTransform.position = Vector3.Lerp(this.m_PetObjectTransform.position, this.m_PetFollowTransform.position, Time.deltaTime * PET_FOLLOW_DAMPING);
		}
	}
	
	/// <summary>
	/// A touch counts toward resurrection only if it begins inside a box on the right edge. Touch
	/// coordinates start at the bottom left, so with a screen height of 960 and a multiplier of 1
	/// the box covers y 710 to 860 over the last 120 pixels.
	/// </summary>
	void HandleM_InputManagerTouchBegin (object sender, Touch t)
	{
		if(GameData.GameState == GameState.Playing)
        {
			Rect rezRect = new Rect(Screen.width - 120, Screen.height - 250 * DrawingSettings.HeightMultiplier, 120, 150 * DrawingSettings.HeightMultiplier);
			if (rezRect.Contains(t.position))
			{
                this.rezTouchStart = true;
			}
        }
	}
	/// <summary>
	/// Set only by a touch that begins in the box, and cleared at the end of every touch, so a
	/// touch must start and end inside the box.
	/// </summary>
	bool rezTouchStart = false;//if i can drag off the screen
	void HandleM_InputManagerTouchEnded (object sender, Touch t)
	{		
        if(GameData.GameState == GameState.Playing)
        {
			Rect rezRect = new Rect(Screen.width - 120, Screen.height - 250 * DrawingSettings.HeightMultiplier, 120, 150 * DrawingSettings.HeightMultiplier);
			if (rezRect.Contains(t.position) && rezTouchStart)
			{
				ActivateRez();
			}
        }
        rezTouchStart = false;
	}
	
	/// <summary>
	/// A grounded runner gets a normal jump and an airborne one tries a double jump. During the
	/// cutscene only the sound plays.
	/// </summary>
	private void Jump()
	{
		if (!GameData.IsCutscenePlaying)
		{
			if (m_PlayerJumpHeight <= 0)
			{
				AudioManager.PlayJump();
				ApplyJumpForce(false);
			}
			else
			{
				DoubleJump();
			}
		}
		else
		{
			AudioManager.PlayJump();
		}
	}
	
	/// <summary>
	/// A permanent unlock skips the stock count. Otherwise one double jump is used from the stock,
	/// and at zero stock nothing happens.
	/// </summary>
	private void DoubleJump()
	{
		if (!m_AllowDoubleJump) return;
		if (PlayerData.PermaDoubleJump == 1)
		{
			AudioManager.PlayJump();
			ApplyJumpForce(true);
			return;
		}
		
		if (GameData.DoubleJumpQuantity > 0)
		{
			GameData.DoubleJumpQuantity -= 1;
			GameData.DoubleJumpHUDString = GameData.DoubleJumpQuantity.ToString();
			
			AudioManager.PlayJump();
			ApplyJumpForce(true);
		}
	}
	
	/// <summary>
	/// Sets the upward velocity, cancels any slide and plays the matching animation. After a double
	/// jump, further double jumps are blocked until the next ground jump.
	/// </summary>
	private void ApplyJumpForce(bool doubleJump)
	{
		m_AllowDoubleJump = !doubleJump;
		m_PlayerJumpVelocity = GameConstants.PlayerJumpForce;
		this.m_PlayerSlide = 0;
		
		if (PlayerData.SkinSelected == 14)
		{ // sam
			this.m_PlayerObject.animation.CrossFade("jump");
		}
		else
		{
			this.m_PlayerObject.animation.CrossFade(doubleJump ? "jump_flip" : "jump");
		}
		Mission.AddProgressToMissions(doubleJump ? MissionType.DoubleJumps : MissionType.Jumps, 1.0f);
	}
	
	/// <summary>
	/// Loads the selected skin and sets its animation speeds. Unlike CreatePlayer it sets every
	/// state without checking that it exists, and it parents the new camera target to the runner.
	/// </summary>
	public void ChangeSkin()
	{
		GameObject loadedObject = (GameObject)Resources.Load(PlayerPrefabPath + this.PlayerMeshPrefabNames[PlayerData.SkinSelected]);
		this.m_PlayerObject = (GameObject)Instantiate(loadedObject, new Vector3(0.13f, -100.7f, -2.1f), Quaternion.Euler(0, 0, 0));
		this.PlayerTransform = this.m_PlayerObject.transform;

		GameData.PlayerRunSpeed = GameConstants.SpeedStart*PlayerData.FasterSpeed*PlayerData.FasterSpeed2;

		this.m_PlayerObject.animation["run"].speed		= GameData.PlayerRunSpeed * GameConstants.AnimationSpeedRun * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["run_look"].speed	= 0.5f;
		this.m_PlayerObject.animation["jump"].speed		= GameConstants.AnimationSpeedJump * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["slide"].speed	= GameConstants.AnimationSpeedSlide * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["kick"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["backflip"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["punch"].speed	= GameConstants.AnimationSpeedAttack * this.m_PlayerUpdateTimeMultiplier;
		this.m_PlayerObject.animation["trip"].speed= 3.0f;
		this.m_PlayerObject.animation["roll"].speed= 3.0f;


    	cameraTarget = new GameObject();
    	cameraTarget.name = "Camera Lookat";
    	cameraTarget.transform.position = PlayerTransform.position;
    	cameraTarget.transform.parent = PlayerTransform;
    	cameraTarget.transform.position += new Vector3(0f, 0.25f, 0.1f);
    	m_CameraTargetTransform = cameraTarget.transform;
	}

	/// <summary>
	/// The order matters. Input sets the next direction, the timer advances progress, the position
	/// rebuilds from the cell, and lean offsets that position before collisions sample it. While
	/// the resurrection menu is open nothing runs at all.
	/// </summary>
	public void UpdatePlayer()
	{

		if (this.m_IsInResurrectionMenu)
		{
			return;
		}
		
		if (!IsDead)
		{
		
			this.m_PowerupBillboard.transform.position = this.m_PlayerObject.transform.position + new Vector3(0, 0.25f, 0);

			this.UpdateInput();
			this.UpdateTimer(); 
			this.UpdatePosition();
			this.UpdateLean();
			this.UpdateCollisions();
			this.UpdatePowerupEffects();
			this.UpdateAnimationSpeeds();
			this.UpdateTutorial();
			this.UpdateStumble();
			this.UpdateResurrectionTimers();
		}
		else if (rollingForward)
		{
			// Dive arc: the body moves forward at 1.2 per second with a vertical velocity that
			// starts at 1.5 and falls by 5 per second. That gives a peak after 0.3 s about 0.225
			// above the start, and the body is kept from going below y = 0.
			this.m_PlayerObject.transform.Translate(Vector3.forward * 1.2f * Time.deltaTime);
			this.m_PlayerObject.transform.position += new Vector3(0, this.deathYVel * Time.deltaTime, 0);
			this.deathYVel -= 5f * Time.deltaTime;
			if (this.m_PlayerObject.transform.position.y < 0)
			{
				this.m_PlayerObject.transform.position = new Vector3(this.m_PlayerObject.transform.position.x, 0, this.m_PlayerObject.transform.position.z);
			}
		}
		// slow sink into ground
		else if (this.m_PlayerObject.transform.position.y > 0)
		{
			// Without a dive, a dead runner sinks at one unit per second until y reaches 0.
			this.m_PlayerObject.transform.Translate(Vector3.up * -1f * Time.deltaTime);
		}
		
		// Runs every frame the menu is closed, alive or dead, so the live-condition achievements
		// are checked continuously.
		AwardAchievementsBeforeEnd();
	}

	/// <summary>
	/// Samples the path between last frame's position and this one, so fast frames do not skip
	/// pickups. Obstacles are checked only once per frame.
	/// </summary>
	private void UpdateCollisions()
	{
		Vector3 playerPos = this.PlayerTransform.position;

		// Interpolate from the last update position with respect to delta time to allow framerate independent collision calc
		float stepVal		= 1f/AVUtility.RoundFloatToInt((Time.deltaTime / 0.016f));
		for (float f=0f; f<1.0f; f+=stepVal)
		{
			Vector3 interpPos = Vector3.Lerp(m_PreviousPositionForCoinCalc, playerPos, f);
			
			UpdateCoins(interpPos);
			UpdatePowerUpCollisions(interpPos);
			UpdateChavs(interpPos);
		}
		m_PreviousPositionForCoinCalc = playerPos;

		UpdateObstacles();
	}
	
	/// <summary>
	/// Once past distance 100 on a cell that is not forced, the tutorial ends, distance drops back
	/// to 25 (the point where steering unlocks) and completion is saved.
	/// </summary>
	void UpdateTutorial()
	{
		if (!GameData.PlayerCurrentCell.ForcedCellType && GameData.DistanceThisRun > 100 && GameData.IsInTutorial)
		{
			GameData.IsInTutorial = false;
			GameData.DistanceThisRun = 25;
			PlayerPrefs.SetInt("FinishedTutorial", 1);
			PlayerData.SaveAll();
			Flurry.TrackEvent("FinishedTutorial");
		}
	}
	

	/// <summary>
	/// Turns need no power-up slowdown, no invincibility and no turn yet on this cell; slide and
	/// jump swipes skip those checks. A left swipe maps north→west→south→east→north, and each chain
	/// of if tests the current direction, so only one branch matches.
	/// </summary>
	private void OnSwipeReceived(object sender, InputManager.Swipe s)
    {
        if(GameData.GameState == GameState.Playing && !IsDead && !GameData.IsPaused)
        {
			if (!GameData.IsInvincible && this.m_PlayerUpdateTimeMultiplier <= 1 && !m_HasTurned)
			{
			    if(s == InputManager.Swipe.Left)
			    {
					if (this.m_PlayerDirection == enCellDir.North)		    	{	m_PlayerNextDirection = enCellDir.West;	}
			        if (this.m_PlayerDirection == enCellDir.East)			    {	m_PlayerNextDirection = enCellDir.North;	}
					if (this.m_PlayerDirection == enCellDir.South)		    	{	m_PlayerNextDirection = enCellDir.East;	}
					if (this.m_PlayerDirection == enCellDir.West)			    {	m_PlayerNextDirection = enCellDir.South;	}
					
					m_HasTurned = true;
				}
			    if(s == InputManager.Swipe.Right)
			    {
					if (this.m_PlayerDirection == enCellDir.North)		    	{	m_PlayerNextDirection = enCellDir.East;	}
			        if (this.m_PlayerDirection == enCellDir.East)			    {	m_PlayerNextDirection = enCellDir.South;	}
					if (this.m_PlayerDirection == enCellDir.South)		    	{	m_PlayerNextDirection = enCellDir.West;	}
					if (this.m_PlayerDirection == enCellDir.West)			    {	m_PlayerNextDirection = enCellDir.North;	}
					
					m_HasTurned = true;
				}
				
			}
			
            if(s == InputManager.Swipe.Down)
            {
            	SLIDEMOFO();
            }
            
            if(s == InputManager.Swipe.Up)
            {
            	Jump();
            }
        }
    }
    

    /// <summary>
    /// A new slide starts only when 0.2 or less remains, lasting 1 second, or 2 for skin 22. It
    /// also forces a downward velocity of 5, which ends any jump early.
    /// </summary>
    void SLIDEMOFO()
    {
		if (this.m_PlayerSlide <= 0.2f)
		{
			if (PlayerData.SkinSelected == 22)
			{
				this.m_PlayerSlide = 2.0f;
			}
			else
			{
				this.m_PlayerSlide = 1.0f;
			}
			m_PlayerJumpVelocity = -5;
			
			
			// If any clip is playing it is stopped and the slide plays alone; otherwise the slide
			// is blended in.
			if (this.m_PlayerObject.animation.IsPlaying("slide") || this.m_PlayerObject.animation.isPlaying)
			{
				this.m_PlayerObject.animation.Stop();
				this.m_PlayerObject.animation.Play("slide", PlayMode.StopAll);
			}
			else
			{
				this.m_PlayerObject.animation.Blend("slide");
			}
			
			AudioManager.Manager.PlaySound(AudioManager.Manager.GranSlide);
			Mission.AddProgressToMissions(MissionType.Slides, 1.0f);
		}
		else if (this.m_PlayerSlide < 1.0f && !this.hasDoubleSlid)
		{
			this.hasDoubleSlid = true;
		}
    	
    }
    
    /// <summary>
    /// Does nothing before distance 25. Keyboard turns mirror the swipe mapping but also require
    /// that no slide is running.
    /// </summary>
    void UpdateInput()
    {
    	if (GameData.DistanceThisRun < 25)
    	{
    		return;
    	}
    	
		// Force straight direction if invincible
		if (this.m_PlayerUpdateTimeMultiplier > 1 || GameData.IsInvincible)
		{
		    // While sped up or invincible, the next direction is forced to the cell's own
		    // direction, so the corner check never sees a wrong turn.
		    m_PlayerNextDirection = GameData.PlayerCurrentCell.CellDirection;
		}

		//Will be always active used to check every frame for a double tap.
		if(m_InputManager.HasDoubleTapped())
		{
			ActivateRez();
		}
		
		if (AVApplication.HasKeyboard())
		{	
			if (!GameData.IsInvincible && this.m_PlayerUpdateTimeMultiplier <= 1 && !m_HasTurned)
			{
                if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
				{
                    if (this.m_PlayerSlide <= 0)
                    {
                        if (this.m_PlayerDirection == enCellDir.North)		{	m_PlayerNextDirection = enCellDir.West;	}
                        if (this.m_PlayerDirection == enCellDir.East)		{	m_PlayerNextDirection = enCellDir.North;	}
						if (this.m_PlayerDirection == enCellDir.South)		{	m_PlayerNextDirection = enCellDir.East;	}
						if (this.m_PlayerDirection == enCellDir.West)		{	m_PlayerNextDirection = enCellDir.South;	}
						
						m_HasTurned = true;
                    }
                }

                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                {
                    if (this.m_PlayerSlide <= 0)
                    {
                    	if (this.m_PlayerDirection == enCellDir.North)		{	m_PlayerNextDirection = enCellDir.East;	}
                        if (this.m_PlayerDirection == enCellDir.East)		{	m_PlayerNextDirection = enCellDir.South;	}
						if (this.m_PlayerDirection == enCellDir.South)		{	m_PlayerNextDirection = enCellDir.West;	}
						if (this.m_PlayerDirection == enCellDir.West)		{	m_PlayerNextDirection = enCellDir.North;	}
						
						m_HasTurned = true;
                    }
				}
			}
			
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				SLIDEMOFO();
			}

		    if (Input.GetKeyDown(KeyCode.UpArrow))
    		{
				Jump();
			}
			
			if (Input.GetKeyDown(KeyCode.Space))
			{
				ActivateRez();
			}
		}
	}
	
	private void ActivateRez()
	{
			ActivateResurrection();
	}

        /// <summary>
        /// Needs the game to be Playing, no resurrection of either kind already active, at least
        /// one in stock and an expired cooldown. The new stock count is written to PlayerData at
        /// once.
        /// </summary>
        public void ActivateResurrection()
        {
                if (!CanUseResurrect())
                {
                        return;
                }
                if (GameData.ResurrectionQuantity <= 0)
                {
                        return;
                }
                if (GameData.ResurrectionCooldownLeft > 0)
                {
                        return;
                }

                GameData.ResurrectionTimeLeft = GameConstants.ResurrectionTime;
                GameData.ResurrectionQuantity -= 1;
                PlayerData.Resurrection = GameData.ResurrectionQuantity;
                GameData.IsResurrectionActive = true;
                GameData.ResurrectionHUDString = GameData.ResurrectionQuantity.ToString();

                this.m_WingsInstance.SetActive(true);
                this.m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;

                Mission.AddProgressToMissions(MissionType.Resurrections, 1.0f);
                NMenuManager.Manager.OnResurrectionUsed();
			     
        }

        /// <summary>
        /// Skips the stock and cooldown checks. It snaps both direction fields to the cell's
        /// direction so the corner check does not fail again right away.
        /// </summary>
        public void ActivatePaidResurrection()
        {
        	GameData.IsResurrectionActive = true;
        	
        	this.m_PlayerDirection = GameData.PlayerCurrentCell.CellDirection;
			this.m_PlayerNextDirection = this.m_PlayerDirection;
			
			NMenuManager.Manager.OnResurrectionUsed();
        }
        
        /// <summary>
        /// Sets no timer; the super state stays on until OnUsedResurrection clears it after a cell
        /// where it absorbed a hit.
        /// </summary>
        public void ActivateSuperResurrection()
        {
        	if (!CanUseResurrect())
        	{
          		return;
          	}
          	
        	
            if (GameData.SuperResurrectionQuantity > 0)
            {
                GameData.SuperResurrectionQuantity -= 1;
                PlayerData.SuperResurrection = GameData.SuperResurrectionQuantity;
                GameData.IsSuperResurrectionActive = true;
                
                this.m_WingsOrangeInstance.SetActive(true);
                this.m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
            }
        }
        
        private bool CanUseResurrect()
        {
        	if (GameData.GameState != GameState.Playing)
        	{
        		return false;
        	}
        	if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
        	{
        		return false;
        	}
        	
        	return true;
        }
        
        /// <summary>
        /// Counts down the active wings, starting the flash at 3 seconds. At zero it hides both
        /// wing meshes and stays on through the first 30% of a cell. Later in a cell it flags the
        /// cell, which keeps protection until the cell step calls OnUsedResurrection.
        /// </summary>
        public void UpdateResurrectionTimers()
        {
			if (GameData.IsResurrectionActive)
			{
        		GameData.ResurrectionTimeLeft -= Time.deltaTime;
        		
        		if (GameData.ResurrectionTimeLeft <= 3.0f && !m_WingsFlashing)
        		{
        			m_WingsFlashing = true;
					StartCoroutine(FlashObject(m_WingsInstance, 0.1f));
        		}
        		
        		if (GameData.ResurrectionTimeLeft <= 0.0f)
				{
					this.m_WingsFlashing = false;
					
					SkinnedMeshRenderer wingRender = this.m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        			if (wingRender != null) wingRender.enabled = false;

					wingRender = this.m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        			if (wingRender != null) wingRender.enabled = false;

					// For example, if the timer runs out at PlayerTimer 0.2 protection ends now.
					// At 0.6 the cell is flagged, and obstacles later in that cell are still
					// absorbed.
					if (GameData.PlayerTimer < 0.3f)
					{
						GameData.IsResurrectionActive = false;
						
						Mission.AddProgressToMissions(MissionType.ResurrectionsWithoutUse, 1);
					}
					// We've missed the cell
					else if (!GameData.PlayerCurrentCell.RezUsedOnCell)
					{
						// We should kill the player but just use a wing instead - Don't allow the player to avoid this type of danger by waiting for a wing
						GameData.PlayerCurrentCell.RezUsedOnCell = true;
						Mission.AddProgressToMissions(MissionType.ResurrectionsWithoutUse, 1);
					}
				}
			}
			
			// The cooldown runs only while neither resurrection is active, so with a 10 s timeout
			// there must be 10 s of unprotected play between uses.
			if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
			{
				GameData.ResurrectionCooldownLeft -= Time.deltaTime;
			}
        }
        
		/// <summary>
		/// Ends both resurrection states, restarts the cooldown and hides both wing meshes; the
		/// flag cleared here stops the flash coroutine.
		/// </summary>
		private void OnUsedResurrection()
		{
			GameData.ResurrectionTimeLeft = 0f;
			GameData.IsResurrectionActive = false;
			GameData.IsSuperResurrectionActive = false;
			GameData.ResurrectionCooldownLeft = GameConstants.ResurrectionTimeout;
			
			this.m_WingsFlashing = false;
			
			SkinnedMeshRenderer wingRender = this.m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
    		if (wingRender != null) wingRender.enabled = false;

			wingRender = this.m_WingsOrangeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
    		if (wingRender != null) wingRender.enabled = false;
		}
        
        /// <summary>
        /// Run speed grows with scaled time and is clamped, except in the tutorial. Cell progress
        /// is time times run speed, or a quarter of it while stumbling, and score comes from time,
        /// speed and the in-game multiplier.
        /// </summary>
        private void UpdateTimer()
        {
        	if (GameData.GameState != GameState.Pause && !GameData.IsInTutorial)
        	{
				GameData.PlayerRunSpeed			+= timeIncrease * this.m_PlayerUpdateTimeMultiplier * GameConstants.SpeedIncrease;
				GameData.PlayerRunSpeed			= Mathf.Clamp(GameData.PlayerRunSpeed, GameConstants.MinSpeed, GameConstants.MaxSpeed);
			}
			
			if (!DebuggingCamera && !IsDead)
			{
				// At speed 0.8 with 0.02 s frames, the timer gains 0.016 a frame, so a cell takes
				// 62.5 frames, about 1.25 s.
				GameData.PlayerTimer += timeIncrease * this.m_PlayerUpdateTimeMultiplier * (this.m_Stumble > 0 ? GameData.PlayerRunSpeed/4f : GameData.PlayerRunSpeed);
				
				
				// Update player's score
				float scoreVal = 100 * timeIncrease * GameData.PlayerRunSpeed * GameData.GetCurrentInGameMultiplier();
				
				// With 0.02 s frames, speed 0.8 and a multiplier of 2, this adds 100 * 0.02 * 0.8
				// * 2 = 3.2 points.
				GameData.AddScoreToRun(scoreVal);
			} 	
        }
        
		/// <summary>
		/// Ensures slow-motion in run also affects other player's animation too.
		/// </summary>
        private void UpdateAnimationSpeeds()
        {
           // Jump and slide speeds scale only downward, capped at 1, so a sprint does not speed
           // them up; attack clips follow the multiplier both ways. At exactly 1 these states keep
           // their earlier speeds.
           this.m_PlayerObject.animation["run"].speed		        = GameConstants.AnimationSpeedRun * this.m_PlayerUpdateTimeMultiplier * GameData.PlayerRunSpeed;

			if (this.m_PlayerUpdateTimeMultiplier != 1)
			{
				this.m_PlayerObject.animation["jump"].speed	        = GameConstants.AnimationSpeedJump * (this.m_PlayerUpdateTimeMultiplier < 1f ? this.m_PlayerUpdateTimeMultiplier : 1f);
				this.m_PlayerObject.animation["slide"].speed        = GameConstants.AnimationSpeedSlide * (this.m_PlayerUpdateTimeMultiplier < 1f ? this.m_PlayerUpdateTimeMultiplier : 1f);
				this.m_PlayerObject.animation["kick"].speed	        = GameConstants.AnimationSpeedAttack  * this.m_PlayerUpdateTimeMultiplier;
				this.m_PlayerObject.animation["backflip"].speed     = GameConstants.AnimationSpeedAttack  * this.m_PlayerUpdateTimeMultiplier;
				this.m_PlayerObject.animation["punch"].speed        = GameConstants.AnimationSpeedAttack  * this.m_PlayerUpdateTimeMultiplier;
			}
        }
        
		/// <summary>
		/// Tilt the camera
		/// </summary> 
        private void UpdateStumble()
		{
			// Each frame yaws the camera by a random angle in ±5 * m_Stumble degrees, for example
			// ±2 degrees at 0.4. Rotate is relative, so the offsets add up from frame to frame.
			if (this.m_Stumble > 0)
			{
				this.m_Stumble -= Time.deltaTime * m_PlayerUpdateTimeMultiplier * 1.0f;

				if (this.m_Stumble <= 0)
				{
					this.m_Stumble = 0;
				}
				
				Camera.main.transform.Rotate(Vector3.up, UnityEngine.Random.Range(this.m_Stumble*-5.0f, this.m_Stumble*5.0f));
			}
		}
		
		/// <summary>
		/// Moves on to the next cell when the timer completes and checks the current cell's obstacles against the player.
		/// </summary>
		private void UpdateObstacles()
		{
			// On reaching 1 the runner steps to the next cell: the turn lock is cleared, one tile
			// of distance is added and the timer resets to 0, dropping any overshoot such as the
			// 0.03 in 1.03.
			if (GameData.PlayerTimer >= 1.0f)
			{
				m_HasTurned = false;
				GameData.AddDistanceToRun(GameConstants.DistancePerTile);
				GameData.PlayerTimer = 0;
				
				m_PlayerPreviousCellDirection = GameData.PlayerCurrentCell.CellDirection;
				
				// Reaching the end of a cell flagged as saved by a resurrection counts as one use.
				// The second use in a run also completes a second achievement, and
				// OnUsedResurrection ends the protection.
				if (GameData.PlayerCurrentCell.RezUsedOnCell)
				{
					GameData.ResurrectionsThisRun++;
					AchievementData.Achievements[13].Progress = 1;
					if (GameData.ResurrectionsThisRun == 2)
						AchievementData.Achievements[22].Progress = 1;
					
					OnUsedResurrection();
				}
				
				stCell prevCell = GameData.PlayerCurrentCell;
				
				// Update the current player cell to the relevant next cell
				switch (GameData.PlayerCurrentCell.CellDirection)
				{
					// The next cell is chosen by the direction of the cell being left, which at a
					// fork has already been rewritten to the branch the runner took.
					case enCellDir.North:		GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourN;	break;
					case enCellDir.South:		GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourS;	break;
					case enCellDir.East:		GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourE;	break;
					case enCellDir.West:		GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourW;	break;
				}
				
				
				// Leaving a chav stretch resets the combo, counts every active chav not yet
				// smashed as missed, and clears them all.
				if (prevCell.CellType == enCellType.ChavBash && GameData.PlayerCurrentCell.CellType != enCellType.ChavBash)
				{
					GameData.ChavsHit = 1;
					foreach (Chav chav in m_ChavManager.Chavs)
					{
						if (!chav.Smashed && chav.ChavActive)
						{
							Mission.AddProgressToMissions(MissionType.MissChavs, 1.0f);
						}
					}
					
					m_ChavManager.DestroyAll();
				}
				
				// Passing any jump-type cell alive earns jump mission progress; a DuckJump cell
				// counts for both the jump and the duck missions.
				if (prevCell.CellType == enCellType.JumpObstacle
                    || prevCell.CellType == enCellType.JumpGap
                    || prevCell.CellType == enCellType.DuckJump)
				{
					Mission.AddProgressToMissions(MissionType.JumpObstacle, 1.0f);
				}
				
				if (prevCell.CellType == enCellType.DuckObstacle
                    || prevCell.CellType == enCellType.DuckJump)
				{
					Mission.AddProgressToMissions(MissionType.DuckObstacle, 1.0f);
				}
			}
			
			// Straight away translate to the next cell.
			if (GameData.PlayerCurrentCell == null)
			{
				// A missing neighbour sends the runner back to cell 0, facing north.
				GameData.PlayerCurrentCell      = GranRunClass.m_cells[0];
				this.m_PlayerDirection			= enCellDir.North;
				this.m_PlayerNextDirection		= enCellDir.North;
				this.m_PlayerPreviousCellDirection = enCellDir.North;
			}
			else
			{
				GameData.PlayerCurrentCell.Visited = true;
			}


			// Obstacle checks are skipped while invincible, sprinting, boosting or running faster
			// than normal time.
			if (!GameData.IsInvincible && !GameData.IsSprinting && this.m_PlayerUpdateTimeMultiplier <= 1 && !GameData.IsBoosting && !GameData.IsSuperBoosting)
			{
				if (GameData.PlayerCurrentCell.ContainedCollisionAreas != null)
				{
					// An area hits when both the cell progress and the lean fall inside its
					// bounds. For example, an area from 0.4 to 0.6 with lean from -0.1 to 0.1 hits
					// at 0.5 with lean 0 unless the runner is jumping over or sliding under it.
					foreach (CellCollisionArea area in GameData.PlayerCurrentCell.ContainedCollisionAreas)
					{
                        // Check that the interpolated position coincides with an area in the cell that the player is attempting to pass through
                        if (GameData.PlayerTimer >= area.LengthStart && GameData.PlayerTimer <= area.LengthEnd
                        && m_tilt <= area.LeanEnd && m_tilt >= area.LeanStart)
                        {
                            if (area.Jumpable && m_PlayerJumpHeight > 0)
                            {
                                continue;
                            }
                            if (area.Duckable && m_PlayerSlide > 0)
                            {
                                continue;
                            }

                            HitObstacle();
                        }
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.DuckJump)
				{
					// The window is 0.475 to 0.525. The runner dies when neither jumping nor
					// sliding, or whenever stumbling, because && binds tighter than ||.
					if (GameData.PlayerTimer >= 0.475f && GameData.PlayerTimer <= 0.525f && ((m_PlayerJumpHeight <= 0) && (m_PlayerSlide <= 0) || this.m_Stumble > 0))
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.DuckObstacle)
				{
					// A duck cell kills unless the runner is sliding between 0.45 and 0.55, and
					// stumbling always kills.
					if (GameData.PlayerTimer >= 0.45f && GameData.PlayerTimer <= 0.55f && ((m_PlayerSlide <= 0) || this.m_Stumble > 0))
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.NonJump)
				{
					// A no-jump cell kills a runner who is airborne, or stumbling, between 0.45
					// and 0.55.
					if (GameData.PlayerTimer >= 0.45f && GameData.PlayerTimer <= 0.55f && (m_PlayerJumpHeight > 0 || this.m_Stumble > 0))
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.JumpObstacle)
				{
					if (GameData.PlayerTimer >= GameConstants.ObstacleJumpMinTimer && GameData.PlayerTimer <= GameConstants.ObstacleJumpMaxTimer && ((m_PlayerJumpHeight <= 0) || this.m_Stumble > 0))
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.LedgeLeft)
				{
					// Between 0.3 and 0.6 the runner survives only by leaning past -0.05 toward
					// the left or by being airborne; the right ledge below mirrors this with
					// +0.05.
					if (GameData.PlayerTimer >= 0.3f && GameData.PlayerTimer <= 0.6f && m_tilt >= -0.05f && m_PlayerJumpHeight <= 0)
                	{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.LedgeRight)
				{
					if (GameData.PlayerTimer >= 0.3f && GameData.PlayerTimer <= 0.6f && m_tilt <= 0.05f && m_PlayerJumpHeight <= 0)
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				if (GameData.PlayerCurrentCell.CellType == enCellType.JumpGap)
				{
					// Uses strict bounds, unlike the other windows, so progress exactly at either
					// constant is safe.
					if (GameData.PlayerTimer > GameConstants.ObstacleBrokenTileMinTimer && GameData.PlayerTimer < GameConstants.ObstacleBrokenTileMaxTimer && (m_PlayerJumpHeight <= 0 || this.m_Stumble > 0))
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							KillPlayer(false);
						}
						else
						{
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					}
				}
				
				
			}
            // ========== End of collision checking ==============	
			
				// Detect if the player is travelling in a different direction than the cell requires
				if (GameData.PlayerTimer >= 0.5f && this.m_PlayerPreviousCellDirection != GameData.PlayerCurrentCell.CellDirection)
				{
					// From halfway through a corner cell the queued turn is applied, and a
					// direction matching neither cell direction kills unless a resurrection
					// absorbs it.
					if (this.m_PlayerDirection != this.m_PlayerNextDirection)
					{
						this.m_PlayerDirection = this.m_PlayerNextDirection;
					}
	
					if (m_PlayerDirection != GameData.PlayerCurrentCell.CellDirection && m_PlayerDirection != GameData.PlayerCurrentCell.CellDirectionSecondary)
					{
						if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
						{
							// Before the death animation the body is moved 0.35 forward along the
							// wrong heading.
							this.PlayerTransform.Translate(Vector3.forward * 0.35f);
							
							if (m_PlayerJumpHeight > 0)
							{
								KillPlayer(false);
							}
							else
							{
								KillPlayer(false);
							}
						}
						else
						{
							// A resurrection absorbs the wrong turn by snapping both directions to
							// the cell's direction and flagging the cell.
							this.m_PlayerDirection 				= GameData.PlayerCurrentCell.CellDirection;
							this.m_PlayerNextDirection 			= this.m_PlayerDirection;
							GameData.PlayerCurrentCell.RezUsedOnCell = true;
						}
					
					}
					else if (GameData.PlayerCurrentCell.CellDirectionSecondary != enCellDir.None)
					{
						// On a cell with two exits, the chosen exit replaces the main direction,
						// so the next cell step follows the branch taken.
						GameData.PlayerCurrentCell.CellDirection = this.m_PlayerDirection;
					}
				}
		}

		/// <summary>
		/// Kills the runner, or, while either resurrection is active, flags the cell so the cell
		/// step uses up the resurrection.
		/// </summary>
		private void HitObstacle()
		{
			if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
			{
				KillPlayer(false);
			}
			else
			{
				GameData.PlayerCurrentCell.RezUsedOnCell = true;
			}
		}

		/// <summary>
		/// Integrate velocity to update the jump position, then apply gravity to the velocity ready to advance the next frame
		/// </summary>
		private void UpdateJump()
		{
			// Height integrates velocity and velocity integrates gravity, both scaled by the
			// multiplier capped at 1. On landing both reset to zero and the run clip resumes
			// unless sliding, attacking or dead; the height is then added to Position.y, which
			// UpdatePosition has just set to 0.
			m_PlayerJumpHeight += m_PlayerJumpVelocity * ( Time.deltaTime * (this.m_PlayerUpdateTimeMultiplier < 1f ? this.m_PlayerUpdateTimeMultiplier : 1f) );
			if (m_PlayerJumpHeight <= 0)
			{
				m_PlayerJumpHeight = 0;
				m_PlayerJumpVelocity = 0;
				
				if (
					this.m_PlayerSlide <= 0 &&
					!this.m_PlayerObject.animation.IsPlaying("kick") &&
                    !this.m_PlayerObject.animation.IsPlaying("punch") &&
                    !this.m_PlayerObject.animation.IsPlaying("backflip") &&
                    !IsDead)
				{
					this.m_PlayerObject.animation.Play("run");
				} // else player is sliding and will play slide animation		
			}
			else
			{
				m_PlayerJumpVelocity += GameConstants.PlayerJumpGravity * ( Time.deltaTime * (this.m_PlayerUpdateTimeMultiplier < 1f ? this.m_PlayerUpdateTimeMultiplier : 1f) );
			}
			
			
			this.Position.y += m_PlayerJumpHeight * GameConstants.PlayerJumpVisualMultiplier;
		}
		
		/// <summary>
		/// Countdown the slide value
		/// </summary>
		private void UpdateSlide()
		{
			// Slow time extends the slide, since the countdown is scaled by the multiplier capped
			// at 1. For a 1-second slide, dust is emitted from 0.3 s to 0.7 s in, about 24
			// particles at 60 fps.
			if (this.m_PlayerSlide > 0)
			{
				this.m_PlayerSlide -= Time.deltaTime * (this.m_PlayerUpdateTimeMultiplier < 1f ? this.m_PlayerUpdateTimeMultiplier : 1f);
				 
				// Add dust particles for every frame that the player is sliding and on the ground
				if (this.m_PlayerSlide > 0.3f && this.m_PlayerSlide < 0.7f)
				{
					SlideDustParticles.Emit(1);
				}
			}
            else if (m_PlayerJumpHeight <= 0 && !this.m_PlayerObject.animation.IsPlaying("kick") && !this.m_PlayerObject.animation.IsPlaying("punch") && !this.m_PlayerObject.animation.IsPlaying("backflip") && !IsDead)
            {
                    // When the slide has ended and the runner is grounded, with no attack clip and
                    // not dead, the run clip is restored.
                    this.m_PlayerObject.animation.Play("run");
            }

		}

        /// <summary>
        /// Heading in degrees, recomputed only when the direction changes; north 0, east 90, south
        /// 180, west 270.
        /// </summary>
        float yRotation;

        /// <summary>
        /// Update the player's position
        /// </summary>
        private void UpdatePosition()
        {
            // Rebuilds the position from the current cell's centre plus progress along the
            // heading, applies jump height, then sets the runner and camera target transforms.
            if (m_PlayerDirection != newDirection)
            {


                if (m_PlayerDirection == enCellDir.North)
                {
                    yRotation = 0;
                }
                if (m_PlayerDirection == enCellDir.South)
                {
                    yRotation = 180f;
                }
                if (m_PlayerDirection == enCellDir.East)
                {
                    yRotation = 90;
                }
                if (m_PlayerDirection == enCellDir.West)
                {
                    yRotation = 270;

                }
                newDirection = m_PlayerDirection;
            }


            this.Position = GameData.PlayerCurrentCell.CellPosition;
            // Each cell spans 6 units: progress 0 is -3, 0.5 is the centre and 1 is +3, so the
            // position runs continuously into the next cell, which starts at -3 from its own
            // centre.
            float translateAmount = (GameData.PlayerTimer * 6) - 3;	// -3 <=> 3

            switch (this.m_PlayerDirection)
            {
                case enCellDir.North:
                    this.Position.z += translateAmount;
                    break;
                case enCellDir.South:
                    this.Position.z -= translateAmount;
                    break;
                case enCellDir.East:
                    this.Position.x += translateAmount;
                    break;
                case enCellDir.West:
                    this.Position.x -= translateAmount;
                    break;
            }


            // Zero, so the height base and the pitch given to Quaternion.Euler are both zero.
            float extraHeight = 0f;

            this.Position.y = extraHeight;

            UpdateJump();
            UpdateSlide();

            this.PlayerTransform.position = this.Position;
            this.PlayerTransform.rotation = Quaternion.Euler(extraHeight, yRotation, 0);

            cameraTarget.transform.position = Position;
            cameraTarget.transform.rotation = Quaternion.Euler(extraHeight, yRotation, 0);
            cameraTarget.transform.Translate(Vector3.forward * 0.1f);
            cameraTarget.transform.Translate(Vector3.up * 0.25f);
        }
        /// <summary>
        /// Starts as None so the first UpdatePosition always computes yRotation.
        /// </summary>
        enCellDir newDirection = enCellDir.None;
        /// <summary>
		/// Get the rotation amount based off player's camera input.
		/// </summary>
		private void UpdateLean()
		{
			// Each lean step is 0.27 * TiltSpeed * sensitivity * 1.3 * (deltaTime * 60), which
			// equals 0.351 per frame at 60 fps with both factors at 1. The tilt then eases back
			// toward zero, is clamped, and is applied as a sideways Translate of runner and camera
			// target.
			if (GameData.AllowTilting)
			{
				if (m_Stumble <= 0)
				{
					if (Input.GetAxis("LeanLeft") > 0f)
					{
						m_tilt -= 0.27f * TiltSpeed * (m_TiltMultiplier) * 1.3f * (Time.deltaTime * 60f);
					}
					if (Input.GetAxis("LeanRight") > 0f)
					{
						m_tilt += 0.27f * TiltSpeed * (m_TiltMultiplier) * 1.3f * (Time.deltaTime * 60f);
					}
	
					m_TargetTilt = 0;
					
					// Keyboard controls
					if (Input.GetKey(KeyCode.Z))
					{
						m_TargetTilt = -1;
						m_tilt	-= 0.27f * TiltSpeed * (m_TiltMultiplier) * 1.3f * (Time.deltaTime * 60f);
					}
					
					if (Input.GetKey(KeyCode.X))
					{
						m_TargetTilt = 1;
						m_tilt	+= 0.27f * TiltSpeed * (m_TiltMultiplier) * 1.3f * (Time.deltaTime * 60f);
					}
				}
				
				// The camera rolls opposite to the lean, by 10 degrees per unit of tilt, taken
				// before this frame's easing and clamp.
				GameData.CameraZRotation = -(m_tilt * 10f);
				
				// Camera Specific
				m_tilt = Mathf.Lerp(m_tilt, 0, Time.deltaTime * m_PlayerUpdateTimeMultiplier * GameConstants.TiltLerpSpeed);
				// Without new input the easing above brings the lean back to zero, so the runner
				// drifts back to the centre line.
				m_tilt = Mathf.Clamp(m_tilt, -GameConstants.TiltRange, GameConstants.TiltRange);
	
	            PlayerTransform.Translate(Vector3.right * m_tilt);
				cameraTarget.transform.Translate(Vector3.right * m_tilt * 1);
			}
			// The shadow follows the runner's ground position at y = 0.01, even when tilting is
			// off.
			PlayerShadowTransform.position = new Vector3(PlayerTransform.position.x, 0.01f, PlayerTransform.position.z);
		}

		/// <summary>
		/// The reverse loop keeps indexes valid across RemoveAt. A magnet doubles the pickup reach
		/// on x and z, but the vertical reach stays PickupDistanceY.
		/// </summary>
		private void UpdateCoins(Vector3 playerPosition)
		{
			m_CoinCount = GameData.PlayerCurrentCell.m_Coins.Count;
			if (m_CoinCount > 0)
			{
				for (int i = m_CoinCount - 1; i >= 0; i--)
				{
					Coin coin = GameData.PlayerCurrentCell.m_Coins[i];
					if (coin.IsActive)
					{
						// Check that we've collided with the coin
						if (Mathf.Abs(playerPosition.x - coin.Position.x) <= GameConstants.PickupDistance * (GameData.MagnetTimeRemaining > 0 ? 2 : 1))
						{
							if (Mathf.Abs(playerPosition.z - coin.Position.z) <= GameConstants.PickupDistance * (GameData.MagnetTimeRemaining > 0 ? 2 : 1) 
							    && Mathf.Abs(playerPosition.y - coin.Position.y) <= GameConstants.PickupDistanceY)
							{
								GameData.AddCoinsToRun(coin.MonetaryValue);
								NMenuManager.Manager.UpdateCoinDisplay();
								GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
								// Each coin also adds 10 points times the in-game multiplier.
								GameData.AddScoreToRun(10 * GameData.GetCurrentInGameMultiplier());
								GameData.PlayerCurrentCell.m_Coins.RemoveAt(i);
								CoinManager.DestroyCoin(coin, CoinDestroyReason.PLAYER_PICKUP);
								
								AudioManager.Manager.PlaySound(AudioManager.Manager.MoneyChing);
								
								// Each coin fills 0.01 of the multiplier bar, so 100 coins raise
								// ScoreCoinMultiplier by one and start a 3-second glow.
								GameData.MultiplierHeight += 0.01f;
								if (GameData.MultiplierHeight >= 1.0f)
								{
									GameData.MultiplierHeight = 0;
									GameData.ScoreCoinMultiplier++;
									GameData.MultiplierGlowTime = 3;
									NMenuManager.Manager.UpdateMultiplierDisplay();
									
								} 
			    
								CoinParticles.Emit(1);
							}
						}
					} // end if (coin.IsActive)
				} // end for (int i = m_CoinCount - 1; i >= 0; i--)
			} // end if (m_CoinCount > 0)
		}

		/// <summary>
		/// Chavs pending spawn are counted as spawned once the runner is on a chav cell. Each
		/// active chav can trigger one attack animation when near, and a smash when within 0.1 on
		/// every axis.
		/// </summary>
		private void UpdateChavs(Vector3 playerPosition)
		{
			if (GameData.PlayerCurrentCell.CellType == enCellType.ChavBash && GameData.ChavsAboutToSpawn > 0)
			{
				GameData.ChavsSpawned      += GameData.ChavsAboutToSpawn;
				GameData.ChavsAboutToSpawn = 0;
			}
			
			m_ChavCount = m_ChavManager.Chavs.Count;
			if (m_ChavCount > 0)
			{
				for (int i = m_ChavCount - 1; i >= 0; i--)
				{
					Chav	chav = m_ChavManager.Chavs[i];
					if (chav.gameObject.activeSelf)
					{
						bool	down = false;
						// The attack zone is long along the travel axis: on a north-south cell x
						// must be within 0.1 and z within ChavAttackDistance; on an east-west cell
						// the two are swapped.
						if(GameData.PlayerCurrentCell.CellDirection == enCellDir.North || GameData.PlayerCurrentCell.CellDirection == enCellDir.South)
						{
							down = true;
						}
						
						//sets chav to attack before smash
						if (Mathf.Abs(playerPosition.x - chav.Position.x) < (down ? 0.1f : GameConstants.ChavAttackDistance))
						{
							if(Mathf.Abs(playerPosition.z - chav.Position.z) < ( down ? GameConstants.ChavAttackDistance : 0.1f))
							{
								if (Mathf.Abs(playerPosition.y - chav.Position.y) < 0.15f && !chav.AttackAnimationApplied)
								{
									chav.AttackAnimationApplied = true;
									// Integer Range excludes the upper bound, so the choices are
									// 0, 1 and 2, and 0 falls to the default kick.
									int attackChoice	= UnityEngine.Random.Range(0, 3);

									switch(attackChoice)
									{
										case(1):
                                            this.m_PlayerObject.animation.CrossFade("backflip", 0.1f);
											break;
										case(2):
                                            this.m_PlayerObject.animation.CrossFade("punch", 0.1f);
											break;
										default:
                                            this.m_PlayerObject.animation.CrossFade("kick", 0.1f);
											break;
									}
								}
							}
						}
						
						
						// check for smashing
						// Check that we've collided with the chav
						if (Mathf.Abs(playerPosition.x - chav.Position.x) < 0.1f)
						{
							if (Mathf.Abs(playerPosition.z - chav.Position.z) < 0.1f && !chav.Smashed)
							{
								if (Mathf.Abs(playerPosition.y - chav.Position.y) < 0.1f)
								{
									// Smash the bugger
									chav.Smashed = true;
									
									chav.animation.Play("death");
									
									// The combo grows the reward: the third smash in a row with a
									// multiplier of 2 and a point multiplier of 1 scores 3 * 100 =
									// 300.
									GameData.AddScoreToRun(GameData.ChavsHit * (50 * GameData.GetCurrentInGameMultiplier()) * PlayerData.PunkPointMultiplier);
									GameData.ChavsHit++;
									GameData.ChavsBashedOnRun++;

									Mission.AddProgressToMissions(MissionType.HitChavs, 1.0f);
									
									// Coins and particles are truncated to whole numbers:
									// multipliers of 1.5 and 1 give 3.
									CoinParticles.Emit((int)(2 * PlayerData.PunkCoinMultiplier * PlayerData.CupidCoinMultiplier));
									// A smash fills 0.02 of the multiplier bar, twice a coin's
									// share.
									GameData.MultiplierHeight += 0.02f;
									if (GameData.MultiplierHeight >= 1.0f)
									{
										GameData.MultiplierHeight = 0;
										GameData.ScoreCoinMultiplier++;
										GameData.MultiplierGlowTime = 3;
										NMenuManager.Manager.UpdateMultiplierDisplay();
									}
									GameData.AddCoinsToRun((int)(2 * PlayerData.PunkCoinMultiplier * PlayerData.CupidCoinMultiplier));
									NMenuManager.Manager.UpdateCoinDisplay();
									
									GameData.CoinHUDString	= GameData.CoinsCollectedOnRun.ToString();
									
									// Index 1 plays the female sound; every other index plays the
									// male one.
									if(chav.index == 1)
									{
										AudioManager.PlayFemaleDeath();
									}
									else
									{
										AudioManager.PlayMaleDeath();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies the cell's power-up when the runner is within 0.1 of it on every axis.
		/// Distance-based effects store their start point lowered by the pet's PowerupDistance
		/// stat, which lengthens them. After any pickup, every cell's power-up is recycled and
		/// cleared.
		/// </summary>
		private void UpdatePowerUpCollisions(Vector3 playerPosition)
		{

            if (GameData.PlayerCurrentCell.PowerUp != null)
            {
                Vector3 powerUpPos = GameData.PlayerCurrentCell.PowerUp.mesh.transform.position;
                // Check that we've collided with the power-up
                if (Mathf.Abs(playerPosition.x - powerUpPos.x) < 0.1f)
                {
                    if (Mathf.Abs(playerPosition.z - powerUpPos.z) < 0.1f)
                    {
                        if (Mathf.Abs(playerPosition.y - powerUpPos.y) < 0.1f)
                        {
                            // Collided - give the player its powerup
                            switch (GameData.PlayerCurrentCell.PowerUp.type)
                            {
                                case PowerUpType.SlowTime:
                                	Mission.AddProgressToMissions(MissionType.PowerupSlowTime, 1.0f);
                                	Mission.AddProgressToMissions(MissionType.Powerups, 1.0f);
                                    GameData.TimeSlowRemaining = PlayerData.SlowTime;
                                    break;
                                case PowerUpType.Sprint:
                                	Mission.AddProgressToMissions(MissionType.PowerupSprint, 1.0f);
                                	Mission.AddProgressToMissions(MissionType.Powerups, 1.0f);
                                    // For example, at distance 500 with a pet stat of 50 the start
                                    // is 450, so a sprint of 300 lasts until distance 750.
                                    GameData.SprintDistancePickup = GameData.DistanceThisRun - Pet.GetStat("PowerupDistance");
                                    this.SetPlayerAsPowered();
                                    break;
                                case PowerUpType.CoinMultiplier:
                                	Mission.AddProgressToMissions(MissionType.PowerupCoinMultiplier, 1.0f);
                                	Mission.AddProgressToMissions(MissionType.Powerups, 1.0f);
                                	
                                    // Adds only the difference, so the total becomes the truncated
                                    // product: 120 coins at 1.5 gains 60 for 180.
                                    GameData.AddCoinsToRun((int)(GameData.CoinsCollectedOnRun * PlayerData.CoinMultiplierAmounts[GameData.CoinMultiplierLevel]) - GameData.CoinsCollectedOnRun);
                                    GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
                                    break;
                                case PowerUpType.Invincibility:
                                	Mission.AddProgressToMissions(MissionType.PowerupInvincibility, 1.0f);
                                	Mission.AddProgressToMissions(MissionType.Powerups, 1.0f);
                                	
                                    GameData.InvincibilityDistancePickup = GameData.DistanceThisRun - Pet.GetStat("PowerupDistance");
                                    this.SetPlayerAsPowered();
                                    break;
                                case PowerUpType.TripleValue:
                                    GameData.TripleValueDistancePickup = GameData.DistanceThisRun;
                                    break;
                                case PowerUpType.Magnet:
                                	Mission.AddProgressToMissions(MissionType.PowerupMagnet, 1.0f);
                                	Mission.AddProgressToMissions(MissionType.Powerups, 1.0f);
	                                GameData.MagnetTimeRemaining = PlayerData.MagnetTime;
	                                m_PowerupBillboard.renderer.enabled = true;
	                                m_MagnetFlashing = false;
                                    break;
                                case PowerUpType.DailyTaskLetter:
                                    DailyTaskManager.Manager.AwardLetter();
                                    break;
				case PowerUpType.MysteryBoxToken:
					GameData.hasGotMysteryBoxTokenThisRun = true;
					break;
				case PowerUpType.CollectablesCharacter:
					CollectRotate.StartRotation();
					CollectSparkle.gameObject.SetActive(true);
					NMenuManager.Manager.GetCollectablesMenu().AddCollectable();
					GameData.hasGotCollectableThisRun = true;
					break;
                            }
							
							GameData.PowerupsCollected++;
                            
                            PowerupStarsParticles.Emit(20);
                            AudioManager.Manager.PlaySound(AudioManager.Manager.Powerup);
                            NMenuManager.Manager.UpdateCoinDisplay();

                            // The billboard above the head shows the magnet's own material.
                            if (m_PowerupBillboard != null && GameData.PlayerCurrentCell.PowerUp.type == PowerUpType.Magnet)
                            {
                                m_PowerupBillboard.renderer.material = GameData.PlayerCurrentCell.PowerUp.mesh.renderer.material;
                            }

                            foreach (stCell c in GranRunClass.m_cells)
                            {
                                if (c.PowerUp != null)
                                {
                                    PoolingManager.Recycle(c.PowerUp.mesh);
                                    c.PowerUp = null;
                                }
                            }
                        }
                    }
                }

            }
		}

		/// <summary>
		/// Toggles the standard wing mesh every `time` seconds until m_WingsFlashing is cleared.
		/// The caller must set the final visibility, because the loop stops in whichever state it
		/// reached.
		/// </summary>
		private IEnumerator FlashObject(GameObject obj, float time)
		{
			Renderer wingRender = m_WingsInstance.GetComponentInChildren<SkinnedMeshRenderer>();
			if (wingRender != null)
			{
				while (m_WingsFlashing)
				{
					wingRender.enabled = !wingRender.enabled;
					yield return new WaitForSeconds(time);
				}
			}
			else
			{
				yield break;
			}
		}

		/// <summary>
		/// Toggles the shield renderer while m_ShieldFlashing is set; the code that clears the flag
		/// also hides the shield.
		/// </summary>
		private IEnumerator FlashShield(float time)
		{
			Renderer shieldRenderer = this.m_ShieldInstance.GetComponent<Renderer>();
		    
			while (m_ShieldFlashing)
			{
				shieldRenderer.enabled = !shieldRenderer.enabled;
				yield return new WaitForSeconds(time);
			}
		}
		
		/// <summary>
		/// Toggles the magnet billboard while m_MagnetFlashing is set and the renderer exists.
		/// </summary>
		private IEnumerator FlashMagnet(float time)
		{
			Renderer billboardRenderer = this.m_PowerupBillboard.GetComponent<Renderer>();
		    
			while (m_MagnetFlashing && billboardRenderer != null)
			{
				billboardRenderer.enabled = !billboardRenderer.enabled;
				yield return new WaitForSeconds(time);
			}
		}
		
		/// <summary>
		/// Runs each power-up. Slow time lowers the multiplier at 0.32 per second, while sprint and
		/// boost raise it at 0.6 per second. Boosts add distance directly, and distance-based
		/// effects flash in their last 100 units. With nothing active, the multiplier returns to 1
		/// at the same rates.
		/// </summary>
		private void UpdatePowerupEffects()
		{
            // The shield turns 10 degrees per frame, so its spin speed depends on frame rate.
            this.m_ShieldInstance.transform.Rotate(0, 10, 0);
            
			bool powerupOccurring = false;

			if (GameData.TimeSlowRemaining > 0)
			{
				powerupOccurring = true;
				
				GameData.TimeSlowRemaining -= Time.deltaTime;
				if (this.m_PlayerUpdateTimeMultiplier > GameConstants.PowerupMinSpeed)
				{
					this.m_PlayerUpdateTimeMultiplier -= 0.32f * Time.deltaTime;
				
					if (this.m_PlayerUpdateTimeMultiplier < GameConstants.PowerupMinSpeed)
					{
						this.m_PlayerUpdateTimeMultiplier = GameConstants.PowerupMinSpeed;
					}
				}
			}
			
			// Sprint lasts while the distance since pickup is below the level's sprint distance.
			// ResetPlayerData sets the start to -10000, which makes the difference huge and the
			// sprint inactive.
			if (GameData.DistanceThisRun - GameData.SprintDistancePickup < PlayerData.SprintDistances[GameData.SprintLevel])
			{
				powerupOccurring = true;
				GameData.IsSprinting = true;
				if (GameData.DistanceThisRun - GameData.SprintDistancePickup  > PlayerData.SprintDistances[GameData.SprintLevel] - 100 && !m_ShieldFlashing)
				{
					m_ShieldFlashing = true;
					StartCoroutine(FlashShield(0.1f));
				}

				if (this.m_PlayerUpdateTimeMultiplier < GameConstants.PowerupMaxSpeed)
				{
					this.m_PlayerUpdateTimeMultiplier += 0.6f * Time.deltaTime;
					
					if (this.m_PlayerUpdateTimeMultiplier > GameConstants.PowerupMaxSpeed)
					{
						this.m_PlayerUpdateTimeMultiplier = GameConstants.PowerupMaxSpeed;
					}
				}
			}
            else if (GameData.PlayerTimer > 0.7f)
            {
                // Sprint and invincibility switch off only past 70% of a cell, so a cell under way
                // when the distance runs out keeps its protection.
                GameData.IsSprinting = false;
				
				if (!GameData.IsInvincible && !GameData.IsBoosting && !GameData.IsSuperBoosting && m_ShieldFlashing)
				{
					m_ShieldFlashing = false;
					this.m_ShieldInstance.renderer.enabled = false;
				}
            }
			
			if (GameData.IsBoosting || GameData.IsSuperBoosting)
			{
				powerupOccurring = true;

				if (this.m_PlayerUpdateTimeMultiplier < GameConstants.PowerupMaxSpeed)
				{
					this.m_PlayerUpdateTimeMultiplier += 0.6f * Time.deltaTime;
					
					if (this.m_PlayerUpdateTimeMultiplier > GameConstants.PowerupMaxSpeed)
					{
						this.m_PlayerUpdateTimeMultiplier = GameConstants.PowerupMaxSpeed;
					}
				}
				
				if (GameData.IsBoosting && GameData.DistanceThisRun >= PlayerData.BoostDistance - 100 && !m_ShieldFlashing)
				{
					m_ShieldFlashing = true;
					StartCoroutine(FlashShield(0.1f));
				}
				if (GameData.IsSuperBoosting && GameData.DistanceThisRun >= PlayerData.SuperBoostDistance - 100 && !m_ShieldFlashing)
				{
					m_ShieldFlashing = true;
					StartCoroutine(FlashShield(0.1f));
				}
				
				
				// The boost end clamps distance to exactly BoostDistance and sets run speed to
				// 0.65; a super boost ends the same way at 0.8.
				if (GameData.IsBoosting && GameData.DistanceThisRun >= PlayerData.BoostDistance)
				{
					GameData.IsBoosting = false;
					GameData.DistanceThisRun = PlayerData.BoostDistance;
					m_ShieldFlashing = false;
					this.m_ShieldInstance.renderer.enabled = false;
                    GameData.PlayerRunSpeed = 0.65f;
				}
				else if (GameData.IsBoosting)
				{
					// A boost covers 25 units per second and a super boost 100, with only whole
					// units added each frame.
					m_BoostDistance += 25 * Time.deltaTime;
					GameData.AddDistanceToRun((int)m_BoostDistance);
					m_BoostDistance -= (int)m_BoostDistance;
				}
				
				
				if (GameData.IsSuperBoosting && GameData.DistanceThisRun >= PlayerData.SuperBoostDistance)
				{
					GameData.IsSuperBoosting = false;
					GameData.DistanceThisRun = PlayerData.SuperBoostDistance;
					m_ShieldFlashing = false;
					this.m_ShieldInstance.renderer.enabled = false;
                    GameData.PlayerRunSpeed = 0.8f;
				}
				else if (GameData.IsSuperBoosting)
				{
					m_BoostDistance += 100 * Time.deltaTime;
					GameData.AddDistanceToRun((int)m_BoostDistance);
					m_BoostDistance -= (int)m_BoostDistance;
				}
			}
            else
            {
                // Snap the distance to whole cells
                GameData.DistanceThisRun = AVUtility.RoundToNumber(GameData.DistanceThisRun, GameConstants.DistancePerTile);
             }
			
			// Invincibility follows the sprint pattern, but does not change the time multiplier.
			if (GameData.DistanceThisRun - GameData.InvincibilityDistancePickup < PlayerData.InvincibilityDistance)
			{
				if (GameData.DistanceThisRun - GameData.InvincibilityDistancePickup > PlayerData.InvincibilityDistance - 100 && !m_ShieldFlashing)
				{
					m_ShieldFlashing = true;
					StartCoroutine(FlashShield(0.1f));
				}
                GameData.IsInvincible = true;
				
				powerupOccurring = true;
			}
            else if (GameData.PlayerTimer > 0.7f)
            {
                GameData.IsInvincible = false;
				
				if (!GameData.IsSprinting && !GameData.IsBoosting && !GameData.IsSuperBoosting && m_ShieldFlashing)
				{
					m_ShieldFlashing = false;
					this.m_ShieldInstance.renderer.enabled = false;
				}
            }
            
            if (GameData.MagnetTimeRemaining > 0)
            {
				if (GameData.MagnetTimeRemaining < 3f && !m_MagnetFlashing)
				{
					m_MagnetFlashing = true;
					StartCoroutine(FlashMagnet(0.1f));
				}
                // The magnet pulls coins every frame while time remains, and hides the billboard
                // once time is up.
                GameData.MagnetTimeRemaining -= Time.deltaTime;
                UpdateMagnetPowerup();
            }
            else
            {
                m_PowerupBillboard.renderer.enabled = false;
                m_MagnetFlashing = false;
            }

			// The multiplier goes back to 1 from either side, faster from above: 0.6 per second
			// against 0.32 per second.
			if (!powerupOccurring)
			{
				if (this.m_PlayerUpdateTimeMultiplier < 1f)
				{
					this.m_PlayerUpdateTimeMultiplier += 0.32f * Time.deltaTime;
					if (this.m_PlayerUpdateTimeMultiplier > 1f)
					{
						this.m_PlayerUpdateTimeMultiplier = 1f;
					}
				}
				
				if (this.m_PlayerUpdateTimeMultiplier > 1f)
				{
					this.m_PlayerUpdateTimeMultiplier -= 0.6f * Time.deltaTime;
					
					if (this.m_PlayerUpdateTimeMultiplier < 1f)
					{
						this.m_PlayerUpdateTimeMultiplier = 1f;
					}
				}
			}
		}
		
		public void SetPlayerAsPowered()
		{
			m_ShieldInstance.renderer.enabled = true;
		}
		
		/// <summary>
		/// Moves each active coin in the current cell 0.15 toward the runner every frame, aiming
		/// from the coin's transform; the pull per second therefore depends on frame rate.
		/// </summary>
		private void UpdateMagnetPowerup()
		{
			Vector3 playerPos = this.PlayerTransform.position;
			
			for (int i = 0; i < GameData.PlayerCurrentCell.m_Coins.Count; i++)
			{
				Coin	c		= GameData.PlayerCurrentCell.m_Coins[i];
				if (c.IsActive)
				{
					// Simulate: coinPos += (playerPos - coinPos).normalized * 0.15f;
					c.Position						+= (playerPos - c.m_ObjectTransform.position).normalized * 0.15f;
					c.transform.position 			= c.Position;
					
				}
			}
		}
		
		/// <summary>
		/// Adds the partial cell: at progress 0.6 and 10 units per tile, 6 units. A forced death
		/// resets, saves and clears everything at once with no animation; otherwise the cause is
		/// logged and the death animation starts.
		/// </summary>
		public void KillPlayer(bool forceDeath)
		{
			GameData.AddDistanceToRun((int)(GameData.PlayerTimer * GameConstants.DistancePerTile));
			
			GoogleAnalytics.TrackEvent("Death", "Cause", GameData.PlayerCurrentCell.DeathReason);
			
			if (GameData.IsInTutorial)
			{
				// The stage thresholds are tested from highest to lowest, so the furthest tutorial
				// stage reached is the one reported.
				if (GameData.DistanceThisRun < TutorialData.DISTANCE_SCORE_MULTIPLIER)
				{
					// Tilting
					if (GameData.DistanceThisRun >= TutorialData.DISTANCE_TILTING)
					{
						GoogleAnalytics.TrackTutorialFailed("Tilting");
					}
					// Turning Corners
					else if (GameData.DistanceThisRun >= TutorialData.DISTANCE_TURNING)
					{
						GoogleAnalytics.TrackTutorialFailed("Turning Corners");
					}
					// Sliding
					else if (GameData.DistanceThisRun >= TutorialData.DISTANCE_SLIDING)
					{
						GoogleAnalytics.TrackTutorialFailed("Sliding");
					}
					// Jumping
					else if (GameData.DistanceThisRun >= TutorialData.DISTANCE_JUMPING)
					{
						GoogleAnalytics.TrackTutorialFailed("Jumping");
					}
				}
			}
			
			if (forceDeath)
			{
				Mission.ResetOneRunMissions();
			    ResetPlayerData();
	    		SaveToPrefs();
	    		DestroyPetObject();
	    		DailyTaskManager.Manager.Save();
				CleanupPlayerObjects();
			}
			else
			{
				// Cells without a specific death reason are reported by their cell type instead.
				if (GameData.PlayerCurrentCell.DeathReason != "UnknownCause")
				{
					Flurry.TrackEvent("DeathReason",GameData.PlayerCurrentCell.DeathReason, "Reason");
				}
				else
				{
					Flurry.TrackEvent("DeathReason", GameData.PlayerCurrentCell.CellType.ToString(), "Reason");
				}
				StartCoroutine(PlayDeathAnimation());
			}
		}

		// Copy the run's consumable quantities back to the player data.
		public void SaveToPrefs()
		{
			PlayerData.DoubleJump = GameData.DoubleJumpQuantity;
			PlayerData.Resurrection = GameData.ResurrectionQuantity;
			PlayerData.Boost = GameData.BoostQuantity;
			PlayerData.SuperBoost = GameData.SuperBoostQuantity;
		}
		
		// Show the player falling over.
		private IEnumerator PlayDeathAnimation()
		{
			// IsDead is set first so that UpdatePlayer switches to the death motion. Jump cells
			// dive and roll; other cells play a sound and an on-the-spot animation. After 1.6 s an
			// active resurrection revives the runner; otherwise the resurrection prompt or the
			// death menu opens.
			IsDead = true;
			
			switch(GameData.PlayerCurrentCell.CellType)
			{
                case enCellType.JumpGap:
                    DiveAnimation();
                    break;
				case enCellType.JumpObstacle:
					DiveAnimation();
					break;
				default:
					if (GameData.PlayerCurrentCell.DeathSoundEffect != null)
					{
						AudioManager.Manager.PlaySound(GameData.PlayerCurrentCell.DeathSoundEffect);
					}
					else
					{
						AudioManager.Manager.PlaySound(AudioManager.Manager.Splat);
					}

					// HACK - Cupid animation does not look good when we use run_look
					if (PlayerData.SkinSelected == 16)
					{
						this.m_PlayerObject.animation.Play("trip");
					}
					else
					{
						this.m_PlayerObject.animation.Play("run_look");
					}
					break;
			}
			
			yield return new WaitForSeconds(1.6f);
			
			// A resurrection still active after the fall saves the runner, and the flagged cell
			// makes the next cell step count it as used.
			if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
			{
				GameData.PlayerCurrentCell.RezUsedOnCell = true;
				OnMenuResurrect();
				yield break;
			}
			
			
			if (!GameData.IsInTutorial && GameConstants.UsingGems())
			{
				OpenResurrectionPrompt();
			}
			else
			{
				SendToDeathMenu();
			}
		}

       
        /// <summary>
        /// Clears per-run power-up and movement state. Distance-based pickups move to -10000 so
        /// that the distance since pickup is huge and every such effect reads as expired.
        /// </summary>
        public void ResetPlayerData()
		{
			GameData.IsResurrectionActive         = false;
			GameData.IsSuperResurrectionActive	  = false;
			m_ChavManager.DestroyAll();
			
			if (this.m_PowerupBillboard != null)
			{
				if (this.m_PowerupBillboard.renderer != null)
				{
					this.m_PowerupBillboard.renderer.enabled = false;
				}
			}
			GameData.MagnetTimeRemaining = 0;
			GameData.SlowTimePickup = -10000;
			GameData.SprintDistancePickup = -10000;
			GameData.InvincibilityDistancePickup = -10000;
			GameData.TripleValueDistancePickup = -10000;
			GameData.IsBoosting = false;
			GameData.IsSuperBoosting = false;
			GameData.ChavTilesRemaining     = 0;
			GameData.ChavTimeUntilAvailable = 10;
			GameData.TimeSlowRemaining      = 0;
			m_tilt							= 0;
			m_PlayerJumpHeight              = 0;
			m_PlayerJumpVelocity            = 0;
			m_Stumble						= 0;
			m_PlayerSlide					= 0;
			GameData.BoughtResurrectionsThisRun 	= 0;
			
			IsDead = true;
			m_IsInResurrectionMenu 			= false;
			IsDead = false;
			
			rollingForward					= false;
			
			GameData.TileForceSpawnList.Clear();
		}
		
        // Send the player to the death menu.
		public void SendToDeathMenu()
		{
			// Runs of 750 or less add to a counting achievement. ResetPlayerData leaves IsDead
			// false, so it is set to true again before the objects are recycled and the run is
			// saved.
			if (GameData.DistanceThisRun <= 750)
			{
				AchievementData.Achievements[10].Progress++;
			}
			
			Mission.ResetOneRunMissions();
			ResetPlayerData();
			NMenuManager.Manager.OnDeathMenuShow();
			GameData.GameState            = GameState.Death;
			IsDead = true;
            CleanupPlayerObjects();
			SavePlayerData();
			PlayerData.SaveAll();
		}
		
		public void OnMenuResurrect()
		{
			StartCoroutine(WaitForResurrection());
		}
		
		/// <summary>
		/// Shows the white overlay for 0.5 s, closes the menu state and clears the death flags,
		/// then revives with the direction snapped to the cell.
		/// </summary>
		private IEnumerator WaitForResurrection()
		{
			NMenuManager.Manager.OpenResurrectionWhiteBack();
			yield return new WaitForSeconds(0.5f);
			NMenuManager.Manager.CloseResurrectionWhiteBack();
			this.m_IsInResurrectionMenu = false;
			IsDead = false;
			rollingForward = false;
			ActivatePaidResurrection();
			GranRunClass.CreateResurrectionCells();
		}
		
		/// <summary>
		/// While true, UpdatePlayer returns immediately and the runner stays frozen.
		/// </summary>
		private bool		m_IsInResurrectionMenu = false;
		
		public void OpenResurrectionPrompt()
		{
			m_IsInResurrectionMenu = true;
			NMenuManager.Manager.OpenResurrectionMenu();
		}
		
		MenuDeath	deathMenu;

		/// <summary>
		/// Stays false through the cutscene and becomes true once OnUpdate runs outside it, which
		/// releases the start smoke coroutine.
		/// </summary>
		bool m_Playing;
		bool hasDoubleSlid = false;
        /// <summary>
        /// Adds run totals to lifetime totals, raises the coin and distance bests, and moves the
        /// run's coins into the spendable balance. It writes back consumables, saves achievements
        /// and missions, and marks a new high score when this run beats the stored best.
        /// </summary>
        public void SavePlayerData()
        {
            PlayerData.TotalDistance += GameData.DistanceThisRun;
            PlayerData.TotalCoins += GameData.CoinsCollectedOnRun;

            if (PlayerData.MostCoins < GameData.CoinsCollectedOnRun)
            {
                PlayerData.MostCoins = GameData.CoinsCollectedOnRun;
            }

            if (PlayerData.FurthestDistance < GameData.DistanceThisRun)
            {
                PlayerData.FurthestDistance = GameData.DistanceThisRun;
            }

            PlayerData.Coins += GameData.CoinsCollectedOnRun;
            GameData.CoinsToSpend = PlayerData.Coins;

            DailyTaskManager.Manager.Save();

            PlayerData.DoubleJump = GameData.DoubleJumpQuantity;
            PlayerData.Resurrection = GameData.ResurrectionQuantity;
            PlayerData.Boost = GameData.BoostQuantity;
            PlayerData.SuperBoost = GameData.SuperBoostQuantity;

            AwardAchievements();
            AchievementData.SaveAchievements();

            Mission.AddProgressToMissions(MissionType.Die, 1.0f);
			Mission.SaveAll();
			
            if (PlayerData.BestScore < GameData.ScoreThisRun)
            {
                PlayerData.BestScore = GameData.ScoreThisRun;
                GameData.BestScore = (int)GameData.ScoreThisRun;
                GameData.HitHighscore = true;
            }

            Facebook.Scores.PostNewScore(GameData.BestScore);
        }

        /// <summary>
        /// Recycles each run object and nulls its field, so repeated calls are harmless and
        /// CreatePlayer's null check on m_PlayerObject will pass afterwards.
        /// </summary>
        private void CleanupPlayerObjects()
        {
            if (this.m_WingsInstance != null)
            {
            	PoolingManager.Recycle(this.m_WingsInstance);
            	this.m_WingsInstance = null;
            }
            if (this.m_WingsOrangeInstance != null)
            {
            	PoolingManager.Recycle(this.m_WingsOrangeInstance);
            	this.m_WingsOrangeInstance = null;
            }
            if (this.m_PlayerShadow != null)
            {
            	PoolingManager.Recycle(this.m_PlayerShadow);
            	this.m_PlayerShadow = null;
            	this.PlayerShadowTransform = null;
            }
            if (this.m_PowerupBillboard != null)
            {
            	PoolingManager.Recycle(this.m_PowerupBillboard);
            	this.m_PowerupBillboard = null;
            }
            if (this.m_ShieldInstance != null)
            {
                PoolingManager.Recycle(this.m_ShieldInstance);
                this.m_ShieldInstance = null;
            }
            if (this.cameraTarget != null)
			{
            	PoolingManager.Recycle(this.cameraTarget);
            	this.cameraTarget = null;
            	this.m_CameraTargetTransform = null;
            }
            if (this.m_PlayerObject != null)
			{
            	PoolingManager.Recycle(this.m_PlayerObject);
            	this.m_PlayerObject = null;
			}
        }
        
		/// <summary>
		/// Plays the trip clip with the dive queued after it, then starts the forward roll and sets
		/// an upward start speed of 1.5 for the arc in UpdatePlayer.
		/// </summary>
		private void DiveAnimation()
		{
			if (GameData.PlayerCurrentCell.DeathSoundEffect != null)
			{
				AudioManager.Manager.PlaySound(GameData.PlayerCurrentCell.DeathSoundEffect);
			}
			AudioManager.Manager.PlaySound(AudioManager.Manager.GranTripSplat);

			this.m_PlayerObject.animation.Play("trip");
			this.m_PlayerObject.animation.PlayQueued("dive");

			rollingForward = true;
			deathYVel = 1.5f;
		}
		
		/// <summary>
		/// While set, UpdatePlayer runs the dive arc and OnUpdate stops the camera following.
		/// </summary>
		bool rollingForward = false;
		float deathYVel;
		
		/// <summary>
		/// Coroutine overload: it must be started with StartCoroutine, waits the given seconds and
		/// then opens the death menu.
		/// </summary>
		private IEnumerator KillPlayer(float timeTillMenu)	{
			yield return new WaitForSeconds(timeTillMenu);
			SendToDeathMenu();
		}
		/// <summary>
		/// Each threshold only ever sets its achievement's Progress to 1, so calling this every
		/// frame and again at the end of the run gives the same result.
		/// </summary>
		void AwardAchievements()
		{
			if(GameData.DistanceThisRun >= 500)
				AchievementData.Achievements[0].Progress = 1;
			if(GameData.CoinsCollectedOnRun >= 100)
				AchievementData.Achievements[1].Progress = 1;
			if(GameData.ScoreThisRun >= 25000)
				AchievementData.Achievements[2].Progress = 1;
			if (GameData.DistanceThisRun >= 1000)
                AchievementData.Achievements[3].Progress = 1;
            if (GameData.CoinsCollectedOnRun >= 250)
                AchievementData.Achievements[5].Progress = 1;
            if (GameData.ScoreThisRun >= 50000)
                AchievementData.Achievements[6].Progress = 1;
            if (GameData.ScoreCoinMultiplier >= 4)
                AchievementData.Achievements[7].Progress = 1;
            if (GameData.DistanceThisRun >= 2500)
                AchievementData.Achievements[8].Progress = 1;
                
            if (GameData.CoinsCollectedOnRun >= 500)
                AchievementData.Achievements[9].Progress = 1;
                
            if (GameData.ScoreThisRun >= 100000)
                AchievementData.Achievements[15].Progress = 1;
                
            if (GameData.CoinsCollectedOnRun >= 750)
                AchievementData.Achievements[16].Progress = 1;
                
            if (GameData.DistanceThisRun >= 5000)
                AchievementData.Achievements[20].Progress = 1;
                
            if (GameData.ScoreThisRun >= 250000)
                AchievementData.Achievements[21].Progress = 1;
                
            if (GameData.CoinsCollectedOnRun >= 1000)
                AchievementData.Achievements[23].Progress = 1;
                
            if (GameData.ScoreThisRun >= 500000)
                AchievementData.Achievements[24].Progress = 1;
            
            if (GameData.ScoreThisRun >= 1000000)
                AchievementData.Achievements[27].Progress = 1;
                
            if (GameData.CoinsCollectedOnRun >= 2500)
                AchievementData.Achievements[28].Progress = 1;
			
			if (GameData.DistanceThisRun >= 10000)
				AchievementData.Achievements[31].Progress = 1;
				
			if (GameData.CoinsCollectedOnRun >= 5000)
				AchievementData.Achievements[32].Progress = 1;
			
			if (GameData.ScoreThisRun >= 2500000)
				AchievementData.Achievements[33].Progress = 1;
			
			if (GameData.ScoreThisRun >= 5000000)
				AchievementData.Achievements[34].Progress = 1;
				
			if (GameData.ScoreThisRun >= 10000000)
				AchievementData.Achievements[36].Progress = 1;
				
		}

		/// <summary>
		/// Also checks conditions that can only hold partway through a run, such as distance with
		/// no coins. When no chavs have spawned, both chav counts are 0 and the bash-all test
		/// passes.
		/// </summary>
		private void AwardAchievementsBeforeEnd()
		{
			AwardAchievements();
		
			if(GameData.DistanceThisRun >= 500 && GameData.CoinsCollectedOnRun <= 0)
				AchievementData.Achievements[4].Progress = 1;
			if(GameData.DistanceThisRun >= 2000 && GameData.ChavsBashedOnRun <= 0)
				AchievementData.Achievements[11].Progress = 1;
			if(GameData.DistanceThisRun >= 2000 && GameData.ChavsBashedOnRun >= GameData.ChavsSpawned)
				AchievementData.Achievements[12].Progress = 1;
			if(GameData.IsBoosting || GameData.IsSuperBoosting)
				AchievementData.Achievements[17].Progress = 1;
			if(GameData.DistanceThisRun >= 1000 && GameData.CoinsCollectedOnRun <= 0)
				AchievementData.Achievements[18].Progress = 1;
			if(GameData.CoinsCollectedOnRun >= 500 && GameData.CoinsMissed <= 0)
				AchievementData.Achievements[19].Progress = 1;
			
			if (GameData.ScoreThisRun >= 1000000 && GameData.PowerupsCollected <= 0)
                AchievementData.Achievements[35].Progress = 1;
		}
}
