/*
 * Checks the game's rules by building its scene and running it frame by frame: level layout,
 * walking, aiming and dropping modules, scoring, debris, dogs, particle reuse, game over and
 * preview rotation. Every test starts with Load, which seeds Random with 1, resets time scale and
 * mouse, rebuilds the scene and keeps its drop controller and score manager in fields for the
 * asserts. Run then advances fixed 0.02-second frames with keys held, and Click moves the mouse
 * and presses button 0 for one frame. The tests change static state (Engine.objects,
 * Time.timeScale, Input, scene builders), so the assembly attribute turns off parallel runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Set by each Load, so after PlayAgainButton these still point at the old scene's objects
    /// while GameScene holds the new ones.
    /// </summary>
    DropController drop;
    ScoreManager score;

    // Builds the scene through the start's builder and runs its first frame; the dogs are kept still and
    // out of the way unless a test asks for them.
    void Load(bool withDogs = false, System.Action beforeStart = null)
    {
        UnityEngine.Random.InitState(1);
        Time.timeScale = 1;
        Input.mousePosition = Vector3.zero;
        GameScene.Load();
        drop = GameScene.dropController;
        score = GameScene.scoreManager;
        Dogs().ForEach(dog => dog.SetActive(withDogs));
        // Runs after the scene is built but before its first frame, so a test can swap prefabs
        // before any start code reads them.
        beforeStart?.Invoke();
        Run(0.02f);
    }

    /// <summary>
    /// Frames are a fixed 0.02 s, so the count is seconds / 0.02 rounded: Run(3.1f) gives 155
    /// frames and Run(0.24f) gives 12. Keys are held for all of them and released after.
    /// </summary>
    static void Run(float seconds, params KeyCode[] keys)
    {
        System.Array.ForEach(keys, Input.Hold);
        for (int i = 0; i < System.Math.Round(seconds / 0.02f); i++)
        {
            Engine.RunFrame(0.02f);
        }
        System.Array.ForEach(keys, Input.Release);
    }

    /// <summary>
    /// The press lands in the single frame run here; the mouse stays where it was put for later
    /// frames.
    /// </summary>
    static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.Press(0);
        Run(0.02f);
    }

    /// <summary>
    /// Matches by prefix, so "Prop" also finds numbered or suffixed copies such as clones.
    /// </summary>
    static List<GameObject> Named(string name) => Engine.objects.FindAll(g => g.name.StartsWith(name));

    static List<GameObject> Dogs() => Engine.objects.FindAll(g => g.tag == "Dog");

    /// <summary>
    /// Walks the whole hierarchy under the debris and keeps only objects that carry a BrokenCube.
    /// </summary>
    static List<BrokenCube> Pieces(GameObject debris) => Engine.Hierarchy(debris).ConvertAll(g => g.GetComponent<BrokenCube>()).FindAll(p => p != null);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");

    [Fact]
    public void TheLevelPutsThreeOrFourPropsInEachQuadrantAndTwentyToTwentyFourDecorations()
    {
        Load();
        foreach (bool east in new[] { true, false })
        {
            foreach (bool north in new[] { true, false })
            {
                // Splits at x = 0 and z = 0, so a prop exactly on an axis counts as east or north.
                Assert.InRange(Named("Prop").FindAll(p => p.transform.position.x >= 0 == east && p.transform.position.z >= 0 == north).Count, 3, 4);
            }
        }
        List<GameObject> decorations = Named("Decoration");
        Assert.InRange(decorations.Count, 20, 24);
        Assert.All(decorations, d => Assert.True(System.Math.Abs(d.transform.position.x) <= 25 && System.Math.Abs(d.transform.position.z) <= 25));
    }

    [Fact]
    public void WalkingMovesAndTurnsThePlayerWithDustWhileWIsHeldAndLeftShiftFreezesIt()
    {
        Load();
        Transform player = GameScene.player.transform;
        ParticleSystem dust = GameScene.player.GetComponent<ParticleSystem>();
        Run(0.5f, KeyCode.W);
        // Half a second of W must move the player about one unit, close to two units a second.
        Assert.InRange(player.position.z, 0.9f, 1.1f);
        Assert.True(dust.isEmitting);
        // Dust must go on for between 0.24 and 0.34 s after W is released.
        Run(0.24f);
        Assert.True(dust.isEmitting);
        Run(0.1f);
        Assert.False(dust.isEmitting);
        float z = player.position.z;
        Run(0.5f, KeyCode.S);
        Assert.True(player.position.z < z);
        Run(0.5f, KeyCode.A);
        Assert.True(player.forward.x < -0.5f);
        Run(1, KeyCode.D);
        Assert.True(player.forward.x > 0.5f);
        Vector3 before = player.position;
        // With LeftShift held, W must not move the player at all.
        Run(0.5f, KeyCode.LeftShift, KeyCode.W);
        Near(before, player.position);
    }

    [Fact]
    public void AimingHoldsTheProjectionOverTheMouseWithinFourUnitsAndTurnsIt()
    {
        Load();
        Input.mousePosition = new Vector3(2, 1, 0);
        Run(0.02f);
        // The mouse offset (2, 1) must put the projection at x 2, z 1, 30 units up.
        Near(new Vector3(2, 30, 1), drop.currentShip.ProjectionPosition());
        Input.mousePosition = new Vector3(0, 10, 0);
        Run(0.02f);
        // A mouse offset of 10 along z is held to 4 units from the centre.
        Near(new Vector3(0, 30, 4), drop.currentShip.ProjectionPosition());
        float yaw = drop.currentShip.ProjectionRotaion().y;
        Run(0.5f, KeyCode.Q);
        // Half a second of Q turns the yaw by -45 degrees, ninety degrees a second.
        Assert.Equal(yaw - 45, drop.currentShip.ProjectionRotaion().y, 2);
        Transform body = drop.currentShip.body;
        Assert.Equal(1, body.up.y, 3);
        // LeftShift with W must tip the module's body until its up axis lies flat within 0.1 s.
        Run(0.1f, KeyCode.LeftShift, KeyCode.W);
        Assert.Equal(0, body.up.y, 3);
    }

    [Fact]
    public void AClickDropsTheAimedModuleAndLocksDroppingForThreeSeconds()
    {
        Load();
        ShipObject first = drop.currentShip;
        Click(3, 0);
        ShipObject second = drop.currentShip;
        // A click swaps in the next module at once; it must hold four entries and show the new
        // module's name.
        Assert.NotSame(first, second);
        Assert.Equal(4, drop.shipList.Count);
        Assert.Equal(second.shipName, drop.moduleName.text);
        Assert.Equal(Color.red, drop.groundProjectorMat1.color);
        Assert.False(drop.timerCircleProjector.gameObject.activeSelf);
        // This click falls inside the lock, so the current module must not change.
        Click(3, 0);
        Assert.Same(second, drop.currentShip);
        Run(3);
        Assert.Equal(Color.white, drop.groundProjectorMat1.color);
        Assert.True(drop.timerCircleProjector.gameObject.activeSelf);
        // After three seconds the first module rests at x 3, z 0, half a unit above the ground.
        Near(new Vector3(3, 0.5f, 0), first.body.position);
    }

    [Fact]
    public void WithNoClickTheCountdownEmptiesAndDropsTheModuleAfterTenSeconds()
    {
        Load();
        ShipObject first = drop.currentShip;
        Input.mousePosition = new Vector3(3, 0, 0);
        Run(5);
        // Half of a ten-second countdown leaves the fill at 0.5; precision 1 compares to one
        // decimal place.
        Assert.Equal(0.5f, drop.countdownImage.fillAmount, 1);
        Assert.Equal(1, drop.timerCircleProjector.transform.localScale.x, 1);
        Assert.Same(first, drop.currentShip);
        Run(5);
        // The countdown running out releases the module itself: its Rigidbody stops being
        // kinematic.
        Assert.False(first.body.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void LandedModulesFeedTheCountsTheScoreAndTheBars()
    {
        // Fixes the module order before start; indices into the scene's own prefab list are used
        // as they stand.
        Load(false, () => drop.shipListPrefabs = new List<GameObject> { drop.shipListPrefabs[0], drop.shipListPrefabs[0], drop.shipListPrefabs[0], drop.shipListPrefabs[2] });
        Click(3, 0);
        // 3.1 s covers the three-second lock plus a few frames for the module to land.
        Run(3.1f);
        Assert.Equal(1, score.score);
        // Taken after the first click, so this is the next module, the one the second click drops.
        IShip greenhouse = drop.currentShip.body.GetComponent<IShip>();
        Click(3, 0);
        Run(3.1f);
        Assert.Equal(3, score.foodCount);
        Assert.Equal("2", score.scoreText.text);
        Assert.True(greenhouse.lightList[0].activeSelf);
        Assert.Equal(1, score.foodBar.fillAmount, 2);
        // After two landings the food bar is full and the dog bar is a third.
        Assert.Equal(0.33f, score.dogBar.fillAmount, 2);

        Load(false, () => drop.shipListPrefabs = new List<GameObject> { drop.shipListPrefabs[2], drop.shipListPrefabs[2], drop.shipListPrefabs[2], drop.shipListPrefabs[1] });
        Click(3, 0);
        Run(3.1f);
        Click(3, 0);
        Run(3.1f);
        Assert.Equal(3, score.factoryCount);
        // The second order lands two modules and must leave the score at 1 with no damage counted.
        Assert.Equal(1, score.score);
        Assert.Equal(0, score.damagedShips);
    }

    [Fact]
    public void AModuleLandingOnAPropBecomesDebrisAndTheFifthDamageEndsTheGame()
    {
        Load();
        // Moves a prop under the drop point so the module lands on it.
        Named("Prop")[0].transform.position = new Vector3(3, 0, 0);
        ShipObject first = drop.currentShip;
        Click(3, 0);
        Run(3.1f);
        // A destroyed object tests false, so this checks the module's body is gone.
        Assert.False(first.body);
        Assert.Equal(1, score.damagedShips);
        Assert.Equal(4, Named("Piece").Count);
        Assert.False(score.GameOverScreen.activeSelf);
        // Together with the landing on the prop these make five damages, the count that must end
        // the game.
        for (int i = 0; i < 4; i++)
        {
            score.DamageShip();
        }
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("You must not damage the property of the people", score.gameOverReasonText.text);
    }

    [Fact]
    public void DebrisFliesApartRaisesDustKillsWhatItHitsAndSettles()
    {
        Load(true);
        List<BrokenCube> pieces = Pieces(Object.Instantiate(score.explodePrefabList[0], new Vector3(-10, 3, -10), Quaternion.identity));
        List<Vector3> placed = pieces.ConvertAll(p => p.transform.position);
        Run(0.02f);
        // One frame after spawning, every piece must have moved more than 0.03 units.
        Assert.All(pieces, p => Assert.True(Vector3.Distance(placed[pieces.IndexOf(p)], p.transform.position) > 0.03f));
        Run(4);
        Assert.Contains(Named("Dust particle"), d => d.activeSelf && System.Math.Abs(d.transform.position.y) < 0.01f);
        // Within four seconds dust must lie on the ground and every piece must be set and
        // kinematic.
        Assert.All(pieces, p => Assert.True(p.hasSet && p.rb.isKinematic));

        pieces = Pieces(Object.Instantiate(score.explodePrefabList[0], new Vector3(20, 3, -20), Quaternion.identity));
        Run(0.02f);
        Dog dog = Dogs()[0].GetComponent<Dog>();
        // The piece starts one unit west of the dog and 0.3 up; at 20 units a second it covers 0.4
        // a frame, so the five frames of Run(0.1f) carry it into the dog.
        pieces[0].transform.position = dog.transform.position + new Vector3(-1, 0.3f, 0);
        pieces[0].rb.velocity = new Vector3(20, 0, 0);
        Run(0.1f);
        Assert.False(dog);
        Assert.Equal(1, score.deaths);
        pieces[1].transform.position = GameScene.player.transform.position + new Vector3(-1, 0.3f, 0);
        pieces[1].rb.velocity = new Vector3(20, 0, 0);
        Run(0.1f);
        Assert.False(GameScene.player.activeSelf);
        Assert.Equal("Watch out for heavy things falling from the sky", score.gameOverReasonText.text);
    }

    [Fact]
    public void DogsRoamTheGroundAndTheThirdDeathEndsTheGame()
    {
        Load(true);
        List<GameObject> dogs = Dogs();
        NavMeshAgent agent = dogs[0].GetComponent<NavMeshAgent>();
        Vector3 target = agent.destination;
        // Starts at 0.02 to count the frame Load already ran.
        float waited = 0.02f;
        while (agent.destination.Equals(target))
        {
            Run(0.02f);
            waited += 0.02f;
        }
        // A dog must pick a new destination between 3 and about 10 seconds, and it must lie within
        // 25 units of the centre.
        Assert.InRange(waited, 3, 10.02f);
        Assert.True(System.Math.Abs(agent.destination.x) <= 25 && System.Math.Abs(agent.destination.z) <= 25);

        dogs.Add(Object.Instantiate(dogs[0], Vector3.zero, Quaternion.identity));
        dogs[0].GetComponent<Dog>().KillDog();
        // Killing the same dog twice must count only one death: one marker is shown and not the
        // second.
        dogs[0].GetComponent<Dog>().KillDog();
        Assert.Equal(0, score.dogCount);
        Assert.True(score.deathCountList[0].activeSelf);
        Assert.False(score.deathCountList[1].activeSelf);
        dogs[1].GetComponent<Dog>().KillDog();
        Assert.False(score.GameOverScreen.activeSelf);
        // The third distinct death ends the game with the dogs' reason.
        dogs[2].GetComponent<Dog>().KillDog();
        Assert.Equal("You let too many fellow puppies die!", score.gameOverReasonText.text);
    }

    [Fact]
    public void AParticleHidesAfterFiveSecondsAndPlaysAgainWhenHandedOutAgain()
    {
        Load();
        // Reads the dust prefab from the debris prefab itself, without spawning the debris.
        GameObject dust = Pieces(score.explodePrefabList[0])[0].dustParticle;
        GameObject particle = CFX_SpawnSystem.GetNextObject(dust, true);
        ParticleSystem system = particle.GetComponent<ParticleSystem>();
        Assert.True(system.isEmitting);
        Run(4.9f);
        Assert.True(particle.activeSelf);
        Run(0.2f);
        // A handed-out particle must be shown at 4.9 s and hidden by 5.1 s.
        Assert.False(particle.activeSelf);
        system.Stop();
        // Asking again must reuse the same hidden object and start it emitting again.
        Assert.Same(particle, CFX_SpawnSystem.GetNextObject(dust, true));
        Assert.True(system.isEmitting);
        Run(1);
        Assert.True(particle.activeSelf);
    }

    [Fact]
    public void GameOverStopsTimeAndTheButtonsLoadTheScenes()
    {
        Load();
        score.GameOver("test");
        Assert.True(score.GameOverScreen.activeSelf);
        float fill = drop.countdownImage.fillAmount;
        // With time stopped, a second of frames with W held must change neither the countdown nor
        // the player.
        Run(1, KeyCode.W);
        Assert.Equal(fill, drop.countdownImage.fillAmount);
        Near(Vector3.zero, GameScene.player.transform.position);

        score.PlayAgainButton();
        Assert.Equal(1, Time.timeScale);
        // Play again builds a new scene, so GameScene holds a new score manager while the field
        // keeps the old one.
        Assert.NotSame(score, GameScene.scoreManager);
        Assert.False(GameScene.scoreManager.GameOverScreen.activeSelf);
        Run(1);
        Assert.True(GameScene.dropController.countdownImage.fillAmount < 0.95f);

        bool inMenu = false;
        // Replaces builder 0 with a flag so the main menu button can be checked without building a
        // menu.
        SceneManager.sceneBuilders[0] = () => inMenu = true;
        GameScene.scoreManager.MainMenuButton();
        Assert.True(inMenu);
    }

    [Fact]
    public void PreviewSpawnpointsTurnFifteenDegreesASecond()
    {
        Load();
        // With Load's frame this is two seconds; at fifteen degrees a second that is 30 degrees,
        // and sin 30° = 0.5 on x.
        Run(1.98f);
        Assert.Equal(0.5f, drop.shipPreviewList[0].forward.x, 2);
    }
}
