// The level as its scene would hold it: Unity would load the scene, which is not written here, so
// the example and the tests build its objects in code.
using System.Reflection;
using UnityEngine;

public static class Level
{
    public const string Name = "Level";

    public static void Build(string name)
    {
        // Engine.Load passes every level name here, including the empty one from Engine.Reset; any
        // other name leaves the level empty.
        if (name != Name)
            return;
        var control = Add<GameControl>("GameController");
        // Tagged so that GameObject.FindGameObjectWithTag("GameController") finds it.
        control.gameObject.tag = "GameController";
        Fill(control);
        control.bikes_ = new GameObject[3];
        for (int i = 0; i < 3; i++)
            control.bikes_[i] = new GameObject("bike" + i) { tag = "Player", active = false };
        control.cam_ = Add<SmoothFollow>("Main Camera");
        control.cam_.transform.position = new Vector3(0, 5, -10);
        var hud = Add<HudController>("HudController");
        Fill(hud);
        control.HudController = hud.gameObject;
        var spawn = Add<SpawnPoint>("spawnpoint");
        spawn.transform.position = new Vector3(0, 0, 200);
        // Car puts the opponent and its wheels into the level and Prefab takes them out again, so
        // this one serves only as the original that SpawnPoint copies with Instantiate.
        spawn.car = Engine.Prefab(Car("opponent_car"));
        control.spawnpoint = spawn.gameObject;
        control.heliWork = new GameObject("heliWork") { active = false };
        control.UnlockAchivments = Add<UnlockAchivments>("UnlockAchivments").gameObject;
        Add<MainGui>("GoogleServices").OnceGPS = true;
        foreach (int x in new[] { -7, 7 })
        {
            var rail = new GameObject("rail" + x).AddComponent<BoxCollider>();
            rail.transform.position = new Vector3(x, 0, 0);
            // Each rail is 4000 long on z and centred on z = 0, so it spans -2000 to 2000 beside
            // the lanes, a wall that Physics.Raycast can hit.
            rail.size = new Vector3(1, 4, 4000);
        }
        // This opponent stays live in the level, 50 ahead on z, unlike the prefab above.
        Car("opponent").transform.position = new Vector3(0, 0, 50);
    }

    /// <summary>
    /// The GameObject constructor already adds the object to Engine.level, so everything made with
    /// Add is live.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // Blank art and plain styles, named after their fields.
    static void Fill(MonoBehaviour script)
    {
        // GetFields with no flags sees public fields only, so private GUIStyle or Texture fields
        // stay null.
        foreach (FieldInfo f in script.GetType().GetFields())
            if (f.FieldType == typeof(GUIStyle))
                f.SetValue(script, new GUIStyle { name = f.Name });
            else if (f.FieldType == typeof(Texture))
                f.SetValue(script, new Texture(512, 384) { name = f.Name });
    }

    static GameObject Car(string name)
    {
        var ai = Add<Opponent_AI>(name);
        GameObject car = ai.gameObject;
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>();
        car.AddComponent<BoxCollider>().size = new Vector3(2, 3, 4);
        // The wheels are children of the car, so Prefab and Instantiate carry them along, and
        // Remap points a clone's wheels_, w_l and w_r at its own wheels.
        ai.wheels_ = new WheelCollider[4];
        for (int i = 0; i < 4; i++)
        {
            var wheel = new GameObject(name + "_wheel" + i);
            wheel.transform.parent = car.transform;
            ai.wheels_[i] = wheel.AddComponent<WheelCollider>();
        }
        ai.w_l = ai.wheels_[0].transform;
        ai.w_r = ai.wheels_[1].transform;
        ai.Ai_ = true;
        ai.timer_AI = 1;
        ai.m_torq = 100;
        ai.explode = Engine.Prefab(new GameObject("explode"));
        return car;
    }
}
