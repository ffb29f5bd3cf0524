/*
 * Builds and refreshes the 3D play field: level environment models and particles, the pit and
 * stove facility models, one station model per player slot with its status icons and effects, and
 * the progress overlays on the global menu buttons. setFieldRoot must run first, because it
 * resolves the scene objects and creates the collections that every other method reads.
 * createLevelLayout clears and regenerates the environment and places the station bases.
 * displayStationGrid then instantiates a model per slot, and updateStationGrid brings each model
 * in line with its StationV3 state before refreshing the facilities. stationList and
 * stationObjList are keyed by the same slot index. The hell gate controller's pause state and two
 * player settings decide whether animations and background particles run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldRootV3Script : MonoBehaviour {
	private GameV3 game;

	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;
	/// <summary>
	/// Set in setFieldRoot and looked up again by name in PlayProgressAnimation and doStationOutput
	/// if it is null; its isPaused and getSpeed values drive animation and particle decisions
	/// throughout.
	/// </summary>
	private HellGateV3ProtoController hellGateController;

	public Object baseStationObj;//Station Base Prefab
	public Object baseStationModelObj;//Station Model Prefab

	/// <summary>
	/// Slot index to the player's StationSlotV3, rebuilt by displayStationGrid from
	/// player.getStationSlotList; most methods index this and stationObjList with the same key, so
	/// both must hold the same keys.
	/// </summary>
	private Dictionary<int, StationSlotV3> stationList;
	/// <summary>
	/// Slot index to the station model instantiated from baseStationModelObj under
	/// StationBase_&lt;index&gt;/ColumnRoot/Root; its ModelRoot, InfoRoot, MenuRoot and particle
	/// children are found by name.
	/// </summary>
	private Dictionary<int, GameObject> stationObjList;

	/// <summary>
	/// Slot indices whose Sinner_particle trail tween is running; animatePitSinner enqueues and the
	/// tween callback endSinnerParticleTrail dequeues, so callbacks are matched to slots in start
	/// order.
	/// </summary>
	private Queue<int> trailQueue;

	public GameObject stageRoot;
	/// <summary>
	/// Particle systems that the pause, unpause and clearEnvironment code act on; pitParticles is
	/// re-added as the first entry after every clear and is never destroyed by it.
	/// </summary>
	private List<ParticleSystem> worldParticleList;

	/// <summary>
	/// Pit spiral particle root; updatePitDisplay moves and scales it from the pit fill ratio, and
	/// it has a Pit_spiral child.
	/// </summary>
	public ParticleSystem pitParticles;
	/// <summary>
	/// Prefab spawned on the pit once per animatePitSinner call and destroyed again after 1 second.
	/// </summary>
	public Object pitSinnerParticles;


	/// <summary>
	/// Pit object that holds PitModelRoot, InfoRoot, SinnerAdd_particle and Module_particle; the
	/// show*Particles methods find it again by the name ThePit if this reference is null.
	/// </summary>
	public GameObject pitModel;
	/// <summary>
	/// Stove object that holds StoveModelRoot, InfoRoot, StoveAura and Module_particle; found again
	/// by the name Stove if this reference is null.
	/// </summary>
	public GameObject stoveModel;
	/// <summary>
	/// Parent of every WORLD and PARTICLE environment asset; clearEnvironment empties it
	/// completely.
	/// </summary>
	public GameObject environmentRoot;

	/// <summary>
	/// Station menu that is currently open; closeStationMenu reads the slot from its
	/// MenuObj_&lt;index&gt; name and then nulls this field.
	/// </summary>
	private GameObject stationMenuObj;
	/// <summary>
	/// Menu that is closing, kept here until its close tween calls destroyStationMenuObj.
	/// </summary>
	private GameObject stationMenuDestroyObj;

	/// <summary>
	/// Handles to the running PlayProgressAnimation coroutines for the stove and lab buttons, so a
	/// new tick or forceGlobalMenuTimer can stop the old one; each coroutine sets its own handle
	/// back to null when it finishes.
	/// </summary>
	private Coroutine stoveProgAnim;
	private Coroutine labProgAnim;

	private bool maintenanceComplete;

	/// <summary>
	/// Resolves scene objects by the exact GameObject names Game, CommonScreenObject,
	/// AudioController and Panel_HellFieldProtoV3, caches the player and game data from the game,
	/// and resets every per-field collection and coroutine handle.
	/// </summary>
	public void setFieldRoot() {
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		hellGateController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();

		stationList = new Dictionary<int, StationSlotV3>();
		stationObjList = new Dictionary<int, GameObject>();
		trailQueue = new Queue<int>();
		stationMenuObj = null;
		stationMenuDestroyObj = null;

		stoveProgAnim = null;
		labProgAnim = null;

		maintenanceComplete = false;	
		worldParticleList = new List<ParticleSystem>();
		// Seeds the list with the pit particles so the pause and unpause methods cover them even
		// before any environment is generated.
		worldParticleList.Add (pitParticles);
	}

	/// <summary>
	/// Re-reads the cached player that every other method uses; call it whenever game.getPlayer()
	/// may return a different object.
	/// </summary>
	public void updatePlayer() {
		player = game.getPlayer();
	}

	/// <summary>
	/// Rebuilds only the environment particles of the current level after the background effects
	/// setting changes; generateEnvironment already plays or stops BatR_particles from that
	/// setting, and the off branch stops it again together with its children.
	/// </summary>
	public void updateBgParticles() {
		if (checkBgParticlesOn()) {
			CommonAPI.debug ("updateBgParticles ON");
			clearEnvironment (true);
			generateEnvironment (player.getCurrentLevel().getLevelRefId(), true);
		} else {
			CommonAPI.debug ("updateBgParticles OFF");
			clearEnvironment (true);
			generateEnvironment (player.getCurrentLevel().getLevelRefId(), true);
			commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Clear(true);
			commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Stop(true);	
		}
	}

	//only clear particles if needed
	private void clearEnvironment(bool onlyParticles = false) {
		// With onlyParticles false the pit and stove model roots are emptied as well;
		// createLevelLayout uses this to remove the previous level's facility art.
		if (!onlyParticles) {
			Transform pitModelRoot = commonScreenObject.findChild (pitModel, "PitModelRoot");
			// The loop ends only because destroyPrefabImmediate removes the child at once; a
			// deferred destroy would leave childCount above zero and the loop would never exit.
			while (pitModelRoot.childCount != 0) {
				pitModelRoot.GetChild (0).gameObject.name += "_Destroy";
				commonScreenObject.destroyPrefabImmediate (pitModelRoot.GetChild (0).gameObject);
			}

			Transform stoveModelRoot = commonScreenObject.findChild (stoveModel, "StoveModelRoot");
			while (stoveModelRoot.childCount != 0) {
				stoveModelRoot.GetChild (0).gameObject.name += "_Destroy";
				commonScreenObject.destroyPrefabImmediate (stoveModelRoot.GetChild (0).gameObject);
			}
		}

		List<GameObject> particleDestroyList = new List<GameObject>();
		//clear out all the particles in the list
		foreach (ParticleSystem particles in worldParticleList) {
			// Every world particle except the pit's own system, matched by name, is queued for
			// destruction; null entries are skipped because a destroyed Unity object compares
			// equal to null.
			if (particles != null && pitParticles != null && particles.name != pitParticles.name) {
				particleDestroyList.Add(particles.gameObject);
			}
		}
		commonScreenObject.clearPrefabList (particleDestroyList, 0f);
		// The list is reset to the single pit entry, the same state setFieldRoot creates.
		worldParticleList.Clear ();
		worldParticleList.Add (pitParticles);	
		//loop through the environment root
		while (environmentRoot.transform.childCount != 0) {
			// WORLD models and PARTICLE prefabs both sit under environmentRoot, so emptying it
			// removes world models even when onlyParticles is true; generateEnvironment then
			// respawns them in that mode too.
			environmentRoot.transform.GetChild (0).gameObject.name += "_Destroy";
			commonScreenObject.destroyPrefabImmediate (environmentRoot.transform.GetChild (0).gameObject);
		}
	}

	/// <summary>
	/// Reads the level's GameEnvironment rows and dispatches on asset type. PIT and STOVE only
	/// move, scale and rotate the existing facility objects, and are skipped when onlyParticles is
	/// set. WORLD always spawns a model from Models/Stages/&lt;folder&gt;/&lt;asset&gt;. PARTICLE
	/// spawns from Prefabs/V3/SceneParticles only when background effects are on. Any other type is
	/// ignored.
	/// </summary>
	private void generateEnvironment(string aLevelRefId, bool onlyParticles = false) {
		List<GameEnvironment> environmentList = gameData.getGameEnvironmentByLevelRefId (aLevelRefId);
		foreach (GameEnvironment ge in environmentList) {
			switch (ge.getAssetType ()) {
			case "PIT":
				if (!onlyParticles) {
					// Quaternion.Euler turns the stored Euler angles, in degrees, into the local
					// rotation.
					pitModel.transform.localPosition = ge.getAssetPosition ();
					pitModel.transform.localScale = ge.getAssetScale ();
					pitModel.transform.localRotation = Quaternion.Euler (ge.getAssetRotation ());
				}
				break;
			case "STOVE":
				if (!onlyParticles) {
					stoveModel.transform.localPosition = ge.getAssetPosition ();
					stoveModel.transform.localScale = ge.getAssetScale ();
					stoveModel.transform.localRotation = Quaternion.Euler (ge.getAssetRotation ());
				}
				break;
			case "WORLD":
				Transform prefabEnv = commonScreenObject.findChild (environmentRoot, ge.getAssetName ());
				GameObject spawnedModel = commonScreenObject.createPrefab (environmentRoot, ge.getAssetName (), "Models/Stages/" + ge.getFolderName () + "/" + ge.getAssetName (), ge.getAssetPosition (), ge.getAssetScale (), ge.getAssetRotation ());
				// World models can carry their own particle children. With background effects on
				// they join worldParticleList so that pause, unpause and the next clear reach
				// them. Otherwise they are cleared and stopped right after spawning, while the
				// model itself stays.
				foreach (ParticleSystem particles in spawnedModel.GetComponentsInChildren<ParticleSystem>()) {
					if (checkBgParticlesOn ()) {
						worldParticleList.Add (particles);
					} else {
						particles.Clear ();
						particles.Stop ();
					}
				}
				break;
			case "PARTICLE":
				if (checkBgParticlesOn()) {
					GameObject spawnedEnv = commonScreenObject.createPrefab (environmentRoot, ge.getAssetName (), "Prefabs/V3/SceneParticles/" + ge.getAssetName (), ge.getAssetPosition (), ge.getAssetScale (), ge.getAssetRotation ());
					foreach (ParticleSystem particles in spawnedEnv.GetComponentsInChildren<ParticleSystem>()) {
						worldParticleList.Add (particles);
					}
				}
				break;
			}	
		}	

		// BatR_particles sits under stageRoot, outside environmentRoot, so it is toggled here from
		// the setting rather than respawned; the true argument also applies the call to its child
		// systems.
		if (checkBgParticlesOn()) {
			commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Play(true);
		} else {
			commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Clear(true);
			commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Stop(true);	
		}
	}

	/// <summary>
	/// Builds the material name stove-&lt;range level&gt;-&lt;asset material&gt; and loads it from
	/// Models/Stages/Level-&lt;range level&gt;/Materials. For example, range level 2 with asset
	/// material a loads Models/Stages/Level-2/Materials/stove-2-a. Only SkinnedMeshRenderers under
	/// the given object receive it.
	/// </summary>
	public void setStoveMaterial(GameObject stoveObjModel) {
		Facility range = player.getFacilityByFacilityType (FacilityType.Range);
		// This overload takes an asset type and returns the single STOVE row of the current level
		// instead of the full list.
		GameEnvironment envData = gameData.getGameEnvironmentByLevelRefId (player.getCurrentLevel().getLevelRefId(), "STOVE");
		string stoveMatName = envData.getAssetMaterial ();
		//upgrade stove materials to higher levels
		stoveMatName = "stove-" + range.getLevel() + "-" + stoveMatName;
		//Get all renderers under it
		foreach (SkinnedMeshRenderer rends in stoveObjModel.GetComponentsInChildren<SkinnedMeshRenderer>()) {
			rends.material = Resources.Load("Models/Stages/Level-" + range.getLevel() + "/Materials/" + stoveMatName) as Material;
		}
		Vector3 objPos = envData.getAssetPosition ();
	}

	/// <summary>
	/// Replaces the child named stove under StoveModelRoot with the model for the current Range
	/// facility level, applies the matching material and adds a GlowObject. updateCookingProgress
	/// and the pause methods look the model up by the path StoveModelRoot/stove, so the name must
	/// stay stove.
	/// </summary>
	public void upgradeRange() {
		Facility range = player.getFacilityByFacilityType (FacilityType.Range);
		Transform modelRoot = commonScreenObject.findChild (stoveModel, "StoveModelRoot");
		Transform oldStove = commonScreenObject.findChild (modelRoot.gameObject, "stove");

		// The old model is destroyed immediately so that the new one can take the same name
		// without two children matching the lookup.
		if (oldStove != null) {
			commonScreenObject.destroyPrefabImmediate (oldStove.gameObject);
		}

		// Stove art is loaded per facility level, like the pit's.
		GameObject stoveObj = commonScreenObject.createPrefab (modelRoot.gameObject, "stove", "Models/Stages/Level-" + range.getLevel() + "/stove");
		setStoveMaterial (stoveObj);
		stoveObj.AddComponent (typeof(GlowObject));
	}

	/// <summary>
	/// Follows the same replace-by-level flow as upgradeRange for the pit, then scales and lifts
	/// the new model and refreshes the pit status display, whose spiral scaling depends on the pit
	/// level.
	/// </summary>
	public void upgradePit() {
		Facility pit = player.getFacilityByFacilityType (FacilityType.Pit);
		Transform modelRoot = commonScreenObject.findChild (pitModel, "PitModelRoot");
		Transform oldPit = commonScreenObject.findChild (modelRoot.gameObject, "pit");

		if (oldPit != null) {
			commonScreenObject.destroyPrefabImmediate (oldPit.gameObject);
		}

		GameObject pitObj = commonScreenObject.createPrefab (modelRoot.gameObject, "pit", "Models/Stages/Level-" + pit.getLevel() + "/pit");

		// Only level 2 has a scale override here; every other level keeps the scale the prefab was
		// created with.
		switch (pit.getLevel()) {
		case 2:
			pitObj.transform.localScale = new Vector3 (1.15f, 1.15f, 1.15f);
			break;
		}
		// Aligns the tops of the two objects. The offset is the top of the pit object's
		// BoxCollider minus the top of the new model's renderer, both in world bounds, and it is
		// added to the model's local y. For example, a collider top at 5 and a renderer top at 3.5
		// raise the model by 1.5.
		float colliderStationDiff = pitModel.GetComponent<BoxCollider> ().bounds.max.y - pitObj.GetComponent<Renderer> ().bounds.max.y;
		pitObj.transform.localPosition = new Vector3 (0f, pitObj.transform.localPosition.y + colliderStationDiff, 0f);
		setPitMaterial (pitObj);
		pitObj.AddComponent (typeof(GlowObject));
		updatePitDisplay ();
	}

	/// <summary>
	/// Mirrors setStoveMaterial with the name pit-&lt;pit level&gt;-&lt;asset material&gt;, loaded
	/// from Models/Stages/Level-&lt;pit level&gt;/Materials, and applies it to MeshRenderers
	/// instead of SkinnedMeshRenderers.
	/// </summary>
	public void setPitMaterial(GameObject pitObjModel) {
		Facility pit = player.getFacilityByFacilityType (FacilityType.Pit);
		GameEnvironment envData = gameData.getGameEnvironmentByLevelRefId (player.getCurrentLevel().getLevelRefId(), "PIT");
		string pitMatName = envData.getAssetMaterial ();
		//upgrade pit materials to higher levels
		pitMatName = "pit-" + pit.getLevel() + "-" + pitMatName;
		//Get all renderers under it
		foreach (MeshRenderer rends in pitObjModel.GetComponentsInChildren<MeshRenderer>()) {
			rends.material = Resources.Load("Models/Stages/Level-" + pit.getLevel() + "/Materials/" + pitMatName) as Material;
		}
	}

	/// <summary>
	/// Rebuilds the whole layout for a level: the environment and facility models first, then for
	/// each slot from 1 to getSlotCount a StationBase_&lt;i&gt; under Stage/stages is reused or
	/// created and given a column model, and finally the grid controller and the station models are
	/// set up. Player slot keys must fall within this 1-based range for displayStationGrid to find
	/// their bases.
	/// </summary>
	public void createLevelLayout(LevelV3 currLevel) {
		clearEnvironment (false);
		generateEnvironment (currLevel.getLevelRefId (), false);
		for (int i = 1; i <= currLevel.getSlotCount (); i++) {
			// Preset slot positions are in grid units and are scaled to local space by
			// Constants.GRID_SIZE; for example, a preset of (2,0,1) with a grid size of 10 would
			// give (20,0,10).
			Vector3 position = currLevel.getPresetStationPosInSlot (i) * Constants.GRID_SIZE;
			Transform stationBase = commonScreenObject.findChild (stageRoot, "Stage/stages/StationBase_" + i);
			// Bases left from an earlier layout are moved to the new position instead of being
			// recreated.
			if (stationBase != null) {
				stationBase.transform.localPosition = position;
			} else {
				stationBase = commonScreenObject.createPrefab (commonScreenObject.findChild (stageRoot, "Stage/stages").gameObject, "StationBase_" + i, "Prefabs/V3/StationBasePrefab", position, Vector3.one, Vector3.zero).transform;
			}
			
			//Generate Station Columns
			GameObject stationColRoot = commonScreenObject.findChild (stationBase.gameObject, "ColumnRoot/ModelRoot").gameObject;
			// Only the first child is removed, so the column root is expected to hold at most one
			// column model.
			if (stationColRoot.transform.childCount != 0) {
				commonScreenObject.destroyPrefabImmediate (stationColRoot.transform.GetChild (0).gameObject);
			}
			GameObject col = commonScreenObject.createPrefab (stationColRoot, "columns_" + i, "Models/Stages/Level-" + currLevel.getLevelIndex () + "/columns");
			//if no model for column found, use default model
			if (col.GetComponent<Renderer>() == null) {
				commonScreenObject.destroyPrefabImmediate (col);
				col = commonScreenObject.createPrefab (stationColRoot, "columns_" + i, "Models/Stages/Level-" + 1 + "/columns");
			}
			// Column height offset: the base collider top minus the column renderer top, divided
			// by 1.35 before use as local y. For example, a difference of 2.7 gives a local y of
			// 2.
			float colliderStationDiff = stationBase.GetComponent<BoxCollider>().bounds.max.y - col.GetComponent<Renderer>().bounds.max.y;
			col.transform.localPosition = new Vector3 (0f, colliderStationDiff / 1.35f, 0f);
		}
		// The grid controller receives the level only after all bases exist; displayStationGrid
		// then needs the StationBase_<i>/ColumnRoot/Root paths created above.
		stageRoot.GetComponent<StageGridController> ().presetLevel (currLevel);
		displayStationGrid ();
	}

	/// <summary>
	/// Destroys every child of Stage/stages, which removes all station bases together with their
	/// models, and empties both slot dictionaries; methods that index a slot by key throw until
	/// displayStationGrid fills them again.
	/// </summary>
	public void clearLevelLayout() {
		Transform stageStationBases = commonScreenObject.findChild (stageRoot, "Stage/stages/");
		while (stageStationBases.childCount != 0) {
			commonScreenObject.destroyPrefabImmediate (stageStationBases.GetChild (0).gameObject);
		}
		stationList.Clear ();
		stationObjList.Clear ();
	}

	/// <summary>
	/// Destroys every station model created earlier, rebuilds both dictionaries from the player's
	/// current slots, instantiates a fresh model per slot under its base and flags each slot for
	/// replacement, so that the closing updateStationGrid spawns the station mesh for every
	/// occupied slot.
	/// </summary>
	public void displayStationGrid() {
		if (stationObjList != null && stationObjList.Count > 0) {
			List<GameObject> destroyList = new List<GameObject>();
			foreach (int slotIndex in stationObjList.Keys) {
				destroyList.Add (stationObjList [slotIndex]);
			}
			commonScreenObject.clearPrefabList (destroyList, 0f);
		}

		Dictionary<int, StationSlotV3> currStationList = player.getStationSlotList ();
		stationList = new Dictionary<int, StationSlotV3> ();
		stationObjList = new Dictionary<int, GameObject> ();
		foreach (int i in currStationList.Keys) {
            //Update generating station model
            GameObject newModel = Instantiate (baseStationModelObj) as GameObject;
			// Needs the base path that createLevelLayout created; a slot key without a matching
			// StationBase leaves findChild with nothing to return and this assignment fails.
			newModel.transform.parent = commonScreenObject.findChild (stageRoot, "Stage/stages/StationBase_" + i + "/ColumnRoot/Root").transform;
			newModel.transform.localPosition = Vector3.zero;
			newModel.transform.localScale = Vector3.one;
			newModel.transform.localRotation = Quaternion.identity;
            newModel.name = "StationModel_" + i;
            // The billboard angle is refreshed once after reparenting so that the info UI faces
            // the camera from its new position.
            commonScreenObject.findChild(newModel, "InfoRoot").GetComponent<CameraFacingBillboard>().updateAngle();
            stationList.Add (i, currStationList [i]);
			stationObjList.Add (i, newModel);
            //always replace in first display station grid
            stationList[i].setReplaceModel(true);
        }
		updateStationGrid ();
	}

	/// <summary>
	/// Brings each slot's model in line with its station. A mesh is swapped in when the slot is
	/// flagged for replacement. The state icon and idle ZParticles follow maintenance, durability
	/// and sinner state, and event or module status effects are shown. Empty slots have their added
	/// InfoRoot children and mesh removed. Every player slot key must exist in stationObjList, so
	/// displayStationGrid must have run for the current slot set.
	/// </summary>
	public void updateStationGrid() {
		Dictionary<int, StationSlotV3> currStationList = player.getStationSlotList ();
		//update station list
		foreach (int index in currStationList.Keys) {
            //update station models
            GameObject stationObj = stationObjList[index];
            StationV3 station = currStationList[index].getStation();
            ParticleSystem particles = commonScreenObject.findChild(stationObj, "InfoRoot/ZParticles").GetComponent<ParticleSystem>();
            UISprite stateIcon = commonScreenObject.findChild(stationObj, "InfoRoot/State_icon").GetComponent<UISprite>();
            GameObject modelRoot = commonScreenObject.findChild(stationObj, "ModelRoot").gameObject;
            // An empty id marks an empty slot, which the else branch at the end handles.
            if (station.getId() != string.Empty)
            {
                // The flag is cleared before the swap, so each flag set by displayStationGrid or
                // swapStations causes exactly one replacement.
                if (modelRoot != null && stationList[index].isReplaceModel())
                {
                    stationList[index].setReplaceModel(false);

                    // The current mesh is removed first, both when a hover preview is adopted and
                    // when a new model is generated.
                    if (commonScreenObject.findChild(modelRoot, "StationObj_" + index) != null)
                    {
                        commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(modelRoot, "StationObj_" + index).gameObject);
                    }

                    // A PlacedStation_<index> child is the translucent preview made by
                    // swapStationsHover. If it is present, it is adopted as the real mesh by
                    // renaming it StationObj_<index> instead of generating a new model.
                    Transform underMaintStation = commonScreenObject.findChild(modelRoot, "PlacedStation_" + index);
                    if (underMaintStation != null)
                    {
                        underMaintStation.gameObject.name = "StationObj_" + index;
                        string currMode = gameData.getStationByRefId(station.getRefId()).getModePrefabName();
                        if(currMode != string.Empty)
                        {
                            // The mode part was named after the preview. Renaming it keeps the
                            // Mode_<mode>_StationObj_<index> pattern that playSortingAnimation and
                            // stopSortingAnimation search for.
                            commonScreenObject.findChild(underMaintStation.gameObject, "Mode_" + currMode + "_PlacedStation_" + index).name = "Mode_" + currMode + "_" + underMaintStation.name;
                        }
                        //reveal station
                        foreach (SkinnedMeshRenderer stationMesh in underMaintStation.GetComponentsInChildren<SkinnedMeshRenderer>())
                        {
                            // Restores full opacity after the 0.35 alpha that swapStationsHover
                            // gave the preview.
                            stationMesh.material.color = new Color(stationMesh.material.color.r, stationMesh.material.color.g, stationMesh.material.color.b, 1f);
                        }
                        //delete status effects created by swap
                        Transform stationInfoRoot = commonScreenObject.findChild(stationObj, "InfoRoot");
                        // The first three InfoRoot children belong to the prefab and are kept.
                        // Anything added later, including a StatusEffectObj, is removed by
                        // repeatedly destroying the child at index 3; the status object is
                        // recreated further down if it is still needed.
                        int dependentCount = 3;
                        while (stationInfoRoot.childCount > dependentCount)
                        {
                            commonScreenObject.destroyPrefabImmediate(stationInfoRoot.GetChild(dependentCount).gameObject);
                        }
                    }
                    else
                    {
                        // No preview exists, so the mesh is generated from the station's base data
                        // at local y 3 with a uniform scale from getPrefabScale; previews use y 8.
                        BaseStationV3 bs = gameData.getStationByRefId(station.getRefId());
                        string newName = bs.getPrefabName(false);
                        string newModeName = bs.getModePrefabName();
                        float newScale = bs.getPrefabScale();
                        //generate station every swap
                        commonScreenObject.generateStationModel(modelRoot, "StationObj_" + index, newName, newModeName, new Vector3(0f, 3f, 0f), new Vector3(newScale, newScale, newScale), Vector3.zero, true);
                        //delete status effects created by swap
                        Transform stationInfoRoot = commonScreenObject.findChild(stationObj, "InfoRoot");
                        int dependentCount = 3;
                        while (stationInfoRoot.childCount > dependentCount)
                        {
                            commonScreenObject.destroyPrefabImmediate(stationInfoRoot.GetChild(dependentCount).gameObject);
                        }
                    }
                }

                // Icon priority: maintenance first, then broken when durability is 0 or less, then
                // a sorted sinner; otherwise the icon is hidden and ZParticles play.
                if (station.checkUnderMaintenance())
                {
                    // StopEmittingAndClear also removes particles that are still alive; isPaused
                    // is checked as well so that a system frozen by pauseAllParticleSystem is
                    // stopped too.
                    if (particles.isPlaying || particles.isPaused)
                    {
                        particles.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                    }
                    stateIcon.spriteName = "repair-icon";
                    stateIcon.color = CommonAPI.hexToColor("1FC0C6");
                    stateIcon.alpha = 1;
                }
                else
                {
                    float cooldownPercent = station.getCooldownTimePercent();
                    if (station.getDurability() <= 0)
                    {
                        stateIcon.spriteName = "broken-cog";
                        stateIcon.color = CommonAPI.hexToColor("FF4842");
                        stateIcon.alpha = 1;
                    }
                    else if (station.checkHasSortedSinner())
                    {
                        stateIcon.spriteName = "station-assigned";
                        stateIcon.color = CommonAPI.hexToColor("FFFFFF");
                        stateIcon.alpha = 1;
                        if (particles.isPlaying || particles.isPaused)
                        {
                            particles.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                        }
                    }
                    else
                    {
                        stateIcon.alpha = 0f;
                        // Play is called only from the stopped state, so a system paused by
                        // pauseAllParticleSystem is not resumed by a grid refresh.
                        if (particles.isStopped)
                        {
                            particles.Play();
                        }
                    }
                }

                //display event and starch effects
                List<Hashtable> choiceEventResult = station.getChoiceEventEffectList();
                StarchItem starchResult = station.getStationModule();
                GameObject infoRoot = commonScreenObject.findChild(stationObj, "InfoRoot").gameObject;
                // Each station has one StatusEffectObj_<station id> under InfoRoot, found by the
                // station's id rather than its slot.
                Transform statusObj = commonScreenObject.findChild(infoRoot, "StatusEffectObj_" + station.getId());
                if (choiceEventResult.Count > 0)
                {
                    if (statusObj == null)
                    {
                        statusObj = commonScreenObject.createPrefab(infoRoot, "StatusEffectObj_" + station.getId(), "Prefabs/V3/StatusEffectObj", new Vector3(40f, 40f, -750f), Vector3.one, Vector3.zero).transform;
                        statusObj.gameObject.layer = LayerMask.NameToLayer("UI");
                    }
                    // Only the first choice event decides between buff and debuff art, even when
                    // several events are active.
                    if (gameData.checkChoiceEventResultEffectPositive(choiceEventResult[0]))
                    {
                        statusObj.GetComponent<UISprite>().spriteName = "event_buff_00";
                        // UISpriteAnimation cycles through atlas sprites whose names start with
                        // namePrefix, while spriteName sets the frame that is shown at once.
                        statusObj.GetComponent<UISpriteAnimation>().namePrefix = "event_buff_0";
                    }
                    else
                    {
                        statusObj.GetComponent<UISprite>().spriteName = "event_debuff_00";
                        statusObj.GetComponent<UISpriteAnimation>().namePrefix = "event_debuff_0";
                    }
                    statusObj.GetComponent<UISprite>().fillAmount = 1f;
                    commonScreenObject.findChild(statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive(false);
                    infoRoot.GetComponent<CameraFacingBillboard>().updateAngle();
                }

                // A module alone shows the module art at full fill. With an event also active, the
                // module art goes on the overlay child and the base sprite is filled to 0.5, so
                // one icon shows both effects.
                if (starchResult.getStarchItemRefId() != string.Empty)
                {
                    if (statusObj == null)
                    {
                        statusObj = commonScreenObject.createPrefab(infoRoot, "StatusEffectObj_" + station.getId(), "Prefabs/V3/StatusEffectObj", new Vector3(40f, 40f, -750f), Vector3.one, Vector3.zero).transform;
                        statusObj.gameObject.layer = LayerMask.NameToLayer("UI");
                    }
                    if(choiceEventResult.Count > 0)
                    {
                        GameObject statOverlayObj = commonScreenObject.findChild(statusObj.gameObject, "StatusEffectObj_overlay").gameObject;
                        statOverlayObj.SetActive(true);
                        statOverlayObj.GetComponent<UISprite>().spriteName = "module_buff_00";
                        statOverlayObj.GetComponent<UISpriteAnimation>().namePrefix = "module_buff_0";
                        statusObj.GetComponent<UISpriteAnimation>().ResetToBeginning();
                        statusObj.GetComponent<UISprite>().fillAmount = 0.5f;
                        infoRoot.GetComponent<CameraFacingBillboard>().updateAngle();
                    } else {
                        commonScreenObject.findChild(statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive(false);
                        statusObj.GetComponent<UISprite>().spriteName = "module_buff_00";
                        statusObj.GetComponent<UISpriteAnimation>().namePrefix = "module_buff_0";
                        statusObj.GetComponent<UISprite>().fillAmount = 1f;
                        infoRoot.GetComponent<CameraFacingBillboard>().updateAngle();
                    }
                }

                // With no event and no module, any existing status object is removed.
                if (choiceEventResult.Count <= 0 && starchResult.getStarchItemRefId() == string.Empty && statusObj != null)
                {
                    commonScreenObject.destroyPrefabImmediate(statusObj.gameObject);
                }
            }
            else
            {
                // Empty slot: InfoRoot is trimmed back to its first three children, destroying
                // from the last index this time, the idle particles are stopped and any station
                // mesh is removed.
                if (stationObj != null)
                {
                    //emptied player station, delete dependent prefabs until original
                    Transform stationInfoRoot = commonScreenObject.findChild(stationObj, "InfoRoot");
                    int dependentCount = 3;
                    while (stationInfoRoot.childCount > dependentCount)
                    {
                        commonScreenObject.destroyPrefabImmediate(stationInfoRoot.GetChild(stationInfoRoot.childCount - 1).gameObject);
                    }
                    ParticleSystem stationParticles = stationInfoRoot.Find("ZParticles").GetComponent<ParticleSystem>();
                    if (stationParticles.isPlaying || stationParticles.isPaused)
                    {
                        stationParticles.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                    }
                }
                if (modelRoot != null)
                {
                    if (commonScreenObject.findChild(modelRoot, "StationObj_" + index) != null)
                    {
                        commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(modelRoot, "StationObj_" + index).gameObject);
                    }
                }
                // An empty slot never shows a state icon.
                stateIcon.alpha = 0f;
            }
        }
        updateFacilityGrid();
    }

	/// <summary>
	/// The anchor is TYPE or TYPE@slot. STATION@n and MAINTENANCE@n target the model in slot n,
	/// while STOVE and PIT target the facility objects. An unknown type leaves anchor null, so
	/// nothing is shown. For example, MAINTENANCE@2 places the arrow above slot 2 at y 230 instead
	/// of 150.
	/// </summary>
	public void showTutorialArrow(string aTutArrowAnchor, Vector2 aScale, Vector2 aOffset) {
		GameObject anchor = null;
		string[] anchorSplit = aTutArrowAnchor.Split ('@');
		bool onMaintenance = false;
		switch (anchorSplit [0]) {
		case "STATION":
			// The slot number is the text after @; it must be present and must be a key of
			// stationObjList, or the split index or the dictionary lookup throws.
			int index = CommonAPI.parseInt (anchorSplit [1]);
			anchor = stationObjList [index];
			break;
		case "STOVE":
			anchor = stoveModel;
			break;
		case "PIT":
			anchor = pitModel;
			break;
		case "MAINTENANCE":
			int mIndex = CommonAPI.parseInt (anchorSplit [1]);
			anchor = stationObjList [mIndex];
			onMaintenance = true;
			break;
		}

		if (anchor != null) {
			GameObject viewObj = commonScreenObject.findChild (anchor, "InfoRoot").gameObject;
			Vector3 arrowPos = new Vector3 (0f, 150f, -150f);
			if (onMaintenance) {
				arrowPos = new Vector3 (0f, 230f, -150f);
			}
			GameObject blocker = commonScreenObject.createPrefab (viewObj, "TutorialFieldArrowObj", "Prefabs/V3/Tutorial/TutorialFieldArrowObj", arrowPos, Vector3.one, Vector3.zero);
			blocker.layer = LayerMask.NameToLayer ("UI");
			viewObj.GetComponent<CameraFacingBillboard> ().updateAngle ();

			// Assigning the Vector2 arguments to the Vector3 size and center sets their z to 0
			// through Unity's implicit conversion; the collider is then enabled.
			BoxCollider trigger = blocker.GetComponent<BoxCollider> ();
			trigger.size = aScale;
			trigger.center = aOffset;
			trigger.enabled = true;
		}
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this removes at most one active
	/// TutorialFieldArrowObj anywhere in the scene per call.
	/// </summary>
	public void hideTutorialArrow() {
		GameObject tutArrow = GameObject.Find ("TutorialFieldArrowObj");
		if (tutArrow != null) {
			commonScreenObject.destroyPrefabImmediate (tutArrow);
		}
	}

	/// <summary>
	/// Applies the event and module status icon rules of updateStationGrid to the stove, which uses
	/// the Range facility, and to the pit. It uses the fixed names StatusEffectObj_stove and
	/// StatusEffectObj_pit and a fixed offset for each facility.
	/// </summary>
	public void updateFacilityGrid() {
		GameObject stoveInfoRoot = commonScreenObject.findChild (stoveModel, "InfoRoot").gameObject;
		Facility stove = player.getFacilityByFacilityType (FacilityType.Range);
		StarchItem moduleResult = stove.getFacilityModule ();
		List<Hashtable> choiceEventResult = stove.getChoiceEventEffectList();
		Transform statusObj = commonScreenObject.findChild (stoveInfoRoot, "StatusEffectObj_stove");
		if (choiceEventResult.Count > 0) {
			if (statusObj == null) {
				statusObj = commonScreenObject.createPrefab (stoveInfoRoot, "StatusEffectObj_stove", "Prefabs/V3/StatusEffectObj", new Vector3(100f, 125f, -750f), Vector3.one, Vector3.zero).transform;
				statusObj.gameObject.layer = LayerMask.NameToLayer ("UI");
			}
			if (gameData.checkChoiceEventResultEffectPositive (choiceEventResult [0])) {
				statusObj.GetComponent<UISprite> ().spriteName = "event_buff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "event_buff_0";
			} else {
				statusObj.GetComponent<UISprite> ().spriteName = "event_debuff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "event_debuff_0";
			}
			commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive (false);
			statusObj.GetComponent<UISprite> ().fillAmount = 1f;
			stoveInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
		}

		if (moduleResult.getStarchItemRefId () != string.Empty) {
			if (statusObj == null) {
				statusObj = commonScreenObject.createPrefab (stoveInfoRoot, "StatusEffectObj_stove", "Prefabs/V3/StatusEffectObj", new Vector3(100f, 125f, -750f), Vector3.one, Vector3.zero).transform;
				statusObj.gameObject.layer = LayerMask.NameToLayer ("UI");
			}
			if (choiceEventResult.Count > 0) {
				GameObject statOverlayObj = commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject;
				statOverlayObj.SetActive (true);
				statOverlayObj.GetComponent<UISprite> ().spriteName = "module_buff_00";
				statOverlayObj.GetComponent<UISpriteAnimation> ().namePrefix = "module_buff_0";
				statusObj.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
				statusObj.GetComponent<UISprite> ().fillAmount = 0.5f;
				stoveInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
			} else {
				commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive (false);
				statusObj.GetComponent<UISprite> ().spriteName = "module_buff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "module_buff_0";
				statusObj.GetComponent<UISprite> ().fillAmount = 1f;
				stoveInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
			}
		}

		if (choiceEventResult.Count <= 0 && moduleResult.getStarchItemRefId () == string.Empty && statusObj != null) {
			commonScreenObject.destroyPrefabImmediate (statusObj.gameObject);
		}

		// The pit part reuses the choiceEventResult and statusObj variables from the stove part;
		// both are reassigned here before use.
		GameObject pitInfoRoot = commonScreenObject.findChild (pitModel, "InfoRoot").gameObject;
		Facility pit = player.getFacilityByFacilityType (FacilityType.Pit);
		StarchItem modulePitResult = pit.getFacilityModule ();
		choiceEventResult = pit.getChoiceEventEffectList();
		statusObj = commonScreenObject.findChild (pitInfoRoot, "StatusEffectObj_pit");
		if (choiceEventResult.Count > 0) {
			if (statusObj == null) {
				statusObj = commonScreenObject.createPrefab (pitInfoRoot, "StatusEffectObj_pit", "Prefabs/V3/StatusEffectObj", new Vector3(130f, 0f, -750f), Vector3.one, Vector3.zero).transform;
				statusObj.gameObject.layer = LayerMask.NameToLayer ("UI");
			}
			if (gameData.checkChoiceEventResultEffectPositive (choiceEventResult [0])) {
				statusObj.GetComponent<UISprite> ().spriteName = "event_buff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "event_buff_0";
			} else {
				statusObj.GetComponent<UISprite> ().spriteName = "event_debuff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "event_debuff_0";
			}
			commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive (false);
			statusObj.GetComponent<UISprite> ().fillAmount = 1f;
			pitInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
		}

		if (modulePitResult.getStarchItemRefId () != string.Empty) {
			if (statusObj == null) {
				statusObj = commonScreenObject.createPrefab (pitInfoRoot, "StatusEffectObj_pit", "Prefabs/V3/StatusEffectObj", new Vector3(130f, 0f, -750f), Vector3.one, Vector3.zero).transform;
				statusObj.gameObject.layer = LayerMask.NameToLayer ("UI");
			}
			if (choiceEventResult.Count > 0) {
				GameObject statOverlayObj = commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject;
				statOverlayObj.GetComponent<UISprite> ().spriteName = "module_buff_00";
				statOverlayObj.GetComponent<UISpriteAnimation> ().namePrefix = "module_buff_0";

				statusObj.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
				statusObj.GetComponent<UISprite> ().fillAmount = 0.5f;
				pitInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
			} else {
				commonScreenObject.findChild (statusObj.gameObject, "StatusEffectObj_overlay").gameObject.SetActive (false);
				statusObj.GetComponent<UISprite> ().spriteName = "module_buff_00";
				statusObj.GetComponent<UISpriteAnimation> ().namePrefix = "module_buff_0";

				statusObj.GetComponent<UISprite> ().fillAmount = 1f;
				pitInfoRoot.GetComponent<CameraFacingBillboard> ().updateAngle ();
			}
		}

		if (choiceEventResult.Count <= 0 && modulePitResult.getStarchItemRefId () == string.Empty && statusObj != null) {
			commonScreenObject.destroyPrefabImmediate (statusObj.gameObject);
		}
	}

	/// <summary>
	/// Never returns null: unknown indices give a freshly constructed StationSlotV3.
	/// </summary>
	public StationSlotV3 getStationSlotByIndex(int aStationIndex) {
		if (stationList.ContainsKey(aStationIndex)) {
			return stationList [aStationIndex];
		}
		return new StationSlotV3();
	}

	/// <summary>
	/// Unknown indices give a freshly constructed StationV3 instead of null; openStationMenu reads
	/// durability from the result.
	/// </summary>
	public StationV3 getStationByIndex(int aStationIndex) {
		if (stationList.ContainsKey(aStationIndex)) {
			return stationList [aStationIndex].getStation ();
		}
		return new StationV3();
	}

	/// <summary>
	/// Returns the slot key whose station has this id, or -1 if none does; if several slots match,
	/// the first in dictionary enumeration order wins.
	/// </summary>
	public int isWorldStation(string aStationId) {
		foreach (KeyValuePair<int, StationSlotV3> station in stationList) {
			if (station.Value.getStation ().getId () == aStationId) {
				return station.Key;
			}
		}
		return -1;
	}

	/// <summary>
	/// Exchanges the StationV3 objects of two slots and flags both for model replacement; the
	/// models change only on the next updateStationGrid. Both keys must exist or the indexer
	/// throws. Swapping a slot with itself changes nothing but still flags it.
	/// </summary>
	public void swapStations(int fromIndex, int toIndex) {
		StationV3 tempSwap = stationList [fromIndex].getStation ();
		//set each index to the opposite station
		stationList [fromIndex].setStation(stationList [toIndex].getStation ());
		stationList [toIndex].setStation(tempSwap);

		//replace model in grid
		stationList [fromIndex].setReplaceModel(true);
		stationList [toIndex].setReplaceModel(true);
	}

	/// <summary>
	/// Shows a swap preview. Each slot's ModelRoot gets a PlacedStation_&lt;index&gt; model of the
	/// other slot's station at local y 8 and 0.35 alpha, and -1 on either side skips that side.
	/// swapStationsHoverCancel later removes the previews, swapStationsHoverConfirm renames them,
	/// or updateStationGrid adopts them.
	/// </summary>
	public void swapStationsHover(int fromIndex, string fromAssetName, string fromModeAssetName, Vector3 fromAssetScale, int toIndex, string toAssetName, string toModeAssetName, Vector3 toAssetScale) {
		if (fromIndex != -1) {
			// The from slot shows the to station's assets and the to slot shows the from station's
			// assets.
			GameObject fromSwapObj = commonScreenObject.generateStationModel (commonScreenObject.findChild (stationObjList[fromIndex], "ModelRoot").gameObject, "PlacedStation_" + fromIndex, toAssetName, toModeAssetName, new Vector3(0f, 8f, 0f), toAssetScale, Vector3.zero, true);
			//StationObj_index is a child of PlacedStation_index
			//change alpha of model
			foreach (SkinnedMeshRenderer meshRend in fromSwapObj.GetComponentsInChildren<SkinnedMeshRenderer>()) {
				meshRend.material.color = new Color(meshRend.material.color.r, meshRend.material.color.g, meshRend.material.color.b, 0.35f);
			}
		}

		if (toIndex != -1) {
			GameObject toSwapObj = commonScreenObject.generateStationModel (commonScreenObject.findChild (stationObjList[toIndex], "ModelRoot").gameObject, "PlacedStation_" + toIndex, fromAssetName, fromModeAssetName, new Vector3(0f, 8f, 0f), fromAssetScale, Vector3.zero, true);
			//StationObj_index is a child of PlacedStation_index
			//change alpha of model
			foreach (SkinnedMeshRenderer meshRend in toSwapObj.GetComponentsInChildren<SkinnedMeshRenderer>()) {
				meshRend.material.color = new Color(meshRend.material.color.r, meshRend.material.color.g, meshRend.material.color.b, 0.35f);
			}
		}
	}

	/// <summary>
	/// Destroys the preview on every slot that has one, leaving the StationObj meshes in place.
	/// </summary>
	public void swapStationsHoverCancel() {
		foreach (KeyValuePair<int, GameObject> kvp in stationObjList) {
			if (commonScreenObject.findChild(kvp.Value, "ModelRoot/PlacedStation_" + kvp.Key) != null) {
				commonScreenObject.destroyPrefabImmediate (commonScreenObject.findChild (kvp.Value, "ModelRoot/PlacedStation_" + kvp.Key).gameObject);
			}
		}
	}

	/// <summary>
	/// Promotes each preview to the real mesh by destroying the slot's StationObj and renaming the
	/// preview to take its name; alpha is left unchanged here.
	/// </summary>
	public void swapStationsHoverConfirm() {
		foreach (KeyValuePair<int, GameObject> kvp in stationObjList) {
			if (commonScreenObject.findChild(kvp.Value, "ModelRoot/PlacedStation_" + kvp.Key) != null) {
				if (commonScreenObject.findChild(kvp.Value, "ModelRoot/StationObj_" + kvp.Key) != null) {
					commonScreenObject.destroyPrefabImmediate (commonScreenObject.findChild (kvp.Value, "ModelRoot/StationObj_" + kvp.Key).gameObject);
				}
				commonScreenObject.findChild(kvp.Value, "ModelRoot/PlacedStation_" + kvp.Key).name = "StationObj_" + kvp.Key;
			}
		}
	}

	/// <summary>
	/// Sets each station button's NGUI tint colours for the given game state; isEnabled is never
	/// changed. Maintenance enables built, idle, damaged stations that are not already being
	/// maintained. StationShop and the plain Inventory mode need only a finished cooldown. POWER
	/// UPS and the default state need a working, built station and use the module tint if a module
	/// is fitted. BOOST, GameOver and Result grey out every slot.
	/// </summary>
	public void updateStationStates(GameState aGameState, SinnerV3 aCheckSinner, string aTypeState) {
		foreach (int slotIndex in stationList.Keys) {
			StationSlotV3 stationSlot = stationList [slotIndex];
			StationV3 station = stationSlot.getStation ();
			GameObject stationObj = stationObjList [slotIndex];
			UIButton ui = stationObj.GetComponent<UIButton> ();
			bool stationEnabled = true;
			bool isStarch = false;
			switch (aGameState) {
			case GameState.Maintenance:
				// The >= test against max durability means a station at full durability cannot be
				// chosen for maintenance.
				if (station.getId () == string.Empty || !station.checkCooldown () || !station.checkCooldownTime () || station.getDurability () >= station.getMaxDurability () || station.checkUnderMaintenance () || !station.buildComplete ()) {
					stationEnabled = false;
				}
				break;
			case GameState.StationShop:
				// No id check here, so empty slots stay enabled in the shop as long as their
				// cooldown checks pass.
				if (!station.checkCooldown () || !station.checkCooldownTime ()) {
					stationEnabled = false;
				}
				break;
			case GameState.Inventory:
				if (aTypeState == "POWER UPS") {
					if (station.getId () == string.Empty || !station.checkCooldown () || !station.checkCooldownTime () || station.getDurability () <= 0 || station.checkUnderMaintenance () || !station.buildComplete ()) {
						stationEnabled = false;
					} else {
						if (station.getStationModule ().getStarchItemRefId () != string.Empty) {
							stationEnabled = true;
							isStarch = true;
						}
					}
				} else if (aTypeState == "BOOST") {
					stationEnabled = false;
				} else {
					if (!station.checkCooldown () || !station.checkCooldownTime ()) {
						stationEnabled = false;
					}
				}
				break;
			case GameState.GameOver:
				stationEnabled = false;
				break;
			case GameState.Result:
				stationEnabled = false;
				break;
			default:
				if (station.getId () == string.Empty || !station.checkCooldown () || !station.checkCooldownTime () || station.getDurability () <= 0 || station.checkUnderMaintenance () || !station.buildComplete ()) {
					stationEnabled = false;
				} else {
					if (station.getStationModule ().getStarchItemRefId () != string.Empty) {
						stationEnabled = true;
						isStarch = true;
					}
				}
				break;
			}
			// Models without a UIButton are skipped, but their state is still computed.
			if (ui != null) {
				if (stationEnabled) {
					if (isStarch) {
						ui.defaultColor = CommonAPI.hexToColor ("6EDBFFFF");
						ui.hover = CommonAPI.hexToColor ("3EBCE6FF");
						ui.pressed = CommonAPI.hexToColor ("269CC3FF");
						ui.disabledColor = Color.gray;
					} else {
						ui.defaultColor = Color.white;
						ui.hover = CommonAPI.hexToColor ("E1C896FF");
						ui.pressed = CommonAPI.hexToColor ("B7A37BFF");
						ui.disabledColor = Color.gray;
					}
				} else {
					ui.defaultColor = Color.gray;
					ui.hover = Color.gray;
					ui.pressed = Color.gray;
					ui.disabledColor = Color.gray;
				}
			}
		}
	}

	/// <summary>
	/// Finds the cooking range with the lowest remaining-time ratio, updates the per-slot bars when
	/// the kitchen tab exists, and drives the stove animator, state icon, aura and, on a time tick,
	/// the overlay animation for that range. activeFill starts at 100, so any real ratio replaces
	/// it; if no dish is cooking, activeStove stays 0.
	/// </summary>
	public void updateCookingProgress(bool timePassed = false) {
		float activeFill = 100f;
		int activeStove = 0;

		//if 3D stove and foodtab is active, update ranges
		if(commonScreenObject.findChild(GameObject.Find ("Info_root"), "SideMenu_root/KitchenObj/Tab_root") != null) {
			UIGrid tabGrids = commonScreenObject.findChild(GameObject.Find ("Info_root"), "SideMenu_root/KitchenObj/Tab_root").GetComponent<UIGrid>();
			int count = 1;
			foreach (Transform slotObj in tabGrids.GetChildList()) {
				UISprite progressBar = commonScreenObject.findChild (slotObj.gameObject, "activeButton/activeButtonFill").GetComponent<UISprite>();
				Dish range = player.getCookDishInSlot (count - 1);
				Recipe recipe = gameData.getRecipeByRefId (range.getRecipeRefId ());
				if (range.getDishId () != string.Empty) {
					// The fill shows the time left; for example, 30 of 120 seconds left gives
					// 0.25.
					float percent = (float)player.getCookTimeLeft (count - 1) / (float)player.getCookTimeMax (count - 1);
					if (percent < activeFill) {
						activeFill = percent;
						activeStove = count - 1;
					}
					progressBar.fillAmount = percent;
				} else {
					progressBar.fillAmount = 0f;
				}
				count++;
			}
		} else {
			// Without the tab only the minimum is computed, over indices 0 to rangeCount-1.
			for (int i = 0; i < player.getRangeList().Count; i++) {
				if (player.getCookDishInSlot (i).getDishId () != string.Empty) {
					float percent = (float)player.getCookTimeLeft (i) / (float)player.getCookTimeMax (i);
					if (percent < activeFill) {
						activeFill = percent;
						activeStove = i;
					}
				}
			}
		}


		GameObject stoveObj = commonScreenObject.findChild (stoveModel, "StoveModelRoot/stove").gameObject;
		UISprite stoveOverlay = commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/StoveButton/button_overlay").GetComponent<UISprite>();
		if (player.isCooking ()) {
			stoveObj.GetComponent<Animator> ().SetBool ("isProcessing", true);
			// Disabling the Animator freezes the stove while the game is paused or station
			// animations are off; isProcessing is still set so that the stove resumes in the right
			// state.
			if (checkStationAnimOn ()) {
				stoveObj.GetComponent<Animator> ().enabled = true;
			} else {
				stoveObj.GetComponent<Animator> ().enabled = false;
			}
			// Only on a real time tick is the overlay animation restarted, from the current ratio
			// down to one second less.
			if (timePassed) {
				if (stoveProgAnim != null) {
					StopCoroutine (stoveProgAnim);
				}
				stoveProgAnim = StartCoroutine (PlayProgressAnimation (stoveOverlay, player.getCookTimeLeft (activeStove), player.getCookTimeMax (activeStove), "STOVE"));
			}
			commonScreenObject.findChild (stoveModel, "InfoRoot/State_Icon").GetComponent<UISprite> ().alpha = 1f;
			commonScreenObject.findChild (stoveModel, "StoveAura").GetComponent<ParticleSystem> ().Play (true);
		} else {
			stoveObj.GetComponent<Animator> ().SetBool ("isProcessing", false);
			if (checkStationAnimOn ()) {
				stoveObj.GetComponent<Animator> ().enabled = true;
			} else {
				stoveObj.GetComponent<Animator> ().enabled = false;
			}
			stoveOverlay.fillAmount = 0f;
			commonScreenObject.findChild (stoveModel, "InfoRoot/State_Icon").GetComponent<UISprite> ().alpha = 0f;
			commonScreenObject.findChild (stoveModel, "StoveAura").GetComponent<ParticleSystem> ().Stop (true);
		}
	}

	/// <summary>
	/// Uses the same pattern for the lab button: on a tick it animates while a research recipe is
	/// set, and otherwise sets the fill to 0.
	/// </summary>
	public void updateResearchProgress(bool timePassed = false) {
		Recipe currResearch = player.getCurrentResearch ();
		UISprite labOverlay = commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/LabButton/button_overlay").GetComponent<UISprite>();

		if (currResearch.getRecipeRefId () != string.Empty) {
			if (timePassed) {
				if (labProgAnim != null) {
					StopCoroutine (labProgAnim);
				}
				labProgAnim = StartCoroutine (PlayProgressAnimation (labOverlay, player.getResearchTimeLeft(), player.getResearchTimeTotal(), "LAB"));
			}
		} else {
			labOverlay.fillAmount = 0f;
		}
	}

	//force update all global menu time left
	public void forceGlobalMenuTimer() {
		// Both overlay coroutines are stopped first so that neither overwrites the fills set
		// directly below; both notification icons are hidden as well.
		if (labProgAnim != null) {
			StopCoroutine (labProgAnim);
			labProgAnim = null;
		}
		if (stoveProgAnim != null) {
			StopCoroutine (stoveProgAnim);
			stoveProgAnim = null;
		}
		//lab
		if (player.getResearchTimeTotal () != 0) {
			float percent = (float)player.getResearchTimeLeft() / (float)player.getResearchTimeTotal ();
			commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/LabButton/button_overlay").GetComponent<UISprite> ().fillAmount = percent;
		} else {
			commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/LabButton/button_overlay").GetComponent<UISprite> ().fillAmount = 0f;
		}
		commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/LabButton/NotifIcon").GetComponent<UISprite> ().alpha = 0f;

		//stove
		if (player.isCooking ()) {
			// Starts at 1 and takes the smallest timeLeft/timeMax over all ranges, so the stove
			// button shows the range closest to finishing.
			float lowestCookTime = 1f;
			//foreach range
			foreach(Range range in player.getRangeList().Values) {
				float percent = (float)range.getCookTimeLeft () / (float)range.getCookTimeMax ();
				if (percent <= lowestCookTime) {
					lowestCookTime = percent;
				}
			}
			commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/StoveButton/button_overlay").GetComponent<UISprite> ().fillAmount = lowestCookTime;
			commonScreenObject.findChild (stoveModel, "InfoRoot/State_Icon").GetComponent<UISprite> ().alpha = 1f;
		} else {
			commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/StoveButton/button_overlay").GetComponent<UISprite> ().fillAmount = 0f;
			commonScreenObject.findChild (stoveModel, "InfoRoot/State_Icon").GetComponent<UISprite> ().alpha = 0f;
		}
		//remove flashing notif
		commonScreenObject.findChild (GameObject.Find ("Info_root"), "GlobalMenu_root/GlobalMenuPanel/StoveButton/NotifIcon").GetComponent<UISprite> ().alpha = 0f;
	}

	/// <summary>
	/// Animates an overlay from timeLeft/totalTime to (timeLeft-1)/totalTime over 1.1 units of
	/// scaled time, so each game second shrinks the fill smoothly. For example, 30 of 120 seconds
	/// left lerps from 0.25 to about 0.2417. Time advances by deltaTime times the hell gate speed
	/// and does not advance while paused. At the end the coroutine nulls its own handle.
	/// </summary>
	private IEnumerator PlayProgressAnimation(UISprite overlay, float timeLeft, float totalTime, string source) {
		if (hellGateController == null) {
			hellGateController = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController> ();
		}
		float currFill = timeLeft / totalTime;
		float targetFill = (timeLeft - 1f) / totalTime;
		float speed = 1f;
		// Speeds below 1 are ignored, so the animation never runs slower than real time.
		if (hellGateController.getSpeed () >= 1) {
			speed = hellGateController.getSpeed ();
		}

		float timeElapsed = 0f;
		overlay.fillAmount = currFill;
		while (timeElapsed < 1.1f){
			// While paused the coroutine waits frame by frame without advancing time.
			if (hellGateController.isPaused ()) {
				yield return null;
			} else {
				overlay.fillAmount = Mathf.Lerp(currFill, targetFill, timeElapsed / 1.1f);
				// Time is added after the yield, so the first frame shows exactly currFill.
				yield return null;
				timeElapsed += Time.deltaTime * speed;
			}
		}
		// Snaps to the exact target, because the last lerp step stops short of it.
		overlay.fillAmount = targetFill;
		if (source != null) {
			switch(source) {
			case "STOVE":
				stoveProgAnim = null;
				break;
			case "LAB":
				labProgAnim = null;
				break;
			}
		}
	}

	/// <summary>
	/// Disables the Animator on every slot whose station has a ref id and on the stove, if it
	/// exists; station models are found by the name StationObj_&lt;index&gt;.
	/// </summary>
	public void pauseAllAnimation() {
		//pause all stations
		foreach (KeyValuePair<int, GameObject> station in stationObjList) {
			if (stationList [station.Key].getStation ().getRefId () != string.Empty) {
				commonScreenObject.findChild (station.Value, "ModelRoot/StationObj_" + station.Key.ToString()).GetComponent<Animator> ().enabled = false;
			}
		}

		//stove
		if (commonScreenObject.findChild (stoveModel, "StoveModelRoot/stove") != null) {
			commonScreenObject.findChild (stoveModel, "StoveModelRoot/stove").GetComponent<Animator> ().enabled = false;
		}
	}

	/// <summary>
	/// Re-enables the same animators only when checkStationAnimOn allows it, so animations that the
	/// setting turned off stay frozen.
	/// </summary>
	public void unpauseAllAnimation() {
		//unpause all stations
		if (checkStationAnimOn()) {
			foreach (KeyValuePair<int, GameObject> station in stationObjList) {
				if (stationList [station.Key].getStation ().getRefId () != string.Empty) {
					commonScreenObject.findChild (station.Value, "ModelRoot/StationObj_" + station.Key.ToString()).GetComponent<Animator> ().enabled = true;
				}
			}

			//stove
			if (commonScreenObject.findChild (stoveModel, "StoveModelRoot/stove") != null) {
				commonScreenObject.findChild (stoveModel, "StoveModelRoot/stove").GetComponent<Animator> ().enabled = true;
			}
		}
	}

	/// <summary>
	/// Pauses the playing systems on station models, in worldParticleList and under the stove, plus
	/// BatR_particles with its children; stopped systems are left alone so that unpause resumes
	/// only what was actually running.
	/// </summary>
	public void pauseAllParticleSystem() {
		//pause all child in stations
		foreach (GameObject spawnedModel in stationObjList.Values) {
			ParticleSystem[] stationParticles = spawnedModel.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particles in stationParticles) {
				if (particles.isPlaying) {
					particles.Pause ();
				}
			}
		}
		//pause all child in environment
		foreach (ParticleSystem particles in worldParticleList) {
			if (particles != null) {
				if (particles.isPlaying) {
					particles.Pause ();
				}
			}
		}

		//pause all child in stove
		foreach (ParticleSystem particles in stoveModel.GetComponentsInChildren<ParticleSystem>()) {
			if (particles != null) {
				if (particles.isPlaying) {
					particles.Pause ();
				}
			}
		}
		commonScreenObject.findChild(stageRoot, "BatR_particles").GetComponent<ParticleSystem>().Pause(true);
	}

	/// <summary>
	/// Resumes only paused systems. BatR_particles is restarted only when background effects are
	/// on, so turning them off during a pause keeps them off.
	/// </summary>
	public void unpauseAllParticleSystem() {
		//unpause all child in stations
		foreach (GameObject spawnedModel in stationObjList.Values) {
			ParticleSystem[] stationParticles = spawnedModel.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particles in stationParticles) {
				if (particles.isPaused) {
					particles.Play ();
				}
			}
		}
		//unpause all child in environment
		foreach (ParticleSystem particles in worldParticleList) {
			if (particles != null) {
				if (particles.isPaused) {
					particles.Play ();
				}
			}
		}

		//unpause all child in stove
		foreach (ParticleSystem particles in stoveModel.GetComponentsInChildren<ParticleSystem>()) {
			if (particles != null) {
				if (particles.isPaused) {
					particles.Play ();
				}
			}
		}
		if (checkBgParticlesOn ()) {
			commonScreenObject.findChild (stageRoot, "BatR_particles").GetComponent<ParticleSystem> ().Play (true);
		}
	}

	//Station State Animation
	private IEnumerator playSortingFeedbackAnimation(int slotIndex) {
		// Started by playSortingAnimation. While the slot's Cloud system plays, it emits one
		// particle from a random child system every 0.1 seconds and waits frame by frame while
		// Cloud is paused. It exits once Cloud has stopped, for example after
		// stopSortingAnimation, and then clears it.
		ParticleSystem particleRoot = commonScreenObject.findChild (stationObjList [slotIndex], "Cloud").GetComponent<ParticleSystem> ();
		ParticleSystem particles = null;
		WaitForSeconds wait = new WaitForSeconds (0.1f);
        // The null check also ends the loop if the Cloud object is destroyed mid-run, since a
        // destroyed Unity object compares equal to null.
        while (particleRoot != null) {
			if (particleRoot.isStopped) {
				break;
			} else if (!particleRoot.isPaused) {
				// The integer Random.Range excludes its upper bound, so the index is always a
				// valid child for any childCount above zero.
				int randNum = Random.Range (0, particleRoot.transform.childCount);
				particles = particleRoot.transform.GetChild (randNum).GetComponent<ParticleSystem> ();
				particles.Emit (1);
				yield return wait;
			} else {
				yield return null;
			}
		}
		if (particleRoot != null) {
			particleRoot.Stop (true, ParticleSystemStopBehavior.StopEmittingAndClear);
		}
    }

	/// <summary>
	/// Starts the processing visuals for a slot. It sets the animator's isProcessing flag, and
	/// starts Cloud together with the feedback coroutine only if Cloud was not already playing,
	/// which keeps one coroutine per run. It then spins the Fast or Lucky mode part and starts the
	/// station's loop sound.
	/// </summary>
	public void playSortingAnimation(int slotIndex) {
		//play animation of assigned station
		GameObject catmachineModel = commonScreenObject.findChild (stationObjList [slotIndex], "ModelRoot/StationObj_" + slotIndex).gameObject;
		catmachineModel.GetComponent<Animator> ().SetBool ("isProcessing", true);
		if (checkStationAnimOn()) {
			catmachineModel.GetComponent<Animator> ().enabled = true;
		} else {
			catmachineModel.GetComponent<Animator> ().enabled = false;
		}
		ParticleSystem cloudParticles = commonScreenObject.findChild (stationObjList [slotIndex], "Cloud").GetComponent<ParticleSystem> ();
		if (!cloudParticles.isPlaying) {
			cloudParticles.GetComponent<ParticleSystem>().Play (false);
			StartCoroutine (playSortingFeedbackAnimation (slotIndex));
		}

		StationV3 station = stationList [slotIndex].getStation ();

		// Fast is checked first, so if both mode objects existed only the Fast one would animate.
		if (commonScreenObject.findChild (catmachineModel, "Mode_Fast_StationObj_" + slotIndex) != null) {
			GameObject modeModelObj = commonScreenObject.findChild (catmachineModel, "Mode_Fast_StationObj_" + slotIndex).gameObject;
			modeModelObj.GetComponent<TweenRotation> ().enabled = true;
			modeModelObj.GetComponent<TweenPosition> ().enabled = false;
			foreach (ParticleSystem particles in modeModelObj.GetComponentsInChildren<ParticleSystem>()) {
				particles.Play ();
			}
		} else if (commonScreenObject.findChild (catmachineModel, "Mode_Lucky_StationObj_" + slotIndex) != null) {
			GameObject modeModelObj = commonScreenObject.findChild (catmachineModel, "Mode_Lucky_StationObj_" + slotIndex).gameObject;
			modeModelObj.GetComponent<TweenRotation> ().enabled = true;
			modeModelObj.GetComponent<TweenPosition> ().enabled = false;
			foreach (ParticleSystem particles in modeModelObj.GetComponentsInChildren<ParticleSystem>()) {
				particles.Play ();
			}
		}
		// The loop sound is keyed by station id, so stopSortingAnimation and updateAura can stop
		// it for the same station.
		audioController.playStationLoopAudio(station.getId (), station.getSfx());
	}

	/// <summary>
	/// Reverses playSortingAnimation. Stopping Cloud also ends the feedback coroutine on its next
	/// isStopped check, and the mode part is switched from rotation back to its position tween.
	/// </summary>
	public void stopSortingAnimation(int slotIndex) {

		//stop animation of assigned station
		GameObject catmachineModel = commonScreenObject.findChild (stationObjList [slotIndex], "ModelRoot/StationObj_" + slotIndex).gameObject;
		catmachineModel.GetComponent<Animator> ().SetBool ("isProcessing", false);
		if (checkStationAnimOn()) {
			catmachineModel.GetComponent<Animator> ().enabled = true;
		} else {
			catmachineModel.GetComponent<Animator> ().enabled = false;
		}
		ParticleSystem cloudParticles = commonScreenObject.findChild (stationObjList [slotIndex], "Cloud").GetComponent<ParticleSystem> ();
		if (cloudParticles.isPlaying) {
			cloudParticles.GetComponent<ParticleSystem>().Stop (true, ParticleSystemStopBehavior.StopEmittingAndClear);
		}

		if (commonScreenObject.findChild (catmachineModel, "Mode_Fast_StationObj_" + slotIndex) != null) {
			GameObject modeModelObj = commonScreenObject.findChild (catmachineModel, "Mode_Fast_StationObj_" + slotIndex).gameObject;
			modeModelObj.GetComponent<TweenRotation> ().enabled = false;
			modeModelObj.GetComponent<TweenPosition> ().enabled = true;
			foreach (ParticleSystem particles in modeModelObj.GetComponentsInChildren<ParticleSystem>()) {
				particles.Stop ();
			}
		} else if (commonScreenObject.findChild (catmachineModel, "Mode_Lucky_StationObj_" + slotIndex) != null) {
			GameObject modeModelObj = commonScreenObject.findChild (catmachineModel, "Mode_Lucky_StationObj_" + slotIndex).gameObject;
			modeModelObj.GetComponent<TweenRotation> ().enabled = false;
			modeModelObj.GetComponent<TweenPosition> ().enabled = true;
			foreach (ParticleSystem particles in modeModelObj.GetComponentsInChildren<ParticleSystem>()) {
				particles.Play ();
			}
		}

		audioController.stopStationLoopAudio (stationList [slotIndex].getStation().getId());
	}

	/// <summary>
	/// Reuses the isProcessing animator flag for the broken state and plays the Dust particles,
	/// including their children.
	/// </summary>
	public void playBrokenAnimation(int slotIndex) {
		//play particles
		Animator catMachine = commonScreenObject.findChild (stationObjList [slotIndex], "ModelRoot/StationObj_" + slotIndex).GetComponent<Animator>();
		catMachine.SetBool ("isProcessing", true);
		if (checkStationAnimOn()) {
			catMachine.enabled = true;
		} else {
			catMachine.enabled = false;
		}

		GameObject dustObj = commonScreenObject.findChild (stationObjList [slotIndex], "Dust").gameObject;
		dustObj.GetComponent<ParticleSystem> ().Play (true);
	}

	public void stopBrokenAnimation(int slotIndex) {
		Animator catMachine = commonScreenObject.findChild (stationObjList [slotIndex], "ModelRoot/StationObj_" + slotIndex).GetComponent<Animator>();
		catMachine.SetBool ("isProcessing", false);
		if (checkStationAnimOn()) {
			catMachine.enabled = true;
		} else {
			catMachine.enabled = false;
		}

		GameObject dustObj = commonScreenObject.findChild (stationObjList [slotIndex], "Dust").gameObject;
		dustObj.GetComponent<ParticleSystem> ().Stop (true);
	}

	/// <summary>
	/// Picks the aura and the running loops from station state in priority order: maintenance,
	/// broken, processing (checkCooldownTime false, aura stopped), then ready, each with its own
	/// aura start colour. Afterwards each of the broken, sorting and maintenance effects is started
	/// if its flag is set and stopped otherwise. With isPaused true no flag is set, so all three
	/// are stopped while the aura is still applied. Empty slots only stop the aura.
	/// </summary>
	public void updateAura(int slotIndex, bool isPaused) {
		ParticleSystem aura = commonScreenObject.findChild (stationObjList [slotIndex], "Aura").GetComponent<ParticleSystem> ();
		if (stationList [slotIndex].getStation().getRefId() != string.Empty) {
			bool isSoundBroke = false;
			bool isSoundProcess = false;
			bool isSoundMaintain = false;
			if (stationList [slotIndex].getStation().checkUnderMaintenance ()) {
				ParticleSystem.MainModule mainMod = aura.main;
				mainMod.startColor = new Color (0f, 0.7f, 0f);
				aura.Play (true);
				if (!isPaused) {
					isSoundMaintain = true;
				}
			} else if (stationList [slotIndex].getStation().getDurability () <= 0) {
				ParticleSystem.MainModule mainMod = aura.main;
				mainMod.startColor = new Color (0.7f, 0f, 0f);
				aura.Play (true);
				if (!isPaused) {
					isSoundBroke = true;
				}
			} else if (!stationList [slotIndex].getStation().checkCooldownTime ()) {
				ParticleSystem.MainModule mainMod = aura.main;
				mainMod.startColor = new Color (1f, 1f, 1f);
				aura.Stop (true);
				if (!isPaused) {
					isSoundProcess = true;
				}
			} else {
				if (stationList [slotIndex].getStation ().checkCooldownTime ()) {
					ParticleSystem.MainModule mainMod = aura.main;
					mainMod.startColor = new Color (1f, 1f, 1f);
					aura.Play (true);

				} else {
					aura.Stop (true);
				}
			}

			if (isSoundBroke) {
				playBrokenAnimation (slotIndex);
			} else {
				stopBrokenAnimation (slotIndex);
			}

			if (isSoundProcess) {
				playSortingAnimation (slotIndex);
			} else {
				stopSortingAnimation (slotIndex);
			}

			if (isSoundMaintain) {
				audioController.playStationMaintentanceLoopAudio (stationList [slotIndex].getStation ().getId ());
			} else {
				audioController.stopStationMaintenanceLoopAudio (stationList [slotIndex].getStation ().getId ());
			}
		} else {
			aura.Stop (true);
		} 
	}

	/// <summary>
	/// Maps the fill ratio capacity/max to an icon: at least 2/3 gives pit-full, at least 1/3
	/// pit-mid, above 0 pit-almostEmpty, otherwise pit-empty. For example, 5 of 12 is 0.417, which
	/// gives pit-mid, and lifts pitParticles to y -5.83 on the lerp from -10 to 0.
	/// </summary>
	public void updatePitDisplay() {
		float percent = (float)player.getPitCapacity () / (float)player.getPitCapacityMax ();
		UISprite pitSprite = commonScreenObject.findChild (pitModel, "InfoRoot/PitStatus_Icon").GetComponent<UISprite> ();
		if (percent >= 2f / 3f) {
			pitSprite.spriteName = "pit-full";
		} else if (percent >= 1f / 3f) {
			pitSprite.spriteName = "pit-mid";
		} else if (percent > 0) {
			pitSprite.spriteName = "pit-almostEmpty";
		} else {
			pitSprite.spriteName = "pit-empty";
		}
		//pit_spiral particle
		pitParticles.transform.localPosition = new Vector3 (0f, Mathf.Lerp (-10f, 0f, percent), 0f);
		//pit_spiral root
		float spiralRootScale = 1.4f;
		float spiralScale = 2f;

		// Levels other than 2 to 4 keep the fixed root scale 1.4 and spiral scale 2. Levels 2 to 4
		// lerp up to those values from a smaller start, with Mathf.Lerp clamping the ratio to
		// 0..1. For example, level 3 at 0.5 gives a root scale of 0.45 and a spiral scale of 0.75.
		switch (player.getFacilityByFacilityType (FacilityType.Pit).getLevel ()) {
		case 2:
			spiralRootScale = Mathf.Lerp (0.5f, 1.4f, percent);
			spiralScale = Mathf.Lerp (1f, 2f, percent);
			break;
		case 3:
			spiralRootScale = Mathf.Lerp (-0.5f, 1.4f, percent);
			spiralScale = Mathf.Lerp (-0.5f, 2f, percent);
			break;
		case 4:
			spiralRootScale = Mathf.Lerp (0.75f, 1.4f, percent);
			spiralScale = Mathf.Lerp (0.75f, 2f, percent);
			break;
		}
		pitParticles.transform.localScale = new Vector3 (spiralRootScale, spiralRootScale, spiralRootScale);

		commonScreenObject.findChild(pitParticles.gameObject, "Pit_spiral").localScale = new Vector3(spiralScale, spiralScale, spiralScale);
	}

	/// <summary>
	/// Plays SinnerAdd_particle on the pit, first finding the pit again by the name ThePit if the
	/// reference is missing.
	/// </summary>
	public void ShowPitSinnerAddParticles() {
		//sinner add particle
		if (pitModel == null) {
			pitModel = GameObject.Find ("ThePit");
		}
		if (pitModel != null) {
			ParticleSystem sinnerAddParticle = commonScreenObject.findChild (pitModel, "SinnerAdd_particle").GetComponent<ParticleSystem> ();
			sinnerAddParticle.Play ();
		}
	}

	/// <summary>
	/// Plays the pit's Module_particle, with the same lookup by name when the reference is missing.
	/// </summary>
	public void showPitModuleParticles() {
		//module particle
		if (pitModel == null) {
			pitModel = GameObject.Find ("ThePit");
		}
		if (pitModel != null) {
			ParticleSystem moduleParticle = commonScreenObject.findChild (pitModel, "Module_particle").GetComponent<ParticleSystem> ();
			moduleParticle.Play ();
		}
	}

	/// <summary>
	/// Plays the stove's Module_particle, finding the stove by the name Stove if the reference is
	/// missing.
	/// </summary>
	public void showStoveModuleParticles() {
		//module particle
		if (stoveModel == null) {
			stoveModel = GameObject.Find ("Stove");
		}
		if (stoveModel != null) {
			ParticleSystem moduleParticle = commonScreenObject.findChild (stoveModel, "Module_particle").GetComponent<ParticleSystem> ();
			moduleParticle.Play ();
		}
	}

	/// <summary>
	/// Plays the effect of a sinner moving from the pit to a station. A trail prefab is spawned on
	/// the pit and destroyed after 1 second. The station's Sinner_particle is tweened from y 55 to
	/// 0 with two 0.7 timing values and calls back endSinnerParticleTrail. The station model gets a
	/// scale pop and its click particle. Finally the aura and loops are re-derived from the station
	/// state.
	/// </summary>
	public void animatePitSinner(int slotIndex, bool isPaused) {
		GameObject particleObj = commonScreenObject.createPrefab (pitModel, "pitSinnerParticles_" + slotIndex, pitSinnerParticles, Vector3.zero, Vector3.one, Vector3.zero);
		TweenPosition tPos = particleObj.GetComponent<TweenPosition> ();
		commonScreenObject.playTween (tPos, true);
		particleObj.GetComponent<TrailRenderer> ().enabled = true;
		foreach (ParticleSystem particles in particleObj.GetComponentsInChildren<ParticleSystem>()) {
			particles.Play ();
		}
		commonScreenObject.destroyPrefabDelay(particleObj, 1f);

		// The slot is enqueued before the tween starts, so the matching callback can dequeue it;
		// overlapping calls rely on the callbacks firing in the same order.
		trailQueue.Enqueue(slotIndex);
		GameObject stationPartTrail = commonScreenObject.findChild (stationObjList [slotIndex], "Sinner_particle").gameObject;
		commonScreenObject.playTween (stationPartTrail.GetComponent<TweenPosition> (), true);
		// The completion callback is given as this component's gameObject and the method name
		// endSinnerParticleTrail.
		commonScreenObject.tweenPosition (stationPartTrail.GetComponent<TweenPosition> (), new Vector3 (0f, 55f, 0f), new Vector3 (0f, 0f, 0f), 0.7f, 0.7f, UITweener.Style.Once, gameObject, "endSinnerParticleTrail", true);
		stationPartTrail.GetComponent<TrailRenderer> ().enabled = true;
		foreach (ParticleSystem particles in stationPartTrail.GetComponentsInChildren<ParticleSystem>()) {
			particles.Play ();
		}

		TweenScale tScaleStation = commonScreenObject.findChild (stationObjList [slotIndex], "ModelRoot").GetComponent<TweenScale> ();
		commonScreenObject.playTween (tScaleStation, true);

		//playing of click particle, on catmachine spot
		ParticleSystem clickParticle = commonScreenObject.findChild (stationObjList [slotIndex], "Click_particle").GetComponent<ParticleSystem> ();
		clickParticle.Play ();

		updateAura (slotIndex, isPaused);
	}

	/// <summary>
	/// Tween completion callback from animatePitSinner that turns off the trail of the oldest
	/// pending slot; Dequeue throws on an empty queue, so it must fire once per animatePitSinner
	/// call.
	/// </summary>
	public void endSinnerParticleTrail() {
		int index = trailQueue.Dequeue ();
		GameObject stationPartTrail = commonScreenObject.findChild (stationObjList [index], "Sinner_particle").gameObject;
		stationPartTrail.GetComponent<TrailRenderer> ().enabled = false;
	}

	/// <summary>
	/// A smoke colour with alpha 0 means no output: NoOutput_particle is capped at maxEmit and
	/// played. Otherwise, for a real asset name, the first stopped system among Ingredient_particle
	/// (1), (2) and so on is chosen, so overlapping outputs use separate systems. It is textured
	/// with Images/ingredients/&lt;asset&gt;_mat, its Ingredient_fireworks child is coloured and
	/// capped, and it is played. If every numbered system is busy, nothing plays.
	/// </summary>
	public void playIngredientParticle(int slotIndex, IngredientV3 ing, Color smokeColor, int maxEmit) {
		string matName = ing.getAssetName ();
		if (smokeColor.a == 0) {
			//no output produced
			ParticleSystem particles = commonScreenObject.findChild (stationObjList [slotIndex], "NoOutput_particle").GetComponent<ParticleSystem> ();
			particles.maxParticles = maxEmit;
			particles.Play ();
		} else if (matName != string.Empty && matName != "none") {
			Transform ingSmoke = null;
			ParticleSystem ingParticles = null;
			int counter = 1;
			// The search counts up until a numbered name is missing; a busy system is reset to
			// null so that the loop keeps looking.
			while (ingParticles == null) {
				ingSmoke = commonScreenObject.findChild (stationObjList [slotIndex], "Ingredient_particle (" + counter + ")");
				if (ingSmoke == null) {
					break;
				}
				ingParticles = ingSmoke.GetComponent<ParticleSystem> ();
				if (!ingParticles.isStopped) {
					ingParticles = null;
				}
				counter++;
			}
			if (ingParticles != null) {
				ingParticles.GetComponent<Renderer> ().material = Resources.Load ("Images/ingredients/" + matName + "_mat") as Material;
				ParticleSystem ingFireParticles = commonScreenObject.findChild (ingSmoke.gameObject, "Ingredient_fireworks").GetComponent<ParticleSystem> ();
				ingFireParticles.GetComponent<Renderer> ().material = Resources.Load ("Materials/star_mat") as Material;
				ingFireParticles.startColor = smokeColor;
				ingFireParticles.maxParticles = maxEmit;
				ingParticles.Play ();
				// Starting and then pausing at once keeps the burst frozen until
				// unpauseAllParticleSystem resumes the paused station systems.
				if (hellGateController.isPaused ()) {
					ingParticles.Pause ();
				}
			}
		}
	}

	/// <summary>
	/// Re-derives the aura and loops for every slot, for example after a pause change.
	/// </summary>
	public void updateAllStationAura(bool isPaused) {
		foreach (int slotIndex in stationList.Keys) {
			updateAura (slotIndex, isPaused);
		}
	}

	/// <summary>
	/// Advances every occupied slot by elapsed seconds. Unbuilt stations only add build time. Built
	/// stations run passTimeOnCooldown, whose result ref id selects no output, maintenance done, a
	/// real output or nothing when it is empty. A real output may add an extra ingredient, adjusts
	/// quality for dirt and events, delivers the ingredients and animates them. A fired module or a
	/// durability penalty follows, then the aura, and the grid is refreshed once at the end.
	/// Returns the messages in order.
	/// </summary>
	public List<string> passTimeOnStations(int elapsed) {
		List<string> passMessage = new List<string> ();
		foreach (int slotIndex in stationList.Keys) {
			string outputResult = string.Empty;
			StationV3 station = stationList [slotIndex].getStation ();

			//only calculate existing stations
			if (station.getId () != string.Empty) {
				if (!station.buildComplete ()) {
					station.addBuildTimer (elapsed);
				} else {
					SinnerV3 passSinner = station.getProcessSinner ();
					StarchItem moduleResult = new StarchItem ();
					// The out parameter always overwrites moduleResult; a non-empty ref id in it
					// is tested further down to charge one module use.
					StationResult sortResult = station.passTimeOnCooldown (elapsed, player.getUpgradeValueByType (UpgradeType.MaintenanceTime), out moduleResult);
					bool gotOutput = false;
					// The two reserved ref ids are compared before the general case; the no-output
					// case sets gotOutput, so the durability penalty roll applies to it, while the
					// maintenance case sets nothing.
					if (sortResult.getRefId () == "999") {
						//nothing produced
						passMessage.Add (station.getName () + " failed to produce output.");
						showStationNoOutputParticles (slotIndex);
						gotOutput = true;
						audioController.playProcessEndAudio ();
					} else if (sortResult.getRefId () == "998"/*maintenanceDone*/) { 
						passMessage.Add (station.getName () + " maintenance completed.");
						audioController.playMaintenanceDoneAudio ();
					} else if (sortResult.getRefId () != string.Empty) {
						//set as successful result
						audioController.playProcessEndAudio ();
						bool replaceByExtraIngredient = false;
						
						Dictionary<string, int> addIngredientOutputList = new Dictionary<string, int> ();

						//check if output extra ingredients
						string extraOutputResult = sortResult.getResultIngredientRefId ();
						float extraOutputChance = sortResult.getResultIngredientChance ();
						// An extra ingredient needs a ref id, a chance above 0 and a successful
						// roll; it is stored under the key <refId>@<quality> with a count of 1.
						if (extraOutputResult != string.Empty && extraOutputChance > 0 && CommonAPI.randomizeChance (extraOutputChance)) {
							string extraTypeIndex = sortResult.getResultIngredientRefId () + "@" + sortResult.getResultIngredientQuality ();
							CommonAPI.debug ("addExtraString " + extraTypeIndex);
							addIngredientOutputList.Add (extraTypeIndex, 1);

							// checkIsOutputReplace decides whether the normal-output block below,
							// including the quality changes, delivery and animation, is skipped.
							replaceByExtraIngredient = sortResult.checkIsOutputReplace ();
						}
						//add ingredient output
						if (!replaceByExtraIngredient) {
							outputResult = string.Empty;
							//produce item
							IngredientV3 outputIngredient = gameData.getIngredientByRefId (station.getOutputIngredientRefId ());
							IngredientQuality outputQuality = station.calculateResultIngredientQuality (sortResult, passSinner);

							//clean machine reduce dirt on sinner by quality
							float cleanMachine = station.getStationModuleValue ("AUTO_WASH");
							StarchItem starchResult = station.getStationModule();
							if (cleanMachine > 0f) {

								bool lifespanReduced = station.reduceModuleLifespan (1);
								float passSinnerDirt = passSinner.getDirt ();
								float dirtMachine = cleanMachine * passSinnerDirt;
								passSinner.reduceDirt (dirtMachine);
								string lifespanMessage = string.Empty;
								if (lifespanReduced) {
										lifespanMessage = starchResult.getName () + " depleted.";
									}
									passMessage.Add (starchResult.getName () + " activated on " + station.getName () + ". Sinner Dirt reduced by " + CommonAPI.convertRatioToPercent2DP (dirtMachine) + "% " + lifespanMessage);
							}

							// The remaining dirt doubles as a chance: a successful roll lowers
							// quality one step (High to Mid, Mid to Low), while Low and None are
							// left unchanged and add no message.
							if(CommonAPI.randomizeChance(passSinner.getDirt())) {
								bool dirtEffect = true;
								switch (outputQuality) {
								case IngredientQuality.High:
									outputQuality = IngredientQuality.Mid;
									break;
								case IngredientQuality.Mid:
									outputQuality = IngredientQuality.Low;
									break;
								default:
									dirtEffect = false;
									break;
								}
								if (dirtEffect) {
									passMessage.Add (station.getName () + " output quality reduced due to dirt.");
								}
							}

							//use up quality raise effect
							float qualUpEffect = station.getChoiceEventEffect ("STATION_QUALITY_UP");
							// The quality-up and quality-down events are each rolled in turn after
							// dirt, so both can apply and cancel out. Each event's count is
							// reduced by one whether or not it fired.
							if (CommonAPI.randomizeChance (qualUpEffect)) {
								bool qualUpSuccessful = true;
								switch (outputQuality) {
								case IngredientQuality.Low:
									outputQuality = IngredientQuality.Mid;
									break;
								case IngredientQuality.Mid:
									outputQuality = IngredientQuality.High;
									break;
								default:
									qualUpSuccessful = false;
									break;
								}
								if (qualUpSuccessful) {
									passMessage.Add (station.getName () + " output quality increased.");
								}
							}
							//remove this quality effect after 1 use
							station.reduceCountOnChoiceEventEffect ("STATION_QUALITY_UP", 1);

							//use up quality decrease event
							float qualDownEffect = station.getChoiceEventEffect ("STATION_QUALITY_DOWN");
							if (CommonAPI.randomizeChance (qualDownEffect)) {
								bool qualDownSuccessful = true;
								switch (outputQuality) {
								case IngredientQuality.High:
									outputQuality = IngredientQuality.Mid;
									break;
								case IngredientQuality.Mid:
									outputQuality = IngredientQuality.Low;
									break;
								default:
									qualDownSuccessful = false;
									break;
								}
								if (qualDownSuccessful) {
									passMessage.Add (station.getName () + " output quality decreased.");
								}
							}
							//remove this quality effect after 1 use
							station.reduceCountOnChoiceEventEffect ("STATION_QUALITY_DOWN", 1);

							//dont add if primary without result quality
							if (outputIngredient.getIngredientRefId () != string.Empty) {
								// An ingredient with an empty ref id adds nothing, and a PRIMARY
								// ingredient with quality None is dropped. The key uses the
								// extra-ingredient format, so an extra and a normal X@Mid merge
								// into X@Mid with a count of 2.
								if (!(outputIngredient.getIngredientType () == "PRIMARY" && outputQuality == IngredientQuality.None)) {
									//update station with primary or not primary
									string normalIndex = outputIngredient.getIngredientRefId () + "@" + outputQuality;
									CommonAPI.debug ("resultIndex " + normalIndex);
									if (addIngredientOutputList.ContainsKey (normalIndex)) {
										addIngredientOutputList [normalIndex]++;
									} else {
										addIngredientOutputList.Add (normalIndex, 1);
									}
								}
							}
							passMessage.AddRange (doStationOutput (station, addIngredientOutputList));
							//play animation
							StartCoroutine (showStationOutputParticles (slotIndex, addIngredientOutputList));

						}
						// Every non-reserved result, including the replace case, counts as output
						// for the penalty roll and stops the sorting visuals.
						gotOutput = true;
						stopSortingAnimation (slotIndex);
					}

					// A module that fired uses one unit of lifespan and rules out the durability
					// penalty for this pass; otherwise an output rolls getDurabilityPenaltyChance
					// for extra damage.
					if (moduleResult.getStarchItemRefId () != string.Empty) {
						bool lifespanReduced = station.reduceModuleLifespan (1);
						string lifespanMessage = string.Empty;
						if (lifespanReduced) {
							lifespanMessage = moduleResult.getName () + " depleted.";
						}
						passMessage.Add (moduleResult.getName () + " activated on " + station.getName () + ". " + lifespanMessage);
					} else if(gotOutput && CommonAPI.randomizeChance(sortResult.getDurabilityPenaltyChance())) {
						//if no modules and has gotOutput check durability penalty chance
						int durabilityPenalty = sortResult.getDurabilityPenalty();
						station.reduceDurability (durabilityPenalty);
						passMessage.Add (station.getName () + " took " + durabilityPenalty + " additional damage.");
					}

					updateAura (slotIndex, false);
				}
			}
		}
		// One grid refresh after all slots, so icons and effects match the new state.
		updateStationGrid ();
		return passMessage;
	}

	/// <summary>
	/// Splits each &lt;refId&gt;@&lt;quality&gt; key, builds a message that shows quality only for
	/// PRIMARY ingredients, and passes ingredient, quality and count to the hell gate controller to
	/// add with animation. A key without @ throws on the second split element.
	/// </summary>
	private List<string> doStationOutput(StationV3 aStation, Dictionary<string, int> outputList) {
		List<string> displayMessage = new List<string> ();
		//display outputs
		foreach (string outputTypeQuality in outputList.Keys) {
			string[] outputSplit = outputTypeQuality.Split ('@');
			IngredientV3 outputIngredient = gameData.getIngredientByRefId (outputSplit [0]);
			IngredientQuality outputIngredientQuality = CommonAPI.convertStringToIngredientQuality (outputSplit [1]);
			string outputMsg = string.Empty;
			if (outputIngredient.getIngredientType () != "PRIMARY") {
				outputMsg = aStation.getName () + " produced " + outputIngredient.getIngredientName () + " x" + outputList [outputTypeQuality];
			} else {
				outputMsg = aStation.getName () + " produced " + outputIngredient.getIngredientName () + " (Quality: " + outputIngredientQuality + ") x" + outputList [outputTypeQuality];
			}
			if (hellGateController == null) {
				hellGateController = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController> ();
			}
			hellGateController.addIngredientWithAnim (outputIngredient, outputIngredientQuality, outputList [outputTypeQuality]);
			displayMessage.Add (outputMsg);
		}
		return displayMessage;
	}

	public void showStationModuleParticles(int sInd) {
		ParticleSystem moduleParticle = commonScreenObject.findChild (stationObjList [sInd], "Module_particle").GetComponent<ParticleSystem> ();
		moduleParticle.Play (true);
	}

	/// <summary>
	/// Color.clear has alpha 0, which playIngredientParticle treats as no output; 7 caps its
	/// particles.
	/// </summary>
	public void showStationNoOutputParticles(int sInd) {
		playIngredientParticle (sInd, new IngredientV3(), Color.clear, 7);
	}

	/// <summary>
	/// Coroutine. For each output entry it picks the smoke colour and count by quality: High 7 with
	/// the epic burst, Mid 5 with the good burst, Low 3, anything else white 5. It then plays one
	/// burst per unit with a 0.8 second wait after each, so a count of 3 spends 2.4 seconds
	/// waiting.
	/// </summary>
	public IEnumerator showStationOutputParticles(int sInd, Dictionary<string, int> outputList) {
		foreach (string outputTypeQuality in outputList.Keys) {
			string[] outputSplit = outputTypeQuality.Split ('@');
			IngredientV3 aIng = gameData.getIngredientByRefId (outputSplit [0]);
			IngredientQuality aQuality = CommonAPI.convertStringToIngredientQuality (outputSplit [1]);
			int aCount = outputList [outputTypeQuality];
			Color resultSmokeColor = Color.white;
			int resultSmokeCount = 5;
			string specialParticleName = string.Empty;
			switch (aQuality) {
			case IngredientQuality.High:
				specialParticleName = "Ingredient_special_epic";
				resultSmokeColor = CommonAPI.hexToColor ("F59231");
				resultSmokeCount = 7;
				break;
			case IngredientQuality.Mid:
				specialParticleName = "Ingredient_special_good";
				resultSmokeColor = CommonAPI.hexToColor ("2ECBF7");
				resultSmokeCount = 5;
				break;
			case IngredientQuality.Low:
				resultSmokeColor = CommonAPI.hexToColor ("4DCF5A");
				resultSmokeCount = 3;
				break;
			}


			for (int i = 0; i < aCount; i++) {
				if (specialParticleName != string.Empty) {
					//extraSmoke
					ParticleSystem extraEmit = commonScreenObject.findChild (stationObjList [sInd], specialParticleName).GetComponent<ParticleSystem> ();
					extraEmit.Play ();
					if (hellGateController.isPaused ()) {
						extraEmit.Pause ();
					}
				}
				//determine if quality is high, medium, low, color of smoke
				playIngredientParticle (sInd, aIng, resultSmokeColor, resultSmokeCount);
				//then wait here depending on count
				yield return new WaitForSeconds (0.8f);
			}
		}
	}


	/// <summary>
	/// Plays the scale pop of PitModelRoot through the shared tween helper.
	/// </summary>
	public void showPitScaleTween() {
		TweenScale pitScale = commonScreenObject.findChild (pitModel, "PitModelRoot").GetComponent<TweenScale> ();
		commonScreenObject.playTween (pitScale, true);
	}

	/// <summary>
	/// Plays the scale pop of StoveModelRoot through the shared tween helper.
	/// </summary>
	public void showStoveScaleTween() {
		TweenScale stoveScale = commonScreenObject.findChild (stoveModel, "StoveModelRoot").GetComponent<TweenScale> ();
		commonScreenObject.playTween (stoveScale, true);
	}

	/// <summary>
	/// Passes the call to the StationV3 overload; unknown indices give an empty string.
	/// </summary>
	public string getStationInfoString(int aStationIndex) {
		if (stationList.ContainsKey(aStationIndex)) {
			StationV3 station = stationList [aStationIndex].getStation ();
			return getStationInfoString (station);
		}
		return string.Empty;
	}

	/// <summary>
	/// Builds multi-line info text, or an empty string for an empty station. The processing time
	/// subtracts the rounded ProcessTime upgrade share; for example, 60 seconds with 0.25 shows
	/// Processing Time: 45s (-15s). Durability, any equipped module with its remaining uses and
	/// each sinner effect follow.
	/// </summary>
	public string getStationInfoString(StationV3 aStation) {
		string stationInfo = string.Empty;
		if (aStation.getId () != string.Empty) {
			stationInfo += aStation.getName ();
			stationInfo += "\n\n" + aStation.getDesc ();
			stationInfo += "\n";
			//reduce cooldown time by speed boost
			int reduceSecs = Mathf.RoundToInt (player.getUpgradeValueByType (UpgradeType.ProcessTime) * aStation.getCooldownTime ());
			stationInfo += "\nProcessing Time: " + (aStation.getCooldownTime () - reduceSecs) + "s";
			if (reduceSecs > 0) {
				stationInfo += " (-" + reduceSecs + "s)";
			}

			stationInfo += "\nDurability: " + aStation.getDurability () + "/" + aStation.getMaxDurability ();

			StarchItem starchResult = aStation.getStationModule();

			if (starchResult.getStarchItemRefId () != string.Empty) {
				stationInfo += "\n\nEquipped Module: " + starchResult.getName () + "\n" + starchResult.getDesc () + "\nRemaining Uses: " + aStation.getModuleLifespan();
			}

			List<Hashtable> choiceResult = aStation.getChoiceEventEffectList ();
			if (choiceResult.Count > 0) {
				stationInfo += "\n\nSinner Effects:";
				foreach (Hashtable effect in choiceResult) {
					// Every effect Hashtable needs a type key; mult and count default to 0 when
					// absent, and a STATION_TIME effect with a mult of 0 adds no line.
					string typeReward = effect ["type"].ToString ();
					float rewardMult = 0f;
					if (effect.ContainsKey ("mult")) {
						rewardMult = CommonAPI.parseFloat (effect ["mult"].ToString ());
					}
					int rewardCount = 0;
					if (effect.ContainsKey ("count")) {
						rewardCount = CommonAPI.parseInt (effect ["count"].ToString ());
					}
					switch (typeReward) {
					case "STATION_TIME":
						if (rewardMult > 0) {
							stationInfo += "\nProcessing Duration +" + CommonAPI.convertRatioToPercent2DP (rewardMult) + "% (" + rewardCount + " sinners)";
						} else if (rewardMult < 0f) {
							stationInfo += "\nProcessing Duration -" + CommonAPI.convertRatioToPercent2DP (rewardMult) + "% (" + rewardCount + " sinners)";
						}
						break;
					case "STATION_QUALITY_UP":
						stationInfo += "\nChance of Output Quality Increase +" + CommonAPI.convertRatioToPercent2DP (rewardMult) + "% (" + rewardCount + " sinners)";
						break;
					case "STATION_QUALITY_DOWN":
						stationInfo += "\nChance of Output Quality Decrease +" + CommonAPI.convertRatioToPercent2DP (rewardMult) + "% (" + rewardCount + " sinners)";
						break;
					}
				}
			}
		}
		return stationInfo;
	}

	//menu should showup visible by default
	public void openStationMenu(int stationIndex) {
		//enlarge station object
		TweenScale tScaleStation = commonScreenObject.findChild (stationObjList [stationIndex], "ModelRoot").GetComponent<TweenScale> ();
		commonScreenObject.playTween (tScaleStation, true);

		// MenuRoot is raised above the station before the menu prefab is created under it.
		GameObject stationMenuRoot = commonScreenObject.findChild (stationObjList [stationIndex], "MenuRoot").gameObject;
		BoxCollider stationTrigger = commonScreenObject.findChild (stationObjList[stationIndex], "ModelRoot/StationObj_" + stationIndex).GetComponent<BoxCollider> ();
		//calculate position (y+2) * (size of x) times particle view size
		int stationMenuTopEdge = Mathf.CeilToInt((2.5f * stationTrigger.center.y + stationTrigger.size.y / 2f + 2f) * stationTrigger.transform.localScale.x);
		stationMenuRoot.transform.localPosition = new Vector3 (stationMenuRoot.transform.localPosition.x, stationMenuTopEdge, stationMenuRoot.transform.localPosition.z);
		// closeStationMenu later reads the slot back from this MenuObj_<index> name, and
		// checkReopenStationMenu looks for the same name.
		stationMenuObj = commonScreenObject.createPrefab (stationMenuRoot, "MenuObj_" + stationIndex, "Prefabs/V3/stationMenuObj");
        GameObject maintenanceButton = commonScreenObject.findChild(stationMenuObj, "MaintenanceButton").gameObject;
	    // The slot suffix lets closeStationMenu find the button again as
	    // MaintenanceButton_<index>.
	    maintenanceButton.name = maintenanceButton.name + "_" + stationIndex;
        StationV3 station = getStationByIndex(stationIndex);

        // Maintenance is offered only while durability is below its maximum.
        if (station.getDurability() < station.getMaxDurability())
        {
            maintenanceButton.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            maintenanceButton.GetComponent<UIButton>().isEnabled = false;
        }

        commonScreenObject.tweenScale (maintenanceButton.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 0.3f, 0.1f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenScale (commonScreenObject.findChild(stationMenuObj, "LayoutButton").GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 0.3f, 0.1f, UITweener.Style.Once, null, string.Empty, true);
		stationMenuObj.GetComponent<CameraFacingBillboard>().updateAngle();
	}

	/// <summary>
	/// Reads the slot from the text after the first underscore of MenuObj_&lt;index&gt;. The menu
	/// is renamed with a Destroy_ prefix so that checkReopenStationMenu no longer finds it, and
	/// both buttons are tweened down to zero. The LayoutButton tween calls destroyStationMenuObj
	/// when it finishes.
	/// </summary>
	public void closeStationMenu() {
		if (stationMenuObj != null) {
			CommonAPI.debug(stationMenuObj.name);
			int index = CommonAPI.parseInt (stationMenuObj.name.Split ('_')[1]);
			stationMenuDestroyObj = stationMenuObj;
			stationMenuDestroyObj.name = "Destroy_" + stationMenuDestroyObj.name;
		//play back animation and change menu name
			commonScreenObject.tweenScale (commonScreenObject.findChild(stationMenuObj, "MaintenanceButton_" + index).GetComponent<TweenScale>(), Vector3.one, Vector3.zero, 0.3f, 0.1f, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenScale (commonScreenObject.findChild(stationMenuObj, "LayoutButton").GetComponent<TweenScale>(), Vector3.one, Vector3.zero, 0.3f, 0.2f, UITweener.Style.Once, gameObject, "destroyStationMenuObj", true);
		stationMenuObj = null;
		}
	}

	/// <summary>
	/// Destroys the menu recorded by the last closeStationMenu call, if it still exists.
	/// </summary>
	private void destroyStationMenuObj() {
		if (stationMenuDestroyObj != null) {
			commonScreenObject.destroyPrefabImmediate (stationMenuDestroyObj);
		}
	}

	/// <summary>
	/// Returns false while an open menu for this slot exists; closing menus have been renamed and
	/// do not count.
	/// </summary>
	public bool checkReopenStationMenu(int stationIndex) {
		if (commonScreenObject.findChild(stationObjList [stationIndex], "MenuRoot/MenuObj_" + stationIndex) != null) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// For every station mesh that has a Rigidbody, freezes its physics with isKinematic and
	/// disables its BoxCollider; enableStationObj reverses both. Meshes without a Rigidbody are
	/// left untouched.
	/// </summary>
	public void disableStationObj() {
		GameObject modelRoot;
		foreach (KeyValuePair<int, GameObject> s in stationObjList) {
			// The Transform result is used as a bool through Unity's implicit conversion, which is
			// true only for an existing object.
			if (commonScreenObject.findChild (s.Value, "ModelRoot/StationObj_" + s.Key)) {
				modelRoot = commonScreenObject.findChild (s.Value, "ModelRoot/StationObj_" + s.Key).gameObject;
				if (modelRoot.GetComponent<Rigidbody> () != null) {
					modelRoot.GetComponent<Rigidbody> ().isKinematic = true;
					modelRoot.GetComponent<BoxCollider> ().enabled = false;
				}
			}
		}
	}

	public void enableStationObj() {
		GameObject modelRoot;
		foreach (KeyValuePair<int, GameObject> s in stationObjList) {
			if (commonScreenObject.findChild (s.Value, "ModelRoot/StationObj_" + s.Key)) {
				modelRoot = commonScreenObject.findChild (s.Value, "ModelRoot/StationObj_" + s.Key).gameObject;
				if (modelRoot.GetComponent<Rigidbody> () != null) {
					modelRoot.GetComponent<Rigidbody> ().isKinematic = false;
					modelRoot.GetComponent<BoxCollider> ().enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Returns false whenever the hell gate is paused; otherwise a stationAnimations setting of 0
	/// means on and any other value means off.
	/// </summary>
	public bool checkStationAnimOn() {
		if (hellGateController.isPaused ()) {
			return false;
		} else {
			int stationAnimVal = gameData.getSettingsByPlayerPrefName ("stationAnimations").getAssignedInt ();
			bool stationAnimOn = (stationAnimVal == 0) ? true : false;
			return stationAnimOn;
		}
	}

	/// <summary>
	/// A backgroundEffects setting of 0 means on and any other value means off; unlike
	/// checkStationAnimOn, it ignores pause.
	/// </summary>
	public bool checkBgParticlesOn() {
		int bgParticlesVal = gameData.getSettingsByPlayerPrefName ("backgroundEffects").getAssignedInt ();
		bool bgParticlesOn = (bgParticlesVal == 0) ? true : false;
		return bgParticlesOn;
	}
}
