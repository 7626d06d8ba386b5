/*
 * Builds and runs an endless-runner track of grid cells (stCell) laid end to end. Each cell
 * becomes a pooled, themed tile model with obstacles, coins, pickups and scenery. While playing,
 * Update drives the frame: it advances the intro cutscene, ticks the player, chav, coin and car
 * managers, culls distant tiles and calls CreateNewCellsIfNeeded. That method extends the chain
 * through the recursive CreateNextCell and recycles cells left behind. State is shared through
 * GameData: TileForceSpawnList queues exact tile types that override random choice, while run
 * distance and cooldown timers gate which obstacles may appear. CreateCells fills m_cells with the
 * start tile; RunAgain, EndGame and CreateResurrectionCells tear the list down and rebuild it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class csGranRun : MonoBehaviour
{
    /// <summary>
    /// One theme's tile prefabs, skybox and yaw offsets. GetThemePackForCell picks a pack from a
    /// cell's theme, and the offset values are added to the tile's yaw when that tile is spawned.
    /// </summary>
    [Serializable] public class GranRunThemePack
    {
        public GameObject StraightTile;
        public GameObject CornerTile;
        public GameObject CornerRightTile;
        public GameObject JunctionTile;
        public GameObject CrossroadTile;
        public GameObject BrokenTile;
        public GameObject BrokenHalfTile;
        public GameObject BrokenHalfTileLeft;
        public GameObject DuckTile;
        public GameObject DuckTile2;
        
        public Material SkyboxMaterial;

        public float CornerROffset;
        public float CrossroadROffset;

        public float BrokenTileRotationOffset;

        public float BrokenHalfROffset;

        public float DuckTileROffset;
        public float DuckTile2ROffset;

        /// <summary>
        /// GenerateSceneryForTile picks one of these at random for each scenery point on a tile, so
        /// a pack whose tiles carry scenery points needs at least one entry here.
        /// </summary>
        public GameObject[] SceneryObjects;
    }

    /// <summary>
    /// Prefabs that CreatePowerup instantiates directly, not through the pool, above a cell.
    /// </summary>
    [Serializable]
    public class GranRunPickups
    {
        public GameObject InvincibilityPrefab;
        public GameObject MagnetPrefab;
        public GameObject CoinMultiplierPrefab;
        public GameObject SandTimerPrefab;
        public GameObject SprintPrefab;

        public GameObject MysteryBoxTokenPrefab;
        public GameObject CollectablesCharacterPrefab;
    }

    /// <summary>
    /// Obstacle props placed by the model builders below; which one appears depends on the cell
    /// type chosen in GenerateObstacleForCell and on further random draws.
    /// </summary>
    [Serializable]
    public class GranRunObstacles
    {
        public GameObject SceneryClothesLinePrefab;
        public GameObject SceneryShitPilePrefab;
        public GameObject SceneryFishyFlapsPrefab;
        public GameObject SceneryDinosaurPrefab;
        public GameObject SceneryGlassCarrierPrefab;
        public GameObject SceneryCokeCanPrefab;
        public GameObject SceneryYellowCabPrefab;
        public GameObject SceneryAlienShipPrefab;
    }

    /// <summary>
    /// Prefab for the first tile at the origin; CreateCells looks in its children for the
    /// CameraAttachment and CutsceneAnimationObject that drive the intro cutscene.
    /// </summary>
    public GameObject m_StartTile;

    public GranRunThemePack NewYorkPack;
    public GranRunThemePack RomePack;
    public GranRunThemePack HollywoodPack;
    public GranRunThemePack IndiaPack;

    public GranRunPickups PickupPrefabs;

    public GranRunObstacles Obstacles;
    
    /// <summary>
    /// Turn history used by CreateNextCell: the side of the last corner and how many corners in a
    /// row went that way. After two in the same direction, the next random corner is forced the
    /// other way.
    /// </summary>
    bool m_PreviousTurnLeft = false;
    int m_PreviousTurnsInDirection = 0;

    public GamePlayer m_GamePlayer;
    public GameCoinManager m_CoinManager;
    public ChavManager m_ChavManager;

    /// <summary>
    /// Found in CreateCells on the start tile. Update uses the trail to place the camera and the
    /// animation object to play the cutscene steps.
    /// </summary>
    CameraAttachment m_CameraTrail;
    GameObject m_CutsceneTile;
    GameObject m_CutsceneTileAnimationObject;
    /// <summary>
    /// These flags make each step of the cutscene in Update run once.
    /// </summary>
    bool m_HasPlayedCutscene = false;
    bool m_HasPlayedFinalCutscene = false;

    /// <summary>
    /// Track cells in path order: index 0 is the oldest kept cell, and the last entry is the tip
    /// from which CreateNextCell extends.
    /// </summary>
    public List<stCell> m_cells = new List<stCell>();

    /// <summary>
    /// Rate for exponential smoothing of the accelerometer during the cutscene. Each frame moves
    /// the smoothed value by deltaTime * 3 of the gap, about 5% at 60 frames per second.
    /// </summary>
    float smoothDamping = 3f;
    float smoothedYAcc;
    float smoothedXAcc;
    float smoothedZAcc;
    
    /// <summary>
    /// Cooldown in seconds between dinosaur (NonJump) cells. Update counts it down, and
    /// GenerateObstacleForCell resets it to 25 when it places one.
    /// </summary>
    float timeUntilDinosaurAvailable = 0f;

    bool changedThemeSkybox = false;

    /// <summary>
    /// Seconds since the last blimp, lorry and forced hard sequence. With starting values of 10, 10
    /// and 20, the first lorry or blimp can appear at once, while the forced sequence needs its
    /// timer to pass 20.
    /// </summary>
    float m_TimeSinceBlimp = 10f;
    float m_TimeSinceLorry = 10f;
    float m_TimeSinceDickMoveTiles = 20f;

    void Awake()
    {
        // Keeps the device screen from dimming while the game runs without touch input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        DrawingSettings.DetectDimensions();

        Mission.LoadAll();

        AVHouseAdManager.Manager.GetXMLFromServer(false);

        // Coins are created before CreateCells because building the first cells spawns coins
        // through the coin manager.
        m_CoinManager.CreateCoins(40);
        CreateCells();
        // CreateCells switches the camera into cutscene mode when the start tile has a camera
        // attachment; in that case this reset does nothing.
        ResetCameraPosition();

    }

    void Update()
    {

        // In cutscene mode the main camera copies the start tile's camera trail every frame, in
        // any game state. The trail's pitch is negated and lowered by 8 degrees, and its yaw is
        // turned by 180 degrees.
        if (GameData.IsCameraInCutscene) {

            Camera.main.fieldOfView = 34.71f;
            Camera.main.transform.position = m_CameraTrail.transform.position;
            Vector3 cameraRot = m_CameraTrail.transform.rotation.eulerAngles;
            Camera.main.transform.rotation = Quaternion.Euler(-cameraRot.x - 8, cameraRot.y + 180, cameraRot.z); 

                 // Lerp by deltaTime * smoothDamping keeps moving averages of the three tilt
                 // readings, so single noisy samples are damped.
                 smoothedYAcc = Mathf.Lerp(smoothedYAcc,Input.acceleration.y,Time.deltaTime *smoothDamping);
                smoothedXAcc = Mathf.Lerp(smoothedXAcc,Input.acceleration.x,Time.deltaTime * smoothDamping);
                smoothedZAcc = Mathf.Lerp(smoothedZAcc,Input.acceleration.z,Time.deltaTime * smoothDamping);

        }

        if (GameData.GameState == GameState.Playing)
        {
            // These cooldowns only advance while playing, so time spent in menus does not count
            // toward them.
            m_TimeSinceBlimp += Time.deltaTime;
            m_TimeSinceLorry += Time.deltaTime;
            m_TimeSinceDickMoveTiles += Time.deltaTime;
            timeUntilDinosaurAvailable -= Time.deltaTime;

            
            
            // The intro runs in two steps. First the tile's start animation is cross-faded in once
            // and PlayerTimer is set. Then, once every animation on the object has stopped, the
            // door and cackle sounds, the main music and the endStart animation play a single time
            // and IsCutscenePlaying is cleared.
            if (GameData.IsCameraInCutscene) {
                if (!m_HasPlayedCutscene) {
                    if (!m_CutsceneTileAnimationObject.animation.IsPlaying("start")) {
                        // 0.3 is below the 0.5 that CreateNewCellsIfNeeded requires before it
                        // extends the track.
                        GameData.PlayerTimer = 0.3f; 

                        m_CutsceneTileAnimationObject.animation.CrossFade("start", 0.2f);
                        m_HasPlayedCutscene = true;
                        m_HasPlayedFinalCutscene = false;
                    }
                } else {

                    

                    if (!m_CutsceneTileAnimationObject.animation.isPlaying && !m_HasPlayedFinalCutscene) {

                        m_HasPlayedFinalCutscene = true;

                        AudioManager.Manager.PlaySound(AudioManager.Manager.DoorsSmashOpen);
                        AudioManager.Manager.PlaySound(AudioManager.Manager.GranCackle);
                        AudioManager.PlayMainMusic();
                        m_CutsceneTileAnimationObject.animation.Play("endStart");
                        GameData.IsCutscenePlaying = false;

                    }


                }
            }

            
            
            // Counts down toward the next allowed theme junction. CreateNextCell only considers
            // one when this is at or below zero, then resets it to 30.
            GameData.ThemeChangeTimer -= Time.deltaTime;
            
            // Pausing stops only the player and chav updates; daily tasks, coins, culling,
            // generation and cars keep running below.
            if (!GameData.IsPaused) {
                m_GamePlayer.OnUpdate();
                m_ChavManager.OnUpdate();

            }

            DailyTaskManager.Manager.OnUpdate();

            m_CoinManager.OnUpdate();

            // Culling runs first: it strips coins and car managers from visited cells, which
            // CreateNewCellsIfNeeded may then recycle in the same frame.
            ApplyCellDistanceCulling();
            CreateNewCellsIfNeeded(false);


            foreach (stCell cell in m_cells)
            {
                if(cell.CarManager != null)
                {
                    cell.CarManager.OnUpdate();
                }
            }

            // Chav cycle: after the 20-second cooldown set in CheckForChavBash runs out and no
            // chav tiles are pending, each frame has a 20% chance to queue ChavNumTilesToSpawn
            // more. At that rate a new batch usually starts within a few frames.
            if(GameData.ChavTimeUntilAvailable > 0)
            {
                GameData.ChavTimeUntilAvailable -= Time.deltaTime;
            }
            else
            {
                if(GameData.ChavTilesRemaining <= 0)
                {
                    if(UnityEngine.Random.Range(0f,1f) > 0.8f)
                    {
                        GameData.ChavTilesRemaining = GameConstants.ChavNumTilesToSpawn;
                    }
                }
            }
        }
        else
        {
            // Outside play the theme timer is held at 30, so a new run starts with a full wait
            // before its first theme junction.
            GameData.ThemeChangeTimer = 30f;
            if (GameData.IsCameraInCutscene) {


                    // In the menu the start tile returns to idle whenever its animation finishes,
                    // since CreateCells sets idle to play once.
                    if (!m_CutsceneTileAnimationObject.animation.isPlaying) {
                         m_CutsceneTileAnimationObject.animation.CrossFade("idle", 1f);
                     }
            }
         
        }
    }

    void BlankFunction()
    {

        int kPupsMcGee = UnityEngine.Random.Range(0, 10);

        kPupsMcGee += 45;

    }

    /// <summary>
    /// Runs every frame during play and does two separate jobs per cell: it hides or shows the
    /// model by distance, and it strips pickups, coins and cars from cells the player has already
    /// passed.
    /// </summary>
    void ApplyCellDistanceCulling()
    {
        for (int i = 0; i < m_cells.Count; i++)
        {
            stCell cell = m_cells[i];
            if (GameData.UsingDistanceCulling && cell.CellModelRenderer != null)
            {
                Vector3 cellPos = cell.CellModel.transform.position;
                // The test uses a square around the player, not a circle: a cell is hidden if
                // either its x or its z distance exceeds CullingDistance. SetActive is only called
                // when the state changes.
                if (Mathf.Abs(cellPos.x - m_GamePlayer.Position.x) > GameConstants.CullingDistance || Mathf.Abs(cellPos.z - m_GamePlayer.Position.z) > GameConstants.CullingDistance)
                {
                    if (cell.CellModel.activeSelf)
                    {
                        cell.CellModel.SetActive(false);
                    }
                }
                else
                {
                    if (!cell.CellModel.activeSelf)
                    {
                        cell.CellModel.SetActive(true);
                    }
                }
            }
            // The current cell is skipped so nothing is removed from under the player, and every
            // coin still on a passed cell counts as missed. Because the lists are emptied, later
            // frames find nothing more to do for the same cell.
            if (cell.Visited && cell != GameData.PlayerCurrentCell)
            {
                if(cell.PowerUp != null)
                {
                    if(cell.PowerUp.type == PowerUpType.DailyTaskLetter)
                    {
                        DailyTaskManager.Manager.KillLetter();
                    }
                }
                if(cell.m_Coins.Count > 0)
                {
                    for (int j = cell.m_Coins.Count - 1; j >= 0; j--)
                    {
                        GameData.CoinsMissed++;
                        m_CoinManager.DestroyCoin(cell.m_Coins[j], CoinDestroyReason.RECYCLING_TILE);
                    }
                    cell.m_Coins.Clear();
                }
                if (cell.CarManager != null)
                {
                    
                    cell.CarManager.OnDestroy();
                    cell.CarManager = null;
                }

            }

        }
    }

    /// <summary>
    /// Rebuilds the track from the start tile; DestroyAllCells already clears every coin.
    /// </summary>
    public void RecreateCells()
    {
		DestroyAllCells();
        CreateCells();
	}

    /// <summary>
    /// Rebuilds the track where the player died. The old cells are torn down, and one Run cell is
    /// made at the player's cell position, heading and theme, at ground height. Three forced Run
    /// cells are then queued so the cells straight ahead carry no obstacles. PlayerCurrentCell is
    /// read after the list is cleared; the object stays referenced through GameData.
    /// </summary>
    public void CreateResurrectionCells()
    {
		DestroyAllCells();

		m_ChavManager.DestroyAll();
		
        stCell cell = new stCell(GameData.PlayerCurrentCell.CellPosition, GameData.PlayerCurrentCell.CellDirection, enCellType.Run);
        cell.CellTheme = GameData.PlayerCurrentCell.CellTheme;
        cell.CellPosition.y = 0;
        CreateCellModel(cell);
        m_cells.Add(cell);

		GameData.TileForceSpawnList.Clear();
		GameData.TileForceSpawnList.Add(enCellType.Run);
		GameData.TileForceSpawnList.Add(enCellType.Run);
		GameData.TileForceSpawnList.Add(enCellType.Run);

		// Forced creation skips the player-index check; CreateNextCell builds the chain from the
		// new cell until it reaches MaxCells or an unvisited junction.
		CreateNewCellsIfNeeded(true);

		// Index 1 is the first generated cell in front of the resurrection cell at index 0.
		GameData.PlayerCurrentCell = m_cells[1];
	}

    public void StartNewGame()
    {
        ResetCameraPosition();
        CreatePlayer();
        NMenuManager.Manager.GetMainMenu().hasLaunched = true;

        GameData.GameState = GameState.Playing;

        GameData.hasGotMysteryBoxTokenThisRun = false;
        GameData.hasGotCollectableThisRun = false;

        // Debug builds set both token distances to 0, so a mystery token and a collectable are
        // offered on the first powerup that gets past its checks. Other builds pick 1500 to 2999,
        // since Random.Range with int bounds excludes the maximum.
        if(Debug.isDebugBuild)
        {
            GameData.mysteryTokenDistance = 0;
            GameData.collectableTokenDistance = 0;
        }
        else
        {
            GameData.mysteryTokenDistance = UnityEngine.Random.Range(1500, 3000);
            GameData.collectableTokenDistance = UnityEngine.Random.Range(1500, 3000);
        }
    }

    /// <summary>
    /// Gamemanager -> Run Again
    /// </summary>
    public void RunAgain()
    {
        // Clears coins and cells and zeroes the run distance, so the distance-gated obstacles
        // start locked again. It then rebuilds from the start tile and begins a new run.
        m_CoinManager.DestroyAllCoins();
        DestroyAllCells();
        ResetData();
        CreateCells();
        StartNewGame();

    }

    /// <summary>
    /// Same teardown and rebuild as RunAgain, but it does not start a run. It resets the camera,
    /// unless the new start tile put it into cutscene mode, and plays street ambience.
    /// </summary>
    public void EndGame()
    {
        m_CoinManager.DestroyAllCoins();
        DestroyAllCells();
        ResetData();
        CreateCells();
        ResetCameraPosition();
        AudioManager.PlayAmbientStreet();
    }

    void ResetData()
    {
        GameData.DistanceThisRun = 0;
    }

    /// <summary>
    /// Fixed menu camera pose. It is skipped in cutscene mode because Update then places the camera
    /// from the start tile's trail.
    /// </summary>
    void ResetCameraPosition()
    {
        if (!GameData.IsCameraInCutscene)
        {
            Camera.main.transform.position = new Vector3(-0.1f, 0.1f, 3f);
            Camera.main.transform.rotation = Quaternion.Euler(10f, 171f, 0);
        }
    }

    /// <summary>
    /// Extends the track once the player is at or past the middle of m_cells and PlayerTimer is
    /// above 0.5, or at once when forced. Example: with 12 cells and the player at index 6, 6 &gt;=
    /// 12 / 2 triggers. If the player's cell is not in the list, IndexOf returns -1 and only a
    /// forced call builds.
    /// </summary>
    void CreateNewCellsIfNeeded(bool ForceCreate)
    {
        if ((m_cells.IndexOf(GameData.PlayerCurrentCell) >= m_cells.Count / 2 && GameData.PlayerTimer > 0.5f) || ForceCreate)
        {
            // CreateNextCell appends the new cells, so everything from startCount on belongs to
            // this batch. Obstacles, powerups and coins are decided only after the whole chain
            // exists, because GenerateObstacleForCell needs each cell's neighbours on both sides.
            int startCount = m_cells.Count;
            CreateNextCell(m_cells[startCount - 1], 0);

            for (int i = startCount; i < m_cells.Count; i++)
            {
                stCell cell = m_cells[i];
                // Forced cells keep their queued type and get no chav bash, obstacle, powerup or
                // coins here; only their model is built.
                if (!cell.ForcedCellType)
                {
                    CheckForChavBash(cell);
                    if (cell.CellType != enCellType.ChavBash)
                    {
                        // On a forced build, indices 0 to 2 get no obstacle, so the first cells
                        // after a start or resurrection are open. The index check in CreatePowerup
                        // also keeps powerups off them.
                        if (!ForceCreate || i > 2)
                        {
                            GenerateObstacleForCell(cell);
                        }
                        CreatePowerup(cell);
                        CreateCoins(cell);
                    }
                }
                CreateCellModel(cell);
            }

            // Passed cells are recycled only on normal builds. The loop walks down from the
            // player's index, so RemoveAt never shifts a cell it has still to check. Every visited
            // cell other than the current one returns its decorations, powerup meshes, model, car
            // manager and cables, and is then removed.
            if (!ForceCreate)
            {
                for (int i = m_cells.IndexOf(GameData.PlayerCurrentCell); i >= 0; i--)
                {
                    if (m_cells[i].Visited && GameData.PlayerCurrentCell != m_cells[i])
                    {
                        for (int k = m_cells[i].m_deco.Count - 1; k >= 0; k--)
                        {
                            PoolingManager.Recycle(m_cells[i].m_deco[k]);
                        }
                        m_cells[i].m_deco.Clear();
                        // The coin list is only emptied here: in Update, ApplyCellDistanceCulling
                        // runs first and has already destroyed the coins of such cells.
                        m_cells[i].m_Coins.Clear();

                        for (int k = m_cells[i].m_Powerups.Count - 1; k >= 0; k--)
                        {
                            PoolingManager.Recycle(m_cells[i].m_Powerups[k].mesh);
                        }
                        m_cells[i].m_Powerups.Clear();

                        PoolingManager.Recycle(m_cells[i].CellModel);

                        if (m_cells[i].CarManager != null)
                        {
                            m_cells[i].CarManager.OnDestroy();
                            m_cells[i].CarManager = null;
                        }

                        if (m_cells[i].m_Cables.Count > 0)
                        {
                            for (int k = m_cells[i].m_Cables.Count - 1; k >= 0; k--)
                            {
                                PoolingManager.Recycle(m_cells[i].m_Cables[k].gameObject);
                            }
                        }

                        m_cells.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A generated cell becomes a chav bash tile only when the cooldown is over, tiles remain in
    /// the current batch, and the cell from GetNeighbour is a Run or chav bash cell that is not a
    /// corner. Each converted cell uses up one tile of the batch and gets 1 to 4 chavs. The last
    /// one starts a 20-second cooldown.
    /// </summary>
    void CheckForChavBash(stCell cell)
    {
        if (GameData.ChavTimeUntilAvailable <= 0f)
        {
            if (cell.GetNeighbour().CellType == enCellType.ChavBash || cell.GetNeighbour().CellType == enCellType.Run)
            {
                if (!cell.GetNeighbour().IsCorner() && GameData.ChavTilesRemaining > 0)
                {
                    cell.CellType = enCellType.ChavBash;
                    GameData.ChavTilesRemaining--;
                    SpawnChavs(cell);

                    if (GameData.ChavTilesRemaining <= 0)
                    {
                        GameData.ChavTimeUntilAvailable = 20f;
                    }
                }
            }
        }
    }

    void SpawnChavs(stCell cell)
    {
        SpawnChavs(cell, UnityEngine.Random.Range(1, 5));
    }

    /// <summary>
    /// Each chav receives its index, 0 up to num - 1.
    /// </summary>
    void SpawnChavs(stCell cell, int num)
    {
        for (int i = 0; i < num; i++)
        {
            m_ChavManager.AddChav(cell, i);
        }
    }

    /// <summary>
    /// Converts fractions of the screen to pixels; for example, tx 0.25 on a 1920-wide screen gives
    /// x 480.
    /// </summary>
    public static UnityEngine.Rect screenRect(float tx, float ty, float tw, float th)
    {
        float x = tx * Screen.width;
        float y = ty * Screen.height;
        float w = tw * Screen.width;
        float h = th * Screen.height;
        return new UnityEngine.Rect(x, y, w, h);
    }

    void CreatePlayer()
    {
        m_GamePlayer.CreatePlayer();
    }

    /// <summary>
    /// Empties the track. Walking from the end, it returns each cell's decorations, powerup meshes
    /// and model to the pool, disposes its car manager and removes the cell, then replaces the list
    /// with a new one. DestroyAllCoins and KillLetter are called once per cell, and not at all when
    /// the list is already empty.
    /// </summary>
    void DestroyAllCells()
    {
        for (int i = m_cells.Count - 1; i >= 0; i--)
        {
            if (m_cells[i].m_deco.Count > 0)
            {
                for (int k = m_cells[i].m_deco.Count - 1; k >= 0; k--)
                {
                    PoolingManager.Recycle(m_cells[i].m_deco[k]);
                }
                m_cells[i].m_deco.Clear();
            }

            m_CoinManager.DestroyAllCoins();

            if (m_cells[i].m_Powerups.Count > 0)
            {
                for (int k = m_cells[i].m_Powerups.Count - 1; k >= 0; k--)
                {
                    PoolingManager.Recycle(m_cells[i].m_Powerups[k].mesh);
                }
            }

            PoolingManager.Recycle(m_cells[i].CellModel);

            if (m_cells[i].CarManager != null)
            {

                m_cells[i].CarManager.OnDestroy();
                m_cells[i].CarManager = null;
            }

            DailyTaskManager.Manager.KillLetter();
            m_cells.RemoveAt(i);
        }
        m_cells.Clear();
        m_cells = new List<stCell>();
    }

    /// <summary>
    /// Actual StartTile, CreatesStarting Model , and cells
    /// </summary>
    void CreateCells()
    {
        m_CoinManager.SetActiveSkinPack();
        // Each new track starts in the India theme, which matches the skybox set below;
        // CreateNextCell copies GameData.CurrentTheme into every new cell.
        GameData.CurrentTheme = enCellTheme.IndiaPack;
        GameData.ThemeChangeTimer = 30f;

        // The start cell sits at the origin heading north, and the instantiated start tile, not a
        // pooled tile, becomes its model.
        stCell cell = new stCell(Vector3.zero, enCellDir.North, enCellType.Run);
        cell.CellPosition.y = 0;
        m_cells.Add(cell);

        m_CutsceneTile = (GameObject)Instantiate(m_StartTile, cell.CellPosition, Quaternion.identity);
        m_CameraTrail = m_CutsceneTile.GetComponentInChildren<CameraAttachment>();
        m_CutsceneTileAnimationObject = m_CutsceneTile.GetComponentInChildren<CutsceneAnimationObject>().gameObject;
        // Cutscene mode is entered only if the start tile has a CameraAttachment. Idle is set to
        // play once so Update can detect its end and cross-fade it again.
        if (m_CameraTrail != null)
        {
            if (m_CutsceneTileAnimationObject == null)
            {
                AVDebug.LogError("Animation Object NULL!!");
            }
            m_CutsceneTileAnimationObject.animation["idle"].wrapMode = WrapMode.Once;
            m_CutsceneTileAnimationObject.animation.Play("idle");
            m_HasPlayedCutscene = false;
            GameData.IsCameraInCutscene = true;
            GameData.IsCutscenePlaying = true;
        }

        // When FinishedTutorial is missing or 0, the tutorial tile sequence is queued, so the
        // first generated cells follow GameConstants.TutorialCells exactly.
        if (PlayerPrefs.GetInt("FinishedTutorial", 0) == 0)
        {
            GameData.IsInTutorial = true;
            for (int i = 0; i < GameConstants.TutorialCells.Length; i++){
                GameData.TileForceSpawnList.Add(GameConstants.TutorialCells[i]);
            }
        }

        RenderSettings.skybox = IndiaPack.SkyboxMaterial;

        m_CutsceneTile.transform.parent = this.transform;
        cell.CellModel = m_CutsceneTile;

        // Forced, so the first chain is built without waiting for the player's position.
        CreateNewCellsIfNeeded(true);
    }

    /// <summary>
    /// Only non-forced Run cells whose neighbours are linked on both sides along their heading get
    /// an obstacle. As a result, corner cells (linked on a side) and the last cell of each batch
    /// (no successor yet) stay plain.
    /// </summary>
    void GenerateObstacleForCell(stCell cell)
    {
        if (cell.CellType != enCellType.Run)
        {
            return;
        }
        if (cell.ForcedCellType)
        {
            return;
        }
        if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South)
        {
            if (cell.NeighbourN == null || cell.NeighbourS == null)
            {
                return;
            }
        }
        else if (cell.CellDirection == enCellDir.East || cell.CellDirection == enCellDir.West)
        {
            if (cell.NeighbourE == null || cell.NeighbourW == null)
            {
                return;
            }
        }

        // One uniform roll picks a band, checked from the highest down; a band whose distance gate
        // is not met falls through to the next. Example: 0.75, with the distance still below the
        // ledge, duck-jump and duck thresholds, skips all three and becomes a jump gap at > 0.35.
        // A roll of 0.1 or less leaves the cell a plain Run.
        float cellOutcome = UnityEngine.Random.Range(0f, 1f);
        
        // About 1% of eligible cells past distance 6000 queue a fixed 13-tile sequence of
        // alternating corners that ends in a jump gap, at most once per 20 seconds. This cell
        // itself stays Run.
        if (cellOutcome > 0.99f && GameData.DistanceThisRun > 6000 && m_TimeSinceDickMoveTiles > 20f)
        {
            GameData.TileForceSpawnList.Add(enCellType.Run);
            GameData.TileForceSpawnList.Add(enCellType.Run);
            GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
            GameData.TileForceSpawnList.Add(enCellType.Run);
            GameData.TileForceSpawnList.Add(enCellType.CornerRight);
            GameData.TileForceSpawnList.Add(enCellType.Run);
            GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
            GameData.TileForceSpawnList.Add(enCellType.CornerRight);
            GameData.TileForceSpawnList.Add(enCellType.CornerLeft);
            GameData.TileForceSpawnList.Add(enCellType.CornerRight);
            GameData.TileForceSpawnList.Add(enCellType.JumpGap);
            GameData.TileForceSpawnList.Add(enCellType.Run);
            GameData.TileForceSpawnList.Add(enCellType.Run);
            m_TimeSinceDickMoveTiles = 0;
            return;
        }

        // While the dinosaur cooldown is running, a roll above 0.8 falls through and is handled by
        // the ledge band below.
        if (cellOutcome > 0.8f && GameData.DistanceThisRun >= GameConstants.DistanceUntilDinosaurCells)
        {
            if (timeUntilDinosaurAvailable <= 0)
            {
                timeUntilDinosaurAvailable = 25f;
                cell.CellType = enCellType.NonJump;
                return;
            }
        }
        

        if (cellOutcome > 0.7f && GameData.DistanceThisRun >= GameConstants.DistanceUntilLeftRightCells)
        {
            CreateNarrowObstacle(cell);

            // Past the hard-ledge distance, this may also queue 3 to 7 random ledge cells to
            // follow this one.
            if (GameData.DistanceThisRun >= GameConstants.DistanceUntilHardLeftRightCells && UnityEngine.Random.Range(0f, 1f) <= GameConstants.ChanceOfHardLeftRightCell)
            {
                for (int i = 0; i < UnityEngine.Random.Range(3, 8); i++)
                {
                    GameData.TileForceSpawnList.Add(UnityEngine.Random.Range(0f, 1f) > 0.5f ? enCellType.LedgeLeft : enCellType.LedgeRight);
                }
            }
            return;
        }

        if (cellOutcome > 0.65f && GameData.DistanceThisRun >= GameConstants.DistanceUntilSlideJumpCells)
        {
            CreateDuckJumpObstacle(cell);
            return;
        }

        if(cellOutcome > 0.5f && GameData.DistanceThisRun >= GameConstants.DistanceUntilSlideCells)
        {
            CreateDuckObstacle(cell);
            return;
        }

        if (cellOutcome > 0.35f)
        {
            CreateBrokenObstacle(cell);
            return;
        }

        if (cellOutcome > 0.1f)
        {
            CreateJumpObstacle(cell);
            return;
        }
     
    }

    void CreateBrokenObstacle(stCell cell)
    {
        cell.CellType = enCellType.JumpGap;
    }

    /// <summary>
    /// Either ledge side with equal chance.
    /// </summary>
    void CreateNarrowObstacle(stCell cell)
    {
        cell.CellType = UnityEngine.Random.Range(0f, 1f) >= 0.5f ? enCellType.LedgeLeft : enCellType.LedgeRight;
    }

    void CreateJumpObstacle(stCell cell)
    {
        cell.CellType = enCellType.JumpObstacle;
        cell.CellPosition.y = 0f;
    }

    /// <summary>
    /// While any speed or invincibility effect is active, the cell is left as a plain Run and gets
    /// no duck obstacle.
    /// </summary>
    void CreateDuckObstacle(stCell cell)
    {
        if (GameData.IsBoosting || GameData.IsInvincible || GameData.IsSprinting || GameData.IsSuperBoosting)
        {
            return;
        }

        cell.CellType = enCellType.DuckObstacle;
    }

    void CreateDuckJumpObstacle(stCell cell)
    {
        cell.CellType = enCellType.DuckJump;
    }

    /// <summary>
    /// Places at most one pickup per cell. There is none while boosting or on duck and dinosaur
    /// cells. Otherwise the chance is PowerupChance plus PowerupChanceIncrease; for example, 0.1 +
    /// 0.05 passes when the roll exceeds 0.85. The cell must also be past index 2 and not a corner.
    /// </summary>
    void CreatePowerup(stCell cell)
    {
        if (GameData.IsBoosting || GameData.IsSuperBoosting)
        {
            return;
        }

        if (cell.CellType == enCellType.DuckObstacle || cell.CellType == enCellType.NonJump)
        {
            return;
        }

        if (UnityEngine.Random.Range(0f, 1f) > (1f - (GameConstants.PowerupChance + PlayerData.PowerupChanceIncrease)) 
            && m_cells.IndexOf(cell) > 2 
            && !cell.IsCorner())
        {
            float xOffset = 0f;
            float zOffset = 0f;
            // On ledge cells the pickup is shifted sideways by TiltRange, and the sign flips with
            // heading so the side stays relative to the direction of travel. For example,
            // LedgeLeft uses -x heading north and +x heading south.
            if (cell.CellType == enCellType.LedgeLeft || cell.CellType == enCellType.LedgeRight)
            {
                switch (cell.CellDirection)
                {
                    case enCellDir.North:
                        xOffset = cell.CellType == enCellType.LedgeLeft ? -GameConstants.TiltRange : GameConstants.TiltRange;
                        break;
                    case enCellDir.East:
                        zOffset = cell.CellType == enCellType.LedgeLeft ? GameConstants.TiltRange : -GameConstants.TiltRange;
                        break;
                    case enCellDir.South:
                        xOffset = cell.CellType == enCellType.LedgeLeft ? GameConstants.TiltRange : -GameConstants.TiltRange;
                        break;
                    case enCellDir.West:
                        zOffset = cell.CellType == enCellType.LedgeLeft ? -GameConstants.TiltRange : GameConstants.TiltRange;
                        break;
                }
            }

            Vector3 spawnPos = cell.CellPosition + new Vector3(xOffset, GameConstants.PowerupHeight, zOffset);

            // Order of precedence: daily task letters replace every other pickup while letters are
            // spawning. Next, outside the tutorial, comes a mystery token or a collectable once
            // the run distance reaches its threshold. Only then are the weighted random pickups
            // tried.
            if (DailyTaskManager.SpawningLetters)
            {
                if (DailyTaskManager.Manager != null)
                {
                    DailyTaskManager.Manager.SpawnLetter(cell, spawnPos);
                }
            }
            else
            {
                if (!GameData.IsInTutorial)
                {
                    // Each token pushes its threshold on by 1500 to 1999, so the next offer needs
                    // more distance.
                    if(!GameData.hasGotMysteryBoxTokenThisRun && GameData.DistanceThisRun >= GameData.mysteryTokenDistance)
                    {
                        GameData.mysteryTokenDistance += UnityEngine.Random.Range(1500, 2000);
                        GameObject pickup = (GameObject)Instantiate(PickupPrefabs.MysteryBoxTokenPrefab, spawnPos, Quaternion.identity);
                        cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.MysteryBoxToken));
                        // m_Powerups and cell.PowerUp each get their own PowerUpObject, but both
                        // wrap the same pickup GameObject; recycling uses the mesh stored in
                        // m_Powerups.
                        cell.PowerUp = new PowerUpObject(pickup, PowerUpType.MysteryBoxToken);
                        return;
                    }

                    if (MenuCollectables.isCollectablesActive && GameData.DistanceThisRun >= GameData.collectableTokenDistance && !NMenuManager.Manager.GetCollectablesMenu().HasUnlocked())
                    {
                        GameData.collectableTokenDistance += UnityEngine.Random.Range(1500, 2000);
                        GameObject pickup = (GameObject)Instantiate(PickupPrefabs.CollectablesCharacterPrefab, spawnPos, Quaternion.identity);
                        cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.CollectablesCharacter));
                        cell.PowerUp = new PowerUpObject(pickup, PowerUpType.CollectablesCharacter);
                        return;
                    }
                }

                // Bands for the default skin: above 0.8 sand timer, above 0.6 minus
                // SprintChanceIncrease sprint, above 0.4 invincibility, above 0.2 magnet, anything
                // else coin multiplier. Skin 5 raises these to 0.9, 0.8, 0.75 and 0.5. A band
                // whose upgrade is 0 or whose effect is already active falls through, except the
                // sand timer band, which returns with nothing. Example: 0.7 with Sprint 0 gives
                // invincibility if it is owned.
                float powerUpOutcome = UnityEngine.Random.Range(0f, 1f);

                if (powerUpOutcome > (PlayerData.SkinSelected == 5 ? 0.9f : 0.8f)) //sandtimer
                {
                    if (PlayerData.TimeSlow > 0)
                    {
                        GameObject pickup = (GameObject)Instantiate(PickupPrefabs.SandTimerPrefab, spawnPos, Quaternion.identity);
                        cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.SlowTime));
                        cell.PowerUp = new PowerUpObject(pickup, PowerUpType.SlowTime);
                    }
                    return;
                }

                else if (powerUpOutcome > (PlayerData.SkinSelected == 5 ? 0.8f : 0.6f) - PlayerData.SprintChanceIncrease && PlayerData.Sprint > 0
                    && !GameData.IsSprinting && !GameData.IsInvincible) //sprint
                {
                    GameObject pickup = (GameObject)Instantiate(PickupPrefabs.SprintPrefab, spawnPos, Quaternion.identity);
                    cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.Sprint));
                    cell.PowerUp = new PowerUpObject(pickup, PowerUpType.Sprint);
                }
                else if (powerUpOutcome > (PlayerData.SkinSelected == 5 ? 0.75f : 0.4f) && PlayerData.Invincibility > 0
                    && !GameData.IsSprinting && !GameData.IsInvincible) //invincibility
                {
                    GameObject pickup = (GameObject)Instantiate(PickupPrefabs.InvincibilityPrefab, spawnPos, Quaternion.identity);
                    cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.Invincibility));
                    cell.PowerUp = new PowerUpObject(pickup, PowerUpType.Invincibility);
                }
                else if (powerUpOutcome > (PlayerData.SkinSelected == 5 ? 0.5f : 0.2f) && PlayerData.Magnet > 0) //magnet
                {
                    GameObject pickup = (GameObject)Instantiate(PickupPrefabs.MagnetPrefab, spawnPos, Quaternion.identity);
                    cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.Magnet));
                    cell.PowerUp = new PowerUpObject(pickup, PowerUpType.Magnet);
                }
                else if (powerUpOutcome > 0f && PlayerData.CoinMultiplier > 0) //cm
                {
                    GameObject pickup = (GameObject)Instantiate(PickupPrefabs.CoinMultiplierPrefab, spawnPos, Quaternion.identity);
                    cell.m_Powerups.Add(new PowerUpObject(pickup, PowerUpType.CoinMultiplier));
                    cell.PowerUp = new PowerUpObject(pickup, PowerUpType.CoinMultiplier);
                }
            }
        }
    }

    /// <summary>
    /// Corners never get coins. A roll above CoinSpawnChance places a row. Once CoinsSpawnedThisRun
    /// reaches CoinsSpawnedUntilDiagonal, a row may be dual-lane, which needs the higher dual-lane
    /// count and a non-ledge cell. It may also be diagonal, which needs a cell with no jump,
    /// duck-jump or ledge. Otherwise it is a normal single lane.
    /// </summary>
    void CreateCoins(stCell cell)
    {
        if (cell.IsCorner())
        {
            return;
        }

        if (UnityEngine.Random.Range(0f, 1f) > GameConstants.CoinSpawnChance)
        {

            if (GameCoinManager.CoinsSpawnedThisRun >= GameConstants.CoinsSpawnedUntilDiagonal)
            {
                if (GameCoinManager.CoinsSpawnedThisRun >= GameConstants.CoinsSpawnedUntilDualLanes && UnityEngine.Random.Range(0f, 1f) <= GameConstants.CoinDualLaneChance && cell.CellType != enCellType.LedgeLeft && cell.CellType != enCellType.LedgeRight)
                {
                    CreateCoinsDualLane(cell);
                }
                else if (UnityEngine.Random.Range(0f, 1f) <= GameConstants.CoinDiagonalChance && cell.CellType != enCellType.JumpGap && cell.CellType != enCellType.JumpObstacle && cell.CellType != enCellType.DuckJump && cell.CellType != enCellType.LedgeLeft && cell.CellType != enCellType.LedgeRight)
                {
                    CreateCoinsDiagonal(cell);
                }
                else
                {
                    CreateCoinsNormal(cell);
                }
            }
            else
            {
                CreateCoinsNormal(cell);
            }
        }

    }

    void CreateCoinsNormal(stCell cell)
    {
        // With int arguments this gives -1, 0 or 1, a lane index that CreateCoinsInLane scales by
        // CoinWidth.
        float lane = UnityEngine.Random.Range(-1, 2);

        // Ledge cells override the lane and use the same side as the powerup offset in
        // CreatePowerup, mirrored for south and east headings.
        if (cell.CellType == enCellType.LedgeLeft)
        {
            if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.West)
            {
                lane = -1f;
            }
            else
            {
                lane = 1f;
            }
        }
        if (cell.CellType == enCellType.LedgeRight)
        {
            if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.West)
            {
                lane = 1f;
            }
            else
            {
                lane = -1f;
            }
        }

        // Jump gaps and jump obstacles always arc the coins, duck-jump cells do so half the time,
        // and every other cell lays them flat.
        bool jump = false;
        if (cell.CellType == enCellType.JumpGap || cell.CellType == enCellType.JumpObstacle)
        {
            jump = true;
        }
        else if (cell.CellType == enCellType.DuckJump)
        {
            jump = UnityEngine.Random.Range(0f, 1f) >= 0.5f;
        }
        else
        {
            jump = false;
        }

            CreateCoinsInLane(cell, lane, lane, GameConstants.CoinNumberPerSpawn, jump);  
    }

    void CreateCoinsDiagonal(stCell cell)
    {
        // The diagonal sweeps from lane 1 toward -1 or from -1 toward 1, with equal odds.
        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            CreateCoinsInLane(cell, 1f, -1f, GameConstants.CoinNumberPerDiagonalSpawn, false);
        }
        else
        {
            CreateCoinsInLane(cell, -1f, 1f, GameConstants.CoinNumberPerDiagonalSpawn, false);
        }
    }

    void CreateCoinsDualLane(stCell cell)
    {
        float lane1 = UnityEngine.Random.Range(-1, 2);
        float lane2 = UnityEngine.Random.Range(-1, 2);
        // Makes the two rows differ: on a match, -1 or 0 moves the second row to 1, and 1 moves it
        // to -1. For example, 0 and 0 give lanes 0 and 1.
        if (lane1 == lane2)
        {
            if (lane2 == -1)
            {
                lane2 = 1;
            }
            else if (lane2 == 0)
            {
                lane2 = 1;
            }
            else
            {
                lane2 = -1;
            }
        }

        // Each row arcs at random on its own, but jump cells make both arc and duck or dinosaur
        // cells make both flat.
        bool jump = UnityEngine.Random.Range(0f, 1f) >= 0.5f;
        bool jump2 = UnityEngine.Random.Range(0f, 1f) >= 0.5f;


        if (cell.CellType == enCellType.JumpGap || cell.CellType == enCellType.JumpObstacle)
        {
            jump = jump2 = true;
        }
        else if (cell.CellType == enCellType.DuckObstacle || cell.CellType == enCellType.NonJump)
        {
            jump = jump2 = false;
        }

        CreateCoinsInLane(cell, lane1, lane1, jump ? GameConstants.CoinNumberPerLaneSpawn : GameConstants.CoinNumberPerLaneSpawn, jump);
        CreateCoinsInLane(cell, lane2, lane2, jump2 ? GameConstants.CoinNumberPerLaneSpawn : GameConstants.CoinNumberPerLaneSpawn, jump2);
    }

    /// <summary>
    /// Spreads coins evenly from 30% toward 70% of the cell length, with one coin fewer past
    /// distance 6000 and two fewer past 8500. Each step adds 0.4 / coinsToSpawn to k, and (k * 6) -
    /// 3 turns k into an offset along the heading: 0.3 gives -1.2 and 0.7 gives +1.2 from the cell
    /// centre. For example, 4 coins step k by 0.1, which places them 0.6 apart.
    /// </summary>
    void CreateCoinsInLane(stCell cell, float startLane, float endLane, float coinsToSpawn, bool jump)
    {
       if(GameData.DistanceThisRun > 6000)
       {
           coinsToSpawn--;
       }
       if(GameData.DistanceThisRun > 8500)
       {
           coinsToSpawn--;
       }

        float min = 0.3f;
        float max = 0.7f;
        float range = max - min;

        float lengthPer = ((range) / coinsToSpawn);

        float lanePer = 1f / coinsToSpawn;

        int j = 0;
        
        for (float k = min; k < max; k+=lengthPer)
        {
            Vector3 pos = cell.CellPosition;
            pos.y = GameConstants.CoinHeight;

            float cellLength = (k * 6f) - 3f;
            switch (cell.CellDirection)
            {
                case enCellDir.North:
                    pos.z += cellLength;
                    break;
                case enCellDir.South:
                    pos.z -= cellLength;
                    break;
                case enCellDir.East:
                    pos.x += cellLength;
                    break;
                case enCellDir.West:
                    pos.x -= cellLength;
                    break;
            }

            if (jump)
            {
                // The third argument is passed as the formula's max, so the arc's span grows with
                // PlayerRunSpeed.
                pos.y += JumpGapCoinHeightFormula(k, min, max * GameData.PlayerRunSpeed * 2);
            }

            // Any arc value that would put a coin below CoinHeight is clamped up to it.
            if (pos.y < GameConstants.CoinHeight)
            {
                pos.y = GameConstants.CoinHeight;
            }

            // The lateral offset lerps from startLane to endLane by j / coinsToSpawn and is scaled
            // by CoinWidth, across the axis perpendicular to travel. Equal lanes give a straight
            // row; opposite lanes give a diagonal that ends short of endLane, at (n - 1) / n of
            // the way.
            Vector3 lanePosition = Vector3.zero;
            if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South)
            {
                lanePosition.x = Mathf.Lerp(startLane, endLane, lanePer * j) * GameConstants.CoinWidth;
            }
            if (cell.CellDirection == enCellDir.East || cell.CellDirection == enCellDir.West)
            {
                lanePosition.z = Mathf.Lerp(startLane, endLane, lanePer * j) * GameConstants.CoinWidth;
            }

            // SpawnCoin may return null. The slot is then skipped, but j still advances so the
            // remaining coins keep their lane positions.
            Coin coin = m_CoinManager.SpawnCoin(pos + lanePosition);

            if (coin != null)
            {
                cell.m_Coins.Add(coin);
                coin.CurrentCell = cell;
            }

            j++;
        }
    }

    /// <summary>
    /// Takes the fraction of the way k lies between min and max, multiplies it by
    /// CoinSinMultiplier, passes it through sine and scales the result by CoinHeightMultiplier. A
    /// larger max means the coins cover less of the sine curve.
    /// </summary>
    float JumpGapCoinHeightFormula(float k, float min, float max)
    {
        return Mathf.Sin(((k - min) / (max - min)) * GameConstants.CoinSinMultiplier) * GameConstants.CoinHeightMultiplier;
    }

    /// <summary>
    /// Appends one cell after previous, then recurses with cellCount + 1. It stops once MaxCells
    /// cells have been added in this chain, or when it reaches an unvisited junction. The type is
    /// taken from the head of TileForceSpawnList if it has entries, otherwise Run; CornerLeft and
    /// CornerRight become Corner with a forced turn of -1 or 1.
    /// </summary>
    bool CreateNextCell(stCell previous, int cellCount)
    {

        if (cellCount == GameConstants.MaxCells)
        {
            return false;
        }
        // An unvisited junction (secondary direction set) stops the chain, so nothing is built
        // beyond it while it stays unvisited.
        if (previous.Visited == false)
        {
            if (previous.CellDirectionSecondary != enCellDir.None)
            {
                return false;
            }
        }
        stCell newCell;
        enCellType newCellType = enCellType.Run;
        bool spawnedForced = false;
        if (GameData.TileForceSpawnList.Count > 0)
        {
            newCellType = GameData.TileForceSpawnList[0];
            GameData.TileForceSpawnList.RemoveAt(0);
            spawnedForced = true;
        }
        int forceCorner = 0;
        if (newCellType == enCellType.CornerLeft)
        {
            forceCorner = -1;
            newCellType = enCellType.Corner;
        }
        if (newCellType == enCellType.CornerRight)
        {
            forceCorner = 1;
            newCellType = enCellType.Corner;
            
        }

        newCell = new stCell(Vector3.zero, enCellDir.North, newCellType);
        newCell.ForcedCellType = spawnedForced;

        stCell previousCell = previous;
        Vector3 newPosition = previousCell.CellPosition;
        newCell.CellTheme = GameData.CurrentTheme;

        if (changedThemeSkybox)
        {
            if (GameData.CurrentTheme == enCellTheme.Rome)
            {
                RenderSettings.skybox = RomePack.SkyboxMaterial;
            }
            if (GameData.CurrentTheme == enCellTheme.NewYork)
            {
                RenderSettings.skybox = NewYorkPack.SkyboxMaterial;
            }
            if (GameData.CurrentTheme == enCellTheme.Hollywood)
            {
                RenderSettings.skybox = IndiaPack.SkyboxMaterial;
            }
            changedThemeSkybox = false;

        }

        // The new cell sits CellSpacing ahead of previous along previous's heading and starts with
        // the same heading. A corner later changes only the heading, not the position.
        switch (previousCell.CellDirection) //creaate new one based off previous.
        {
            case enCellDir.North:
                newPosition.z += GameConstants.CellSpacing;
                break;
            case enCellDir.South:
                newPosition.z -= GameConstants.CellSpacing;
                break;
            case enCellDir.East:
                newPosition.x += GameConstants.CellSpacing;
                break;
            case enCellDir.West:
                newPosition.x -= GameConstants.CellSpacing;
                break;
        }

        float outcome = 0f;

        newCell.CellPosition = newPosition;
        newCell.CellDirection = previousCell.CellDirection;

        bool makeCornerCell = false;
        bool changeTheme = false;

        // Queued corners always turn. Random ones need the corner distance, no pending chav tiles,
        // and cellCount above 1 (75% of draws) or above 2 (25%). So the first one or two cells of
        // each chain run straight, and after that 90% of eligible cells turn.
        if (newCell.CellType == enCellType.Corner)
        {
            makeCornerCell = true;
            newCell.CellType = enCellType.Run;
        }
        else
        {
            if (!spawnedForced)
            {
                if (GameData.DistanceThisRun >= GameConstants.DistanceUntilCornerCells && GameData.ChavTilesRemaining <= 0)
                {
                    if (cellCount > (UnityEngine.Random.Range(0F, 1F) > 0.25F ? 1 : 2))
                    {
                        outcome = UnityEngine.Random.Range(0f, 1f);
                        if (outcome > 0.1f)
                        {
                            makeCornerCell = true;
                        }
                    }
                    else
                    {
                        makeCornerCell = false;
                    }

                    // Past the junction distance, once ThemeChangeTimer has run out, a corner
                    // becomes a two-way junction 95% of the time. The timer is reset to 30 whether
                    // or not it does.
                    if (GameData.DistanceThisRun >= GameConstants.DistanceUntilJunctionCells && makeCornerCell && GameData.ThemeChangeTimer <= 0f)
                    {
                        outcome = UnityEngine.Random.Range(0f, 1f);

                        if (outcome > 0.05f)
                        {
                            changeTheme = true;
                        }
                        GameData.ThemeChangeTimer = 30f;

                    }

                }
            }
        }

        // A negative outcome means a left turn. After two turns the same way, the random choice is
        // replaced by the opposite side, and a queued corner overrides both. Example: left then
        // left sets the count to 2, so the next corner goes right and the count restarts at 1.
        if (makeCornerCell) //corner spawn 
        {
            float outcomeCorner = UnityEngine.Random.Range(-1f, 1f);

            if (m_PreviousTurnsInDirection >= 2)
            {
                outcomeCorner = m_PreviousTurnLeft ? 1 : -1;
            }

            if (forceCorner != 0)
            {
                outcomeCorner = forceCorner;
            }

            if (outcomeCorner < 0f)
            {
                if (!m_PreviousTurnLeft)
                {
                    m_PreviousTurnsInDirection = 0;
                }

                m_PreviousTurnsInDirection += 1;
                m_PreviousTurnLeft = true;
            }
            else
            {
                if (m_PreviousTurnLeft)
                {
                    m_PreviousTurnsInDirection = 0;
                }

                m_PreviousTurnsInDirection += 1;
                m_PreviousTurnLeft = false;
            }

            // The mapping turns a negative outcome into a left turn relative to travel, e.g. north
            // to west and east to north. Junction cells take the left heading as primary and the
            // right one as secondary.
            switch (newCell.CellDirection)
            {
                case enCellDir.North:
                    if (changeTheme)
                    {
                        newCell.CellDirection = enCellDir.West;
                        newCell.CellDirectionSecondary = enCellDir.East;
                    }
                    else
                    {
                        newCell.CellDirection = outcomeCorner < 0f ? enCellDir.West : enCellDir.East;
                        newCell.CellDirectionSecondary = enCellDir.None;
                    }
                    break;
                case enCellDir.South:
                    if (changeTheme)
                    {
                        newCell.CellDirection = enCellDir.East;
                        newCell.CellDirectionSecondary = enCellDir.West;
                    }
                    else
                    {
                        newCell.CellDirection = outcomeCorner < 0f ? enCellDir.East : enCellDir.West;
                        newCell.CellDirectionSecondary = enCellDir.None;
                    }
                    break;
                case enCellDir.East:
                    if (changeTheme)
                    {
                        newCell.CellDirection = enCellDir.South;
                        newCell.CellDirectionSecondary = enCellDir.North;
                    }
                    else
                    {
                        newCell.CellDirection = outcomeCorner < 0f ? enCellDir.North : enCellDir.South;
                        newCell.CellDirectionSecondary = enCellDir.None;
                    }
                    break;
                case enCellDir.West:
                    if (changeTheme)
                    {
                        newCell.CellDirection = enCellDir.North;
                        newCell.CellDirectionSecondary = enCellDir.South;
                    }
                    else
                    {
                        newCell.CellDirection = outcomeCorner < 0f ? enCellDir.South : enCellDir.North;
                        newCell.CellDirectionSecondary = enCellDir.None;
                    }
                    break;
            }

        }
        else
        {

            newCell.CellDirectionSecondary = enCellDir.None;
        }

        // Links the pair along previous's heading only: for example, previous heading north gets
        // NeighbourN = new, and new gets NeighbourS = previous. A turned cell therefore has its
        // back link on a side rather than opposite its new heading, which IsStraightCell uses to
        // tell corners from straights.
        if (previousCell.CellDirection == enCellDir.North)
        {
            previousCell.NeighbourN = newCell;
            newCell.NeighbourS = previous;
        }
        if (previousCell.CellDirection == enCellDir.South)
        {
            previousCell.NeighbourS = newCell;
            newCell.NeighbourN = previous;
        }
        if (previousCell.CellDirection == enCellDir.East)
        {
            previousCell.NeighbourE = newCell;
            newCell.NeighbourW = previous;
        }
        if (previousCell.CellDirection == enCellDir.West)
        {
            previousCell.NeighbourW = newCell;
            newCell.NeighbourE = previous;
        }

        // The type here is Run unless it came from the queue, so a ChavBash cell at this point is
        // always a queued one, and it gets four chavs.
        if (newCell.CellType == enCellType.ChavBash)
        {
            SpawnChavs(newCell, 4);
        }

        // A ledge type here can also only come from the queue. CreateNewCellsIfNeeded skips queued
        // cells when placing coins, so their coins are placed now.
        if(newCell.CellType == enCellType.LedgeLeft || newCell.CellType == enCellType.LedgeRight)
        {
            CreateCoins(newCell);
        }

        m_cells.Add(newCell);
		CreateNextCell(newCell, cellCount + 1);
        return true;
    }

    GameObject CreateSceneryForCell(stCell cell, GameObject prefab, Vector3 offset, Quaternion rotation)
    {
        // Pooled scenery is recorded in m_deco so that it is recycled together with its cell.
        GameObject ret = PoolingManager.Create(prefab, cell.CellPosition + offset, rotation);
        cell.m_deco.Add(ret);
        return ret;
    }

    void CreateJumpObstacleModel(stCell cell)
    {
        GameObject prefab = null;
        // Five looks with equal odds. Cola cans and cars build their own tiles and return; the
        // others use a straight tile with the prop turned 180 degrees from the heading.
        int jumpType = UnityEngine.Random.Range(0, 5);
        switch (jumpType)
        {
            case 0:
                prefab = Obstacles.SceneryShitPilePrefab;
                cell.DeathReason = "Smelly!";
                break;
            case 1:
                prefab = Obstacles.SceneryFishyFlapsPrefab;
                cell.DeathReason = "Fishy Flaps";
                break;
            case 2:
                CreateColaCanModel(cell);
                return;
            case 3:
                CreateCarModel(cell);
                return;
            case 4:
                prefab = Obstacles.SceneryAlienShipPrefab;
                cell.DeathReason = "Aliens";
                break;
        }
        // Yaw for each heading: north 0, south 180, east 90, west 270.
        float rot = 0f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }
        CreateStraightStreetModel(cell, new Vector3(0, rot, 0));
        CreateSceneryForCell(cell, prefab, Vector3.zero, Quaternion.Euler(0, rot + 180, 0));
    }

    void CreateCarModel(stCell cell)
    {
        // Each cell gets a fresh GameObject for its car manager. Culling, recycling and
        // DestroyAllCells call its OnDestroy and then drop the reference. The cars run on a
        // crossroad tile.
        cell.CarManager = new GameObject().AddComponent<CarSceneryObjectManager>();
        cell.CarManager.CarMeshPrefab = Obstacles.SceneryYellowCabPrefab;
        cell.CarManager.OnConstruct(7, cell);

        float rot = 0f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }

        CreateCrossroadStreetModel(cell, new Vector3(0, rot, 0));

        cell.DeathReason = "Cars";
    }

    void CreateColaCanModel(stCell cell)
    {
        float rot = 0f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }
        CreateStraightStreetModel(cell, new Vector3(0, rot, 0));
        int colaCanCount = 3;
        // Three cans, spaced one diameter apart across the lane, at -d, 0 and +d.
        float diameter = 0.20250002f;
        for (int i = 0; i < colaCanCount; i++)
        {
            GameObject colaCan = CreateSceneryForCell(cell, Obstacles.SceneryCokeCanPrefab, new Vector3(0, 0f, 0), Quaternion.Euler(0, rot, 0));
            GameSceneryObject scenery = colaCan.GetComponent<GameSceneryObject>();
            // The prefab's own GameSceneryObject is removed and a fresh one added before its
            // fields are set. Object.Destroy takes effect only at the end of the frame.
            UnityEngine.Object.Destroy(scenery);
            scenery = colaCan.AddComponent<GameSceneryObject>();
            if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South)
            {
                scenery.PositionOffset = new Vector3(-diameter + diameter * i, -0.03f, 0);
            }
            else
            {
                scenery.PositionOffset = new Vector3(0, -0.03f, -diameter + diameter * i);
            }
            scenery.CurrentCell = cell;
            scenery.IsMoving = true;
            scenery.IsOnCrossroad = false;
            scenery.OffsetMultiplier = 0.25f;
        }

        cell.DeathReason = "Cola Can";
    }

    /// <summary>
    /// Linear remap of value from one range to another; for example, 5 from 0..10 to 0..100 gives
    /// 50. Values outside the original range extrapolate, and equal original bounds make the scale
    /// a division by zero.
    /// </summary>
    public static float ConvertRange(float originalStart, float originalEnd, float newStart, float newEnd, float value)
    {
        float scale = (newEnd - newStart) / (originalEnd - originalStart);
        return (newStart + ((value - originalStart) * scale));
    }

    void CreateDuckObstacleModel(stCell cell)
    {
        // Picks one of three looks with equal chance. The lorry and the blimp also need 10 seconds
        // since the last of their kind; otherwise, and on the first draw, the clothesline is used.
        int obstacleType = UnityEngine.Random.Range(0, 3);
        if (obstacleType == 1)
        {
            if (m_TimeSinceLorry >= 10f)
            {
                CreateLorryObstacle(cell);
                return;
            }
        }
        else if (obstacleType == 2)
        {
            if (m_TimeSinceBlimp >= 10f)
            {
                CreateBlimpObstacle(cell);
                return;
            }
        }
        CreateClothesLine(cell);
    }

    void CreateLorryObstacle(stCell cell)
    {
        float rot = 0f;

        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }

        cell.DeathSoundEffect = AudioManager.Manager.MetalSmash;

        GranRunThemePack pack = GetThemePackForCell(cell);
        // The lorry and blimp replace the tile itself with the theme's duck tile, so no street
        // model and no scenery points are added.
        cell.CellModel = PoolingManager.Create(pack.DuckTile, cell.CellPosition, Quaternion.Euler(0f, rot + pack.DuckTileROffset, 0f));
        m_TimeSinceLorry = 0;
        cell.DeathReason = "Lorry";
    }

    void CreateBlimpObstacle(stCell cell)
    {
        float rot = 0f;

        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }

        cell.DeathSoundEffect = AudioManager.Manager.BlimpSmash;

        GranRunThemePack pack = GetThemePackForCell(cell);
        cell.CellModel = PoolingManager.Create(pack.DuckTile2, cell.CellPosition, Quaternion.Euler(0f, rot + pack.DuckTile2ROffset, 0f));
        m_TimeSinceBlimp = 0;
        cell.DeathReason = "Blimp";
    }

    void CreateGlassCarriers(stCell cell)
    {
        // The carriers cross a crossroad tile. Headings not matched below, such as west, keep the
        // defaults: spawn yaw 0 and tile yaw 90 + 180.
        Quaternion spawnQuat = Quaternion.Euler(0f, 0, 0);
        float rotation = 90f;
        if (cell.CellDirection == enCellDir.North)
        {
            spawnQuat = Quaternion.Euler(0f, 90, 0);
            rotation = 180;
        }
        if (cell.CellDirection == enCellDir.South)
        {
            spawnQuat = Quaternion.Euler(0f, 270, 0);
            rotation = 0;
        }
        if (cell.CellDirection == enCellDir.East)
        {
            spawnQuat = Quaternion.Euler(0f, 180, 0);
            rotation = 270;
        }

        CreateCrossroadStreetModel(cell, new Vector3(0, rotation + 180, 0));
        GameObject go = CreateSceneryForCell(cell, Obstacles.SceneryGlassCarrierPrefab, new Vector3(0, 0, 0), spawnQuat);
        GameSceneryObject gs = go.AddComponent<GameSceneryObject>();
        gs.CurrentCell = cell;
        gs.IsMoving = true;
        gs.IsOnCrossroad = true;
        gs.OffsetMultiplier = 0.25f;
        gs.PositionOffset = Vector3.zero;

        cell.DeathReason = "Glass Carriers";
    }

    void CreateDuckJumpModel(stCell cell)
    {
        CreateGlassCarriers(cell);
    }

    void CreateClothesLine(stCell cell)
    {
        Vector3[] positionOffset = new Vector3[]
        {
            new Vector3(0, 0.2f, 0),
            new Vector3(0, 0.25f, 0.3f),
            new Vector3(0, 0.35f, 0.15f)
        };
        // For east and west the offsets move from z to x, so the line stays at the same distance
        // along the direction of travel; the prop is placed at positionOffset[1].
        if (cell.CellDirection == enCellDir.East || cell.CellDirection == enCellDir.West)
        {
            positionOffset[1] = new Vector3(0.3f, 0.25f, 0);
            positionOffset[2] = new Vector3(0.15f, 0.35f, 0);
        }
        float rot = 0f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }
        Quaternion localQuat = Quaternion.Euler(0, rot, 0);
        CreateStraightStreetModel(cell, localQuat.eulerAngles);

        CreateSceneryForCell(cell, Obstacles.SceneryClothesLinePrefab, positionOffset[1], Quaternion.Euler(0, rot + 180, 0));
        cell.DeathSoundEffect = AudioManager.Manager.ClothesLineSmash;
    }

    void CreateDinosaur(stCell cell)
    {
        float rot = 0f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.South:
                rot = 180f;
                break;
            case enCellDir.East:
                rot = 90f;
                break;
            case enCellDir.West:
                rot = 270f;
                break;
        }
        CreateStraightStreetModel(cell, new Vector3(0, rot, 0));
        GameObject dinosaur = CreateSceneryForCell(cell, Obstacles.SceneryDinosaurPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, rot, 0));
        GameSceneryObject scenery = dinosaur.AddComponent<GameSceneryObject>();
        scenery.CurrentCell = cell;
        scenery.IsMoving = true;
        scenery.IsOnCrossroad = false;
        // The dinosaur scenery starts in idle and switches to run when activated.
        scenery.AnimationToPlayOnStart = "idle";
        scenery.AnimationToPlayOnActivate = "run";

        cell.DeathReason = "Dinosaur";
    }

    void CreateCellModel(stCell cell)
    {
        // Builds the visible tile from the cell's final type and heading. Obstacle types delegate
        // to their builders; Run cells become a straight, corner or junction tile depending on how
        // they are linked.
        Vector3 roationV3 = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        switch (cell.CellType)
        {
            case enCellType.ChavBash:
                switch (cell.CellDirection)
                {
                    case enCellDir.North:
                        break;
                    case enCellDir.East:
                        rotation = AVUtility.Quaternion90DegreesY;
                        break;
                    case enCellDir.South:
                        rotation = AVUtility.Quaternion180DegreesY;
                        break;
                    case enCellDir.West:
                        rotation = AVUtility.Quaternion270DegreesY;
                        break;
                }
                
                CreateStraightStreetModel(cell, rotation);
                break;
            case enCellType.NonJump:
                CreateDinosaur(cell);
                return;
            case enCellType.JumpObstacle:
                CreateJumpObstacleModel(cell);
                return;
            case enCellType.DuckObstacle:
                CreateDuckObstacleModel(cell);
                return;
            case enCellType.DuckJump:
                CreateGlassCarriers(cell);
                return;
            case enCellType.LedgeLeft:
                CreateLedge(cell, true);
                return;
            case enCellType.LedgeRight:
                CreateLedge(cell, false);
                return;
            case enCellType.JumpGap:
                
                // Gap tiles use their own yaw table: north 180, east 270, west 90, and south stays
                // 0.
                switch (cell.CellDirection)
                {
                    case enCellDir.North:
                        roationV3 = new Vector3(0, 180f, 0);
                        break;
                    case enCellDir.East:
                        roationV3 = new Vector3(0, 270f, 0);
                        break;
                    case enCellDir.West:
                        roationV3 = new Vector3(0, 90f, 0);
                        break;
                }
                CreateBrokenStreetModel(cell, roationV3);
                return;
            case enCellType.Run:
                
                if (IsStraightCell(cell))
                {
                    switch (cell.CellDirection)
                    {
                        case enCellDir.North:
                            break;
                        case enCellDir.East:
                            rotation = AVUtility.Quaternion90DegreesY;
                            break;
                        case enCellDir.South:
                            rotation = AVUtility.Quaternion180DegreesY;
                            break;
                        case enCellDir.West:
                            rotation = AVUtility.Quaternion270DegreesY;
                            break;
                    }
                    
                    CreateStraightStreetModel(cell, rotation);
                    cell.DeathReason = "Run";
                }
                else if (cell.CellDirectionSecondary == enCellDir.None)
                {
                    bool invert = false;
                    CreateCornerStreetModel(cell, new Vector3(0, GetCornerCellRotation(cell, out invert), 0), invert);
                    cell.DeathReason = "Corner";
                }
                else
                {
                    CreateJunctionStreetModel(cell, new Vector3(0, GetJunctionCellRotation(cell), 0));
                    cell.DeathReason = "Junction";
                }
                break;
        }
    }

    /// <summary>
    /// A cell is straight when its back link is opposite its heading, e.g. heading north with
    /// NeighbourS set. After a turn the back link is on a side, so this returns false.
    /// </summary>
    bool IsStraightCell(stCell cell)
    {
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                if (cell.NeighbourS != null)
                {
                    return true;
                }
                break;
            case enCellDir.East:
                if (cell.NeighbourW != null)
                {
                    return true;
                }
                break;
            case enCellDir.South:
                if (cell.NeighbourN != null)
                {
                    return true;
                }
                break;
            case enCellDir.West:
                if (cell.NeighbourE != null)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Works from the side the cell was entered. Example: a cell heading north with NeighbourW set
    /// was reached heading east and turned left, giving yaw 270 and the left tile. Without
    /// NeighbourW it was reached heading west and turned right, giving 90 and the right tile.
    /// </summary>
    float GetCornerCellRotation(stCell cell, out bool left)
    {
        if (cell.CellDirection == enCellDir.North)
        {
            if (cell.NeighbourW != null)
            {
                left = true;
                return 270;
            }
            left = false;
            return 90;
        }
        if (cell.CellDirection == enCellDir.East)
        {
            if (cell.NeighbourS != null)
            {
                left = false;
                return 180;
            }
            left = true;
            return 0;
        }
        if (cell.CellDirection == enCellDir.South)
        {
            if (cell.NeighbourW != null)
            {
                left = false;
                return 270;
            }
            left = true;
            return 90;
        }
        if (cell.CellDirection == enCellDir.West)
        {
            if (cell.NeighbourS != null)
            {
                left = true;
                return 180;
            }
            left = false;
            return 0;
        }
        left = false;
        return 0;
    }

    /// <summary>
    /// Same yaw choice as GetCornerCellRotation but without the side flag, since a junction's
    /// primary heading is the left turn.
    /// </summary>
    float GetJunctionCellRotation(stCell cell)
    {
        if (cell.CellDirection == enCellDir.North)
        {
            if (cell.NeighbourW != null)
            {
                return 270;
            }
            return 90;
        }
        if (cell.CellDirection == enCellDir.East)
        {
            if (cell.NeighbourS != null)
            {
                return 180;
            }
            return 0;
        }
        if (cell.CellDirection == enCellDir.South)
        {
            if (cell.NeighbourW != null)
            {
                return 270;
            }
            return 90;
        }
        if (cell.CellDirection == enCellDir.West)
        {
            if (cell.NeighbourS != null)
            {
                return 180;
            }
            return 0;
        }
        return 0;
    }

    void CreateLedge(stCell cell, bool left)
    {
        // The ledge yaw starts at 180, adds the heading's yaw and then the pack's
        // BrokenHalfROffset. A left ledge uses BrokenHalfTile; a right ledge uses
        // BrokenHalfTileLeft.
        float rot = 180f;
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                break;
            case enCellDir.East:
                rot += 90f;
                break;
            case enCellDir.South:
                rot += 180f;
                break;
            case enCellDir.West:
                rot += 270f;
                break;
        }

        GranRunThemePack pack = GetThemePackForCell(cell);
        cell.CellModel = PoolingManager.Create(left ? pack.BrokenHalfTile : pack.BrokenHalfTileLeft, cell.CellPosition, Quaternion.Euler(0f, rot + pack.BrokenHalfROffset, 0f));
                
        GenerateSceneryForTile(cell);
        cell.DeathReason = "Ledge";
    }

    #region Build Cell Types

    void CreateStraightStreetModel(stCell cell, Vector3 rotation)
    {
        CreateStraightStreetModel(cell, Quaternion.Euler(rotation));
    }
    void CreateStraightStreetModel(stCell cell, Quaternion rotation)
    {
        cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).StraightTile, cell.CellPosition, rotation);
        GenerateSceneryForTile(cell);
    }

    void CreateCornerStreetModel(stCell cell, Vector3 rotation)
    {
        // This form always picks the left corner tile.
        CreateCornerStreetModel(cell, rotation, true);
    }
    void CreateCornerStreetModel(stCell cell, Vector3 rotation, bool left)
    {
        GranRunThemePack pack = GetThemePackForCell(cell);
        cell.CellModel = PoolingManager.Create(left ? pack.CornerTile : pack.CornerRightTile, cell.CellPosition, Quaternion.Euler(rotation));
        GenerateSceneryForTile(cell);
    }

    void CreateJunctionStreetModel(stCell cell, Vector3 rotation)
    {
        cell.CellModel = PoolingManager.Create(GetThemePackForCell(cell).JunctionTile, cell.CellPosition, Quaternion.Euler(rotation));
        GenerateSceneryForTile(cell);
    }

    void CreateCrossroadStreetModel(stCell cell, Vector3 rotation)
    {
        GranRunThemePack pack = GetThemePackForCell(cell);
        // The pack's CrossroadROffset is added to the yaw so each theme's crossroad prefab is
        // turned by its own amount.
        cell.CellModel = PoolingManager.Create(pack.CrossroadTile, cell.CellPosition, Quaternion.Euler(rotation.x, rotation.y + pack.CrossroadROffset, rotation.z));
        GenerateSceneryForTile(cell);
    }

		void CreateBrokenStreetModel(stCell cell, Vector3 rotation)
		{
				cell.DeathReason = "Street Gap";
				GranRunThemePack pack = GetThemePackForCell(cell);


				
				
				// The gap tile's yaw includes the pack's BrokenTileRotationOffset.
				cell.CellModel = PoolingManager.Create(pack.BrokenTile, cell.CellPosition, Quaternion.Euler(rotation.x, rotation.y + pack.BrokenTileRotationOffset, rotation.z));
				GenerateSceneryForTile(cell);
		}
    #endregion

    GranRunThemePack GetThemePackForCell(stCell cell)
    {
        switch (cell.CellTheme)
        {
            case enCellTheme.NewYork:
                return NewYorkPack;
            case enCellTheme.Rome:
                return RomePack;
            case enCellTheme.Hollywood:
                return HollywoodPack;
            case enCellTheme.IndiaPack:
                return IndiaPack;
        }
        // Themes not listed fall back to NewYorkPack.
        return NewYorkPack;
    }

    void GenerateSceneryForTile(stCell cell)
    {
        GranRunThemePack pack = GetThemePackForCell(cell);
        
        // Each CellSceneryObject under the new tile is a candidate spot.
        CellSceneryObject[] positions = cell.CellModel.GetComponentsInChildren<CellSceneryObject>();
        foreach (CellSceneryObject point in positions)
        {
            int chance = UnityEngine.Random.Range(0, 100);
            // SpawnChance is a percentage compared with a roll of 0 to 99: 30 spawns on rolls 0 to
            // 29, and 100 always spawns. Spawned props are pooled, placed at the point's transform
            // and added to m_deco.
            if (point.SpawnChance == 100 || chance < point.SpawnChance)
            {
                GameObject prefab = pack.SceneryObjects[UnityEngine.Random.Range(0, pack.SceneryObjects.Length)];
                cell.m_deco.Add(PoolingManager.Create(prefab, point.transform.position, point.transform.rotation));
            }
        }
    }
}
