/*
 * Snaps draggable station bases onto a fixed grid of local positions and records where each
 * numbered station sits. The grid and the station-position dictionary are built in Awake, so
 * presetLevel, processPress and the save and load methods depend on Awake having run first. During
 * the Layout state, processPress moves a pressed StationBase_N to the nearest free grid cell and
 * updates entry N. processHover toggles a cyan glow on the station under the cursor. The get, set
 * and force methods let saved positions be read back and reapplied.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageGridController : MonoBehaviour {
    private Camera NGUICameraScene;
    private HellGateV3ProtoController mainController;
    private GameV3 game;
    private AudioController audioController;

    private int gridX;
    private int gridZ;
    private int size;
    /// <summary>
    /// Local-space cell centres at y = 0, filled x-major: all z values for the first x, then the
    /// next x.
    /// </summary>
    private List<Vector3> grid;
    /// <summary>
    /// Maps the number after the underscore in a StationBase name to that station's current local
    /// position; the map's values double as the set of occupied cells.
    /// </summary>
    private Dictionary<int, Vector3> stationPostLit; // adding key - int represents index number
    private GameObject test;
    private GameObject pit;
    private GameObject stove;
    public GameObject gridChecker;  // objects used to locate which grid a station should locate to
    

    /// <summary>
    /// GameObject.Find only returns active objects, so each of these named objects must exist and
    /// be active when this component wakes.
    /// </summary>
    void Awake() {
        NGUICameraScene = GameObject.Find("NGUICameraScene").GetComponent<Camera>();
        game = GameObject.Find("Game").GetComponent<GameV3>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        mainController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();

        pit = transform.Find("ThePit").gameObject;
        stove = transform.Find("Stove").gameObject;

        setupGrid();
    }

    private void setupGrid() {
        size = Constants.GRID_SIZE;

        gridX = 10;
        gridZ = 10;

        grid = new List<Vector3>();

        stationPostLit = new Dictionary<int, Vector3>();

        int a = 0;
		int c = 0;

        int x = 0;
        int z = 0;

        // gridX / 2 is integer division, giving 5, so indices 0..9 map to offsets -5..4 cells.
        // With spacing s, a runs from -5s to 4s, which makes the grid extend one cell further on
        // the negative side.
        int xStart = Mathf.CeilToInt(gridX / 2);
        int zStart = Mathf.CeilToInt(gridZ / 2);

        for (x = 0; x < gridX; x++) {
            a = (x - xStart) * size;

            for (z = 0; z < gridZ; z++) {
                c = (z - zStart) * size;

                grid.Add(new Vector3(a, 0, c));
            }

        }
    }

    // add all the stations to a dictionary
    public void presetLevel(LevelV3 aLevel) {
        stationPostLit.Clear();

        // Keys run from 1 to the slot count; every StationBase_i in that range must be found, or
        // reading its transform fails.
        for( int i = 1; i <= aLevel.getSlotCount(); i++ ) {
            stationPostLit.Add( i, GameObject.Find("StationBase_" + i).transform.localPosition);
        }
    }

    public void processPress( bool isOver, GameObject hoverObj ) {
        GameState state = mainController.getGameState();

        string objectName = hoverObj.name;

        if (isOver) {
            switch (objectName.Split ('_') [0]) {
            case "StationBase":
                if (state == GameState.Layout && !InvalidMousePos()) {
                    // convert to world coordinates
                    float targetZ = NGUICameraScene.WorldToScreenPoint (hoverObj.transform.position).z;
                    Vector3 targetPos = NGUICameraScene.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, targetZ));

                    // applying the dragging to gridChecker
                    gridChecker.transform.position = targetPos;
                
                    // use gridChecker to locate the closest grid
                    targetPos = calculateGrid (gridChecker.transform.localPosition);

                    // A cell is taken only if a match was found, no station already sits there,
                    // and it is not the pit or stove cell. Because Vector3.zero also means "no
                    // match", the centre cell at index offset (0, 0) is never accepted here.
                    if (targetPos != Vector3.zero && !stationPostLit.ContainsValue (targetPos) && !InvalidPos (targetPos)) {
                        hoverObj.transform.localPosition = targetPos;
                        
                        // play audio
                        audioController.playPillarMoveAudio(objectName.Split ('_') [1]);

                        // The name suffix is parsed as the key, so entry N always follows station
                        // StationBase_N.
                        stationPostLit [CommonAPI.parseInt (objectName.Split ('_') [1])] = targetPos;
                    }
                }
                break;
            }
        }
    }

    public void processHover( bool isOver, GameObject hoverObj) {
        string objectName = hoverObj.name;
        GameState state = mainController.getGameState();

        if (isOver) {
            switch (objectName.Split ('_') [0]) {
            case "StationBase":
                // Highlighting applies only in the Layout state; the else branch below clears it
                // when the cursor leaves.
                if (state == GameState.Layout && hoverObj != null) {
                    foreach (GlowObject child in hoverObj.GetComponentsInChildren<GlowObject>()) {
                        child.setColor (Color.cyan);
                        child.enableHighlight ();
                    }
                }
                break;
            }

        } else {
            switch (objectName.Split ('_') [0]) {
            case "StationBase":
                if (state == GameState.Layout && hoverObj != null) {
                    foreach (GlowObject child in hoverObj.GetComponentsInChildren<GlowObject>()) {
                        child.disableHighlight();
                    }
                }
                break;
            }

        }
    }

    private Vector3 calculateGrid(Vector3 targetPos) {
        targetPos = new Vector3 (targetPos.x, 0, targetPos.z);

        foreach (Vector3 pos in grid) {
            // The first cell within GRID_SIZE - 2 in list order is returned, so x-major order
            // decides between overlapping candidates.
            if (Vector3.Distance(pos, targetPos) <= Constants.GRID_SIZE - 2) {
                return pos;
            }
        }
        return Vector3.zero;
    }

    private bool InvalidMousePos() {
        Vector3 mousePos = NGUICameraScene.ScreenToViewportPoint( Input.mousePosition );

        float xBorder = 0.075f;
        float yBorder = 0.075f;

        // Example: a viewport x of 0.05 gives 0.05 - 0.075 < 0, so presses within 7.5% of any
        // screen edge are rejected.
        return ( mousePos.x - xBorder < 0 )
            || ( mousePos.x + xBorder > 1 )
            || ( mousePos.y - yBorder < 0 )
            || ( mousePos.y + yBorder > 1 );  
    }

    private bool InvalidPos(Vector3 pos) {
        // Only x and z are compared, by exact equality. This works because grid cells are whole
        // multiples of the spacing.
        return (pos.x == pit.transform.localPosition.x && pos.z == pit.transform.localPosition.z) || 
               (pos.x == stove.transform.localPosition.x && pos.z == stove.transform.localPosition.z);
    }

    // for save n load
    public Dictionary<int, Vector3> getStationPosList() {
        return stationPostLit;
    }
    public void setStationPosList(Dictionary<int, Vector3> aPosList) {
        // If aPosList is the same instance as the current dictionary, Clear empties it before it
        // is assigned.
        stationPostLit.Clear ();

        stationPostLit = aPosList;
    }

    public void forceStationPos(Dictionary<int, Vector3> aPosList) {
        foreach (KeyValuePair<int, Vector3> entry in aPosList) {
            int index = entry.Key;
            Vector3 pos = entry.Value;

            GameObject tmp = GameObject.Find("StationBase_" + index);
            // Stations that cannot be found and zero positions are skipped; otherwise the indexer
            // adds or overwrites entry index.
            if( tmp != null && pos != Vector3.zero ) {
                tmp.transform.localPosition = pos;
                stationPostLit[ index ] = pos;
            }
        }
    }
}
