/*
 * xUnit tests for the designer's tools, each driven through a Session by key, mouse, wheel, scene
 * and inspector-button commands whose logged text is searched. The first opens the LevelDrawer
 * scene and follows one drawing pass: choosing prefabs and draw types, placing snapped or free
 * pieces, undoing, cycling the parent, placing a spawner, moving the camera and running the set
 * check. The second starts from the lobby and presses [Button] methods: loading tips, the stage UI
 * fades and replay, then the TestBullet turns and the ChampionAnimator2 preview back in the
 * LevelDrawer scene. Later steps rely on the state earlier ones left behind, so their order
 * matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The designer's tools: LevelDrawer in its scene and the inspector [Button] methods.</summary>
public class DesignerToolTests
{
    [Fact]
    public void LevelDrawerPlacesSnappedPiecesUndoesAndChecksTheSets()
    {
        using (var s = new Session())
        {
            Assert.Contains("Current Prefab \"prefab: Tile Ground (cursor sprite oj_tile_ground)\"", s.Do("scene LevelDrawer"));
            Assert.True(LevelDrawer.isPlaying);
            // W moves the prefab choice on to the next prefab.
            Assert.Contains("\"prefab: Tile Ground Edge (cursor sprite oj_tile_ground_edge)\"", s.Do("press W"));
            // Tiles snap to the 1.28 grid (-6.22, -2.67 -> the cell below and left).
            var tile = s.Do("hold Space", "click 400 300");
            // Snapping takes the cell below and to the left: -6.22 / 1.28 ≈ -4.86 floors to -5,
            // giving -6.4, and -2.67 / 1.28 ≈ -2.09 floors to -3, giving -3.84.
            Assert.Contains("\"placed: Tile Ground Edge(Clone) (-6.4, -3.84) under Nears\"", tile);
            // Alpha3 switches the draw type to Object, whose prefab list W then steps through.
            Assert.Contains("\"draw type: Object\"", s.Do("press Alpha3"));
            Assert.Contains("\"prefab: Tree (cursor sprite oj_tree)\"", s.Do("press W"));
            // Objects go where the mouse is, or to half steps with Shift.
            Assert.Contains("\"placed: Tree(Clone) (0.5, 0.5) under Nears,", s.Do("hold LeftShift", "click 1000 600", "release LeftShift"));
            // The placement list shows the newest first, followed by the earlier tree.
            Assert.Contains("\"placed: Tree(Clone) (0.56, 0.78) under Nears, Tree(Clone) (0.5, 0.5)", s.Do("click 1010 610"));
            // Three wheel steps, two up and one down, leave the cursor on Platform Set at order 2.
            Assert.Contains("\"cursor: Platform Set order 2\"", s.Do("wheel 1", "wheel 1", "wheel -1"));
            // Escape undoes only the newest placement, the unsnapped tree, and leaves the rest in
            // order.
            Assert.Contains("\"placed: Tree(Clone) (0.5, 0.5) under Nears, Tile Ground Edge(Clone) (-6.4, -3.84) under Nears\"", s.Do("press Escape"));
            // The back-quote key moves the parent on among its siblings, shown alone while drawing.
            var nears = GameObject.Find("Nears");
            Assert.Contains("\"parent: Objects\"", s.Do("press BackQuote"));
            // While Space is held, the siblings of the current parent are hidden, so Nears goes
            // inactive.
            Assert.False(nears.activeSelf);
            Assert.Contains("Tree(Clone) (2.67, 1.78) under Objects", s.Do("click 1200 700"));
            Assert.Contains("\"parent: Spawners\"", s.Do("press BackQuote", "release Space"));
            // Releasing Space shows the hidden siblings again.
            Assert.True(nears.activeSelf);
            // Spawners: their own layer and hotkeys; placed at order -1, the renderer on after 0.3 s.
            Assert.Contains("\"cursor: Default order 2\"", s.Do("press Alpha4"));
            Assert.Contains("\"prefab: Spawner mageminion (cursor sprite ui_face_mageminion, flipped)\"", s.Do("press W"));
            // The test waits 0.5 s so the renderer has passed its 0.3 s delay before it is
            // checked.
            Assert.Contains("Spawner mageminion(Clone) (0, 0) under Spawners", s.Do("hold Space", "click 960 540", "wait 0.5", "release Space"));
            var spawner = GameObject.Find("Spawners").transform.GetChild(0).GetComponent<SpriteRenderer>();
            Assert.True(spawner.enabled);
            Assert.Equal(-1, spawner.sortingOrder);
            Assert.Contains("\"camera x 5.10\"", s.Do("hold RightArrow", "wait 1", "release RightArrow"));
            Assert.Contains("\"camera x 2.50\"", s.Do("hold LeftArrow", "wait 0.5", "release LeftArrow"));

            // The check lists the sets with a near holder that holds a far one.
            Assert.Contains("  | Platform Set drawing", s.Do("button LevelDrawer InvalidatedCheck"));
            GameObject.Find("Fars").transform.SetParent(GameObject.Find("Platform Set drawing").transform);
            // Once Fars hangs under the set, the check no longer lists it.
            Assert.DoesNotContain("Platform Set drawing", s.Do("button LevelDrawer InvalidatedCheck"));
        }
    }

    [Fact]
    public void InspectorButtonsPreviewTipsFadesRotationsAndAnimations()
    {
        using (var s = LobbyTests.Lobby())
        {
            // LoadingHelper: a new tip from help_1..help_5 on each press.
            var tip = GameObject.Find("Lobby").GetComponentsInChildren<LoadingHelper>(true).Single().GetComponent<Text>();
            var tips = Enumerable.Range(1, 5).Select(i => Translator.GetText("help_" + i)).ToList();
            // Awake is pressed 20 times; the test wants more than one distinct tip and every one
            // taken from help_1 to help_5.
            var seen = Enumerable.Range(0, 20).Select(_ => { s.Do("button tip Awake"); return tip.text; }).Distinct().ToList();
            Assert.True(seen.Count > 1 && seen.All(tips.Contains), string.Join(" | ", seen));

            // StageUILoader: fade out (hidden, grown), fade in, replay (hidden, then back in turn).
            Assert.Contains("scene: StageScene", s.Do("tap tierStart/startButton", "wait 3", "wait 2"));
            var top = GameObject.Find("Top Bar");
            var faded = s.Do("button StageUILoader FadeOut");
            Assert.Contains("~ HUD/UI_Stage/Top Bar <ui_top_bar> (alpha 0)", faded);
            Assert.Contains("~ HUD/Tier Panel <ui_tier_panel> (alpha 0)", faded);
            // Fading out also grows the bar to 1.5 times its size.
            Assert.Equal(1.5f, top.transform.localScale.x);
            Assert.Contains("~ HUD/UI_Stage/Top Bar <ui_top_bar>\n", s.Do("button StageUILoader FadeIn"));
            Assert.Equal(1f, top.GetComponent<CanvasGroup>().alpha);
            var tierPanel = GameObject.Find("Tier Panel").GetComponent<Animator>();
            tierPanel.Play("Idle");
            Assert.Contains("(alpha 0)", s.Do("button StageUILoader Replay"));
            // Replay hides the UI at once, while the tier panel still shows the Idle clip played
            // just before.
            Assert.Equal("Idle", tierPanel.lastPlayed);
            s.Do("wait 1.5");
            Assert.Equal(1f, top.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(1f, top.transform.localScale.x);
            // After 1.5 s everything is back at alpha 1 and scale 1, and the tier panel has moved
            // on to Play.
            Assert.Equal("Play", tierPanel.lastPlayed);                          // after the last target

            // TestBullet and the ChampionAnimator2 preview in the designer's scene.
            s.Do("scene LevelDrawer");
            Assert.Contains("\"TestBullet rotation (345.96, 90)\"", s.Do("button TestBullet Look"));
            // Looking again at the same target gives the same turn, so no rotation line is logged.
            Assert.DoesNotContain("rotation", s.Do("button TestBullet Look"));     // same target, same turn
            Assert.Contains("\"TestBullet rotation (270, 270)\"", s.Do("button TestBullet LookReverse"));
            var preview = "button \"ChampionAnimator2 Preview\" ";
            Assert.Contains("\"leg: isIdle=True jump=False | body: isIdle=True jump=False\"", s.Do(preview + "Stop"));
            // Move then Jump: the legs show the jump and the body does not.
            Assert.Contains("\"leg: isIdle=False jump=True | body: isIdle=False jump=False\"", s.Do(preview + "Move", preview + "Jump"));
            // Landing with Ground and then attacking clears the jump flag and records attack as
            // the last trigger.
            Assert.Contains("\"leg: isIdle=False jump=False | body: isIdle=False jump=False last attack\"", s.Do(preview + "Ground", preview + "Attack"));
            var dead = s.Do(preview + "Dead");
            // Dead is expected to report true and to mark both layers with dead.
            Assert.Contains("=> True", dead);
            Assert.Contains("leg: isIdle=False jump=False last dead | body: isIdle=False jump=False last dead", dead);
            Assert.Contains("last resurrection | body: isIdle=False jump=False last resurrection", s.Do(preview + "Resurrection"));
        }
    }
}
