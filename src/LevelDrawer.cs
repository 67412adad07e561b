/*
 * A play-mode level painter. While Space is held, a left click places the selected prefab under a
 * target parent at the mouse position, snapped to a tile grid for Near and Far. The inspector
 * grids map each hotkey in keys to one prefab per draw type; Awake builds lookup tables from them,
 * and Update uses those tables to swap the cursor's prefab, while keys 1 to 4 switch the draw
 * type. Placed objects are stacked so Escape removes the newest, backquote moves to the next
 * sibling parent, and the scroll wheel shifts the cursor's sorting order.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelDrawer : SerializedMonoBehaviour
{
    private enum DrawType { Near, Far, Object, Spawner }

    [SerializeField]
    private bool use;
    [SerializeField]
    private SpriteRenderer cursor;
    /// <summary>
    /// The grids are width by height, 8 x 3, which allows up to 24 hotkeys per draw type.
    /// </summary>
    private const int width = 8;
    private const int height = 3;
    /// <summary>
    /// Set from the Tab key every frame. While it is held, the inspector shows the key grid instead
    /// of the prefab grids.
    /// </summary>
    private bool pressTab;
    [SerializeField]
    private float camSpeed = 1;
    [SerializeField]
    private float tileWidth = 1.28f;
    #region 딕셔너리
    private Dictionary<KeyCode, GameObject> keyToNearPrefab;
    private Dictionary<KeyCode, GameObject> keyToFarPrefab;
    private Dictionary<KeyCode, GameObject> keyToObjectPrefab;
    private Dictionary<KeyCode, GameObject> keyToSpawnerPrefab;
    #endregion

    #region 에디터에서 세팅 가능한 프로퍼티
    [SerializeField]
    [OnValueChanged("OnUpdateDrawType", false)]
    private DrawType drawType = DrawType.Near;
    [HideIf("pressTab", true)]
    [ShowIf("drawType", DrawType.Near, true)]
    [TableMatrix(SquareCells = true)]
    [SerializeField]
    private GameObject[,] nearPrefabs = new GameObject[width, height];
    [HideIf("pressTab", true)]
    [ShowIf("drawType", DrawType.Far, true)]
    [TableMatrix(SquareCells = true)]
    [SerializeField]
    private GameObject[,] farPrefabs = new GameObject[width, height];
    [HideIf("pressTab", true)]
    [ShowIf("drawType", DrawType.Object, true)]
    [TableMatrix(SquareCells = true)]
    [SerializeField]
    private GameObject[,] objectPrefabs = new GameObject[width, height];
    [HideIf("pressTab", true)]
    [ShowIf("drawType", DrawType.Spawner, true)]
    [TableMatrix(SquareCells = true)]
    [SerializeField]
    private GameObject[,] spawnerPrefabs = new GameObject[width, height];
    [ShowIf("pressTab", true)]
    [TableMatrix(SquareCells = true)]
    [SerializeField]
    private KeyCode[,] keys = new KeyCode[width, height];
    [HideLabel, PreviewField(100, ObjectFieldAlignment.Center), Space(10)]
    [SerializeField]
    private GameObject currentPrefab;

    [ShowInInspector]
    private string cursorLayer { get { return cursor.sortingLayerName; } }
    [ShowInInspector]
    private int cursorOrder { get { return cursor.sortingOrder; } }
    [Header("Target")]
    [OnValueChanged("OnUpdateParent", false)]
    [ReadOnly]
    [SerializeField]
    private Transform parent;
    #endregion
    /// <summary>
    /// Objects placed in this session, newest on top, so Escape can undo them.
    /// </summary>
    private Stack<GameObject> stack;
    /// <summary>
    /// Grid origin: the parent's position modulo tileWidth, recomputed every frame.
    /// </summary>
    private Vector3 center;

    public static bool isPlaying { get; private set; }

    [Button(ButtonSizes.Small)]
    void InvalidatedCheck()
    {
        var validSet = new HashSet<PlatformSet>();
        var sets = FindObjectsOfType<PlatformSet>();
        foreach (var set in sets)
        {
            foreach (Transform child in set.transform)
            {
                if (child.name.ToLower().Contains("near"))
                {
                    foreach (Transform far in child)
                    {
                        if (far.name.ToLower().Contains("far"))
                        {
                            validSet.Add(set);
                        }
                    }
                }
            }
        }
        validSet.Select(s => s.name).ForEach(Debug.Log);
    }

    private void Awake()
    {
        isPlaying = true;
        // The cursor sprite is copied from the prefab's SpriteRenderer, so every paintable prefab
        // needs one.
        if (currentPrefab != null)
        {
            cursor.sprite = currentPrefab.GetComponent<SpriteRenderer>().sprite;
            OnUpdateDrawType();
        }
        stack = new Stack<GameObject>();
        keyToNearPrefab = new Dictionary<KeyCode, GameObject>();
        keyToFarPrefab = new Dictionary<KeyCode, GameObject>();
        keyToObjectPrefab = new Dictionary<KeyCode, GameObject>();
        keyToSpawnerPrefab = new Dictionary<KeyCode, GameObject>();
        // Each key cell pairs with the same cell in every prefab grid. Empty prefab cells are
        // skipped, and a key reused within one draw type makes Dictionary.Add throw.
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var key = keys[x, y];
                var near = nearPrefabs[x, y];
                var far = farPrefabs[x, y];
                var obj = objectPrefabs[x, y];
                var spawner = spawnerPrefabs[x, y];
                if (near != null)
                {
                    keyToNearPrefab.Add(key, near);
                }
                if (far != null)
                {
                    keyToFarPrefab.Add(key, far);
                }
                if (obj != null)
                {
                    keyToObjectPrefab.Add(key, obj);
                }
                if (spawner != null)
                {
                    keyToSpawnerPrefab.Add(key, spawner);
                }
            }
        }
    }

    /// <summary>
    /// Uses the top-left cell of the matching grid as the prefab and sets the cursor's layer. Tile
    /// cursors get a half-tile offset; with tileWidth 1.28 that is (-0.64, -0.64, -0.64). Object
    /// and Spawner keep whatever sorting order the cursor already had.
    /// </summary>
    private void OnUpdateDrawType()
    {
        if (drawType == DrawType.Near)
        {
            currentPrefab = nearPrefabs[0, 0];
            cursor.sortingLayerName = "Platform Set";
            cursor.sortingOrder = 1;
            cursor.transform.localPosition = Vector3.one * -tileWidth / 2;
        }
        else if (drawType == DrawType.Far)
        {
            currentPrefab = farPrefabs[0, 0];
            cursor.sortingLayerName = "Platform Set";
            cursor.sortingOrder = -1;
            cursor.transform.localPosition = Vector3.one * -tileWidth / 2;
        }
        else if (drawType == DrawType.Object)
        {
            cursor.sortingLayerName = "Platform Set";
            currentPrefab = objectPrefabs[0, 0];
            cursor.transform.localPosition = Vector3.zero;
        }
        else if (drawType == DrawType.Spawner)
        {
            cursor.sortingLayerName = "Default";
            currentPrefab = spawnerPrefabs[0, 0];
            cursor.transform.localPosition = Vector3.zero;
        }
        cursor.sprite = currentPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Infers the draw type from the parent's name. A name containing both "Nears" and "Fars" ends
    /// up as Far, because that check runs second.
    /// </summary>
    void OnUpdateParent()
    {
        if (parent == null)
        {
            return;
        }
        if (parent.name.Contains("Nears"))
        {
            drawType = DrawType.Near;
        }
        if (parent.name.Contains("Fars"))
        {
            drawType = DrawType.Far;
        }
    }

    /// <summary>
    /// The left and right arrows pan the main camera at camSpeed units per second.
    /// </summary>
    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Camera.main.transform.position += Vector3.left * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Camera.main.transform.position += Vector3.right * camSpeed * Time.deltaTime;
        }
    }

    private void Update()
    {
        pressTab = Input.GetKey(KeyCode.Tab);
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            drawType = DrawType.Near;
            OnUpdateDrawType();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            drawType = DrawType.Far;
            OnUpdateDrawType();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            drawType = DrawType.Object;
            OnUpdateDrawType();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            drawType = DrawType.Spawner;
            OnUpdateDrawType();
        }
        // Without a target parent, only switching the draw type works.
        if (parent == null)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && stack.Count > 0)
        {
            Destroy(stack.Pop());
        }
        // Moves the target to the next sibling under the parent's parent, wrapping from the last
        // child back to the first; with 3 siblings, index 2 goes to 0.
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            var nextIndex = 0;
            for (int i = 0; i < parent.parent.childCount; i++)
            {
                if (parent.parent.GetChild(i) == parent)
                {
                    nextIndex = (i + 1) % parent.parent.childCount;
                    parent = parent.parent.GetChild(nextIndex);
                    break;
                }
            }
        }
        // Each frame with scroll input changes the cursor's sorting order by exactly one, whatever
        // the scroll amount.
        var scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll < 0)
        {
            cursor.sortingOrder--;
        }
        if (0 < scroll)
        {
            cursor.sortingOrder++;
        }

        center = new Vector3(parent.transform.position.x % tileWidth, parent.transform.position.y % tileWidth);
        // With use off, painting and hotkey selection are disabled, but Escape undo, backquote
        // cycling and scrolling still work.
        if (!use)
        {
            return;
        }
        var editMode = Input.GetKey(KeyCode.Space);
        cursor.gameObject.SetActive(editMode);
        if (editMode)
        {
            // While painting, only the target parent stays visible among its siblings; a parent
            // that is a root skips this.
            if (parent.root != parent)
            foreach (Transform child in parent.parent)
            {
                child.gameObject.SetActive(child == parent);
            }
            var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0;
            if (drawType != DrawType.Object && drawType != DrawType.Spawner)
            {
                // Snaps to the grid cell below and to the left of the mouse. The int cast
                // truncates toward zero, so for negative offsets the decrement turns it into a
                // floor. For example, with tileWidth 1.28 and an offset of -0.5, x casts to 0;
                // since -0.5 < 0, x becomes -1 and the tile sits at center.x - 1.28.
                var x = (int)((position.x - center.x) / tileWidth);
                var y = (int)((position.y - center.y) / tileWidth);
                if (position.x - center.x < x * tileWidth)
                {
                    x--;
                }
                if (position.y - center.y < y * tileWidth)
                {
                    y--;
                }
                var px = center.x + x * tileWidth;
                var py = center.y + y * tileWidth;
                position.x = px;
                position.y = py;
            }
            else if (Input.GetKey(KeyCode.LeftShift))
            {
                // Holding Left Shift snaps Object and Spawner placement to the nearest half unit,
                // e.g. 1.3 becomes Math.Round(2.6)/2 = 1.5. Math.Round rounds midpoints to even,
                // so 1.25 becomes 1.0.
                var x = (double)position.x;
                var y = (double)position.y;
                x = Math.Round(x * 2) / 2;
                y = Math.Round(y * 2) / 2;
                position = new Vector2((float)x, (float)y);
            }
            cursor.transform.position = position;
            if (Input.GetMouseButtonDown(0))
            {
                // The placed sprite takes the cursor's sorting layer and an order one above the
                // cursor's.
                var obj = Instantiate(currentPrefab, position, Quaternion.identity, parent);
                obj.transform.position = position;
                stack.Push(obj);
                var sr = obj.GetComponent<SpriteRenderer>();
                sr.sortingLayerName = cursor.sortingLayerName;
                sr.sortingOrder = cursor.sortingOrder + 1;
                // Spawner sprites are forced to order -1, whatever the cursor's order is.
                if (drawType == DrawType.Spawner)
                {
                    sr.sortingOrder = -1;
                    Action showRenderer = () => { sr.enabled = true; };
                    StartCoroutine(showRenderer.After(0.3f));
                }
            }
        }
        else if (parent.root != parent)
        {
            foreach (Transform child in parent.parent)
            {
                child.gameObject.SetActive(true);
            }
        }
        // For hotkey selection, a key with no prefab for the current draw type throws
        // KeyNotFoundException. The catch skips that key and the loop moves on.
        int x1 = keys.GetLength(0);
        int y1 = keys.GetLength(1);
        for (int i = 0; i < x1; i++)
        {
            for (int j = 0; j < y1; j++)
            {
                var key = keys[i, j];
                try
                {
                    if (Input.GetKeyDown(key))
                    {
                        if (drawType == DrawType.Near)
                        {
                            currentPrefab = keyToNearPrefab[key];
                        }
                        else if (drawType == DrawType.Far)
                        {
                            currentPrefab = keyToFarPrefab[key];
                        }
                        else if (drawType == DrawType.Object)
                        {
                            currentPrefab = keyToObjectPrefab[key];
                        }
                        else if (drawType == DrawType.Spawner)
                        {
                            currentPrefab = keyToSpawnerPrefab[key];
                        }
                        else
                        {
                            throw new Exception(drawType.ToString());
                        }
                        cursor.sprite = currentPrefab.GetComponent<SpriteRenderer>().sprite;
                        // Assigning a component to a bool uses Unity's object-to-bool conversion,
                        // so the cursor is mirrored exactly when the prefab has a MonsterSpawner.
                        cursor.flipX = currentPrefab.GetComponent<MonsterSpawner>();
                    }
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
            }
        }
    }
}
