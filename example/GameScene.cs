using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game scene, built in code where the engine would load it. Objects have no look: art is left blank.
public static class GameScene
{
    public static GameObject player;
    public static DropController dropController;
    public static ScoreManager scoreManager;

    public static void Load()
    {
        SceneManager.sceneBuilders[1] = Build;
        SceneManager.LoadScene(1);
    }

    static GameObject Make(string name, Vector3 position, Vector3 scale, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        g.transform.localScale = scale;
        return g;
    }

    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static GameObject Prefab(GameObject root)
    {
        Engine.KeepAsPrefab(root);
        return root;
    }

    static GameObject Particle(string name)
    {
        GameObject particle = Make(name, Vector3.zero, Vector3.one);
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<DeactivateAfterTime>();
        return Prefab(particle);
    }

    static GameObject Module<T>(string name, Vector3 size, params Material[] footprints) where T : ShipItself, new()
    {
        GameObject root = Make(name, Vector3.zero, Vector3.one);
        ShipObject ship = root.AddComponent<ShipObject>();
        ship.shipName = name;
        ship.body = Make(name + " body", Vector3.zero, size, root.transform, "ShipPiece").transform;
        ship.body.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        ship.body.gameObject.AddComponent<BoxCollider>();
        T shipItself = ship.body.gameObject.AddComponent<T>();
        if (shipItself is IShip greenhouse)
        {
            GameObject light = Make("Light", Vector3.zero, Vector3.one, ship.body);
            light.SetActive(false);
            greenhouse.lightList.Add(light);
        }
        ship.projectTransform = Make("Projection", Vector3.zero, Vector3.one, root.transform).transform;
        foreach (Material footprint in footprints)
        {
            Make("Footprint", Vector3.zero, size, ship.projectTransform).AddComponent<Projector>().material = footprint;
        }
        return Prefab(root);
    }

    static void Build()
    {
        Make("Ground", new Vector3(0, -0.5f, 0), new Vector3(50, 1, 50), null, "Ground").AddComponent<BoxCollider>();
        Make("Camera", new Vector3(0, 40, 0), Vector3.one).AddComponent<Camera>();

        SoundManager soundManager = Make<SoundManager>("SoundManager");
        soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.crashingClip = new AudioClip { name = "crash" };
        soundManager.powerupClip = new AudioClip { name = "powerup" };

        scoreManager = Make<ScoreManager>("ScoreManager");
        scoreManager.dogCountText = Make<Text>("Dog count");
        scoreManager.scoreText = Make<Text>("Score");
        scoreManager.scoreTextEnhancer = Make<Text>("Score enhancer");
        scoreManager.dogBar = Make<Image>("Dog bar");
        scoreManager.foodBar = Make<Image>("Food bar");
        scoreManager.factoryBar = Make<Image>("Factory bar");
        scoreManager.animator = scoreManager.gameObject.AddComponent<Animator>();
        scoreManager.happyDogClip = new AudioClip { name = "happy dog" };
        scoreManager.GameOverScreen = new GameObject("Game over");
        scoreManager.GameOverScreen.SetActive(false);
        scoreManager.gameOverReasonText = Make<Text>("Game over reason");
        for (int i = 0; i < 3; i++)
        {
            GameObject marker = new GameObject("Death marker");
            marker.SetActive(false);
            scoreManager.deathCountList.Add(marker);
        }
        GameObject dust = Particle("Dust particle");
        GameObject metal = Particle("Metal particle");
        GameObject debris = Make("Debris", Vector3.zero, Vector3.one);
        for (int i = 0; i < 4; i++)
        {
            GameObject piece = Make("Piece", new Vector3(i % 2 - 0.5f, 0, i / 2 - 0.5f) * 0.6f, Vector3.one * 0.4f, debris.transform);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<BoxCollider>();
            BrokenCube brokenCube = piece.AddComponent<BrokenCube>();
            brokenCube.dustParticle = dust;
            brokenCube.metalParticle = metal;
        }
        scoreManager.explodePrefabList.Add(Prefab(debris));

        dropController = Make<DropController>("DropController");
        dropController.gameObject.AddComponent<AudioSource>();
        dropController.groundProjectorMat1 = new Material { name = "Ground projector 1" };
        dropController.groundProjectorMat2 = new Material { name = "Ground projector 2" };
        dropController.setMaterial = new Material { name = "Set" };
        dropController.countdownImage = Make<Image>("Countdown");
        dropController.moduleName = Make<Text>("Module name");
        dropController.timerCircleProjector = Make("Timer circle", Vector3.zero, Vector3.one * 2).AddComponent<TimerCircle>();
        Material[] footprints = { dropController.groundProjectorMat1, dropController.groundProjectorMat2 };
        dropController.shipListPrefabs.Add(Module<IShip>("Greenhouse", new Vector3(1, 1, 3), footprints));
        dropController.shipListPrefabs.Add(Module<LShip>("Factory", new Vector3(2, 1, 2), footprints));
        dropController.shipListPrefabs.Add(Module<OShip>("Habitat", new Vector3(2, 2, 2), footprints));
        dropController.shipListPrefabs.Add(Module<IShip>("Long greenhouse", new Vector3(1, 1, 4), footprints));
        for (int i = 0; i < 4; i++)
        {
            GameObject spawnpoint = Make("Preview " + i, new Vector3(40 + 6 * i, 30, 0), Vector3.one);
            spawnpoint.AddComponent<ShipPreviewSpawnpoint>();
            dropController.shipPreviewList.Add(spawnpoint.transform);
        }

        player = Make("Player", Vector3.zero, new Vector3(1, 2, 1), null, "Player");
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.dropController = dropController;
        playerController.dustcloud = player.AddComponent<ParticleSystem>();
        playerController.forwardSpeed = 2;
        playerController.backwardSpeed = 2;
        playerController.rotationSpeed = 90;
        MouseController mouseController = player.AddComponent<MouseController>();
        mouseController.player = player.transform;
        mouseController.dropController = dropController;
        mouseController.circleProjector = dropController.timerCircleProjector.gameObject;
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<AudioSource>();
        player.AddComponent<BoxCollider>();

        LevelBuilder levelBuilder = Make<LevelBuilder>("LevelBuilder");
        for (int i = 0; i < 2; i++)
        {
            GameObject prop = Make("Prop " + i, Vector3.zero, Vector3.one);
            prop.AddComponent<BoxCollider>();
            levelBuilder.levelObjectList.Add(Prefab(prop));
        }
        levelBuilder.levelObjectDecorList.Add(Prefab(Make("Decoration", Vector3.zero, Vector3.one)));

        for (int i = 0; i < 2; i++)
        {
            GameObject dog = Make("Dog", new Vector3(8 - 16 * i, 0, 8), new Vector3(0.6f, 1, 1), null, "Dog");
            dog.AddComponent<NavMeshAgent>();
            dog.AddComponent<BoxCollider>();
            dog.AddComponent<Dog>().dogDieSound = new AudioClip { name = "dog dies" };
        }
    }
}
