/*
 * Platform set that holds a jungle boss fight reached through portals. Start finds the boss child,
 * copies the camArea collider bounds into the camera's numeric boundaries with those boundaries
 * turned off, and hooks both portals and the boss death. Entering through goJungle teleports the
 * champion, moves the camera up by camPosY, adds the boss as a camera target, turns the boundaries
 * on and starts the battle. The boss dying runs Clear, which drops a gem and a potion and opens
 * goStage. Taking goStage sends the champion back to the entrance portal and restores the normal
 * camera.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;

public class JunglePlatformSet : PlatformSet
{
    /// <summary>
    /// Set in Start from the first JungleMonster among the children; Start throws if there is none.
    /// </summary>
    public JungleMonster boss
    {
        get; private set;
    }

    public event System.Action OnClear;
    public event System.Action OnEnterJungle;
    public event System.Action OnExitJungle;

    [SerializeField]
    BoxCollider2D camArea;

    [SerializeField]
    Transform whiteHole;

    [SerializeField]
    float camPosY;

    [SerializeField]
    Portal goJungle;

    [SerializeField]
    Portal goStage;

    [SerializeField]
    float fadingTime = 0.3f;


    ProCamera2DNumericBoundaries camOption;
    List<Collider2D> entereds = new List<Collider2D>();

    Transform originCamYTarget;

    /// <summary>
    /// Calls the base Awake first so the platform extents and spawners are set up before the camera
    /// component is read.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        camOption = GetComponent<ProCamera2DNumericBoundaries>();
    }

    void Start()
    {
        boss = GetComponentInChildren<JungleMonster>();
        // The return portal stays hidden until the boss is dead.
        goStage.gameObject.SetActive(false);
        boss.OnDead += Clear;
        float left, right, top, bottom;
        left = camArea.bounds.min.x;
        right = camArea.bounds.max.x;
        top = camArea.bounds.max.y;
        bottom = camArea.bounds.min.y;
        camOption.UseNumericBoundaries = false;
        camOption.LeftBoundary = left;
        camOption.RightBoundary = right;
        camOption.TopBoundary = top;
        camOption.BottomBoundary = bottom;

        // The entry portal hides itself, so the jungle can only be entered once.
        goJungle.OnEvent += (champion) => {
            champion.transform.position = whiteHole.transform.position;
            goJungle.gameObject.SetActive(false);
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(
                Camera.main.transform.position + Vector3.up * camPosY
                );
            // The boss joins the camera targets with weight 0.7, and the first target's horizontal
            // offset is zeroed so the view centres on the fight.
            ProCamera2D.Instance.AddCameraTarget(boss.transform, 0.7f);
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0;
            Camera.main.orthographicSize = 6f;
            camOption.UseNumericBoundaries = true;
            camOption.enabled = true;
            boss.StartBattle();
            if(OnEnterJungle != null)
            {
                OnEnterJungle();
            }
        };

        goStage.OnEvent += (champion) => {
            // The champion comes back at the spot of the entry portal.
            champion.transform.position = goJungle.transform.position;
            ProCamera2D.Instance.RemoveCameraTarget(boss.transform);
            Camera.main.orthographicSize = 6f;
            // The camera snaps back to y = 0, the first target's offset returns to 3, and the
            // boundaries are switched off.
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(
                new Vector2(Camera.main.transform.position.x, 0)
                );
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 3;
            camOption.enabled = false;
            goStage.gameObject.SetActive(false);

            if(OnExitJungle != null)
            {
                OnExitJungle();
            }
        };
    }

    void Clear()
    {
        // Loop count is gemCount; currently one gem.
        for (int i = 0, gemCount = 1; i < gemCount; i++)
        {
            var gemInstance = Instantiate(ItemTable.GetGem());
            // The integer Random.Range excludes its maximum, so rx and ry are each -1 or 0. A drop
            // lands 1 or 0 units left of the boss and 2 or 3 units above it.
            var rx = UnityEngine.Random.Range(-1, 1);
            var ry = UnityEngine.Random.Range(-1, 1);
            gemInstance.transform.position = boss.GetPosition() + new Vector3(rx, ry + 3);
        }

        // One potion is also dropped next to the gem, using the same offset rule.
        var posionInstadce = Instantiate(ItemTable.GetPosion());
        var posion_rx = UnityEngine.Random.Range(-1, 1);
        var posion_ry = UnityEngine.Random.Range(-1, 1);
        posionInstadce.transform.position = boss.GetPosition() + new Vector3(posion_rx, posion_ry + 3);

        goStage.gameObject.SetActive(true);
        if(OnClear != null)
        {
            OnClear();
        }

    }
}
