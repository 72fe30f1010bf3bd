using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The host's part: builds the scene that the editor would hold and plays it frame by frame.
public static class Program
{
    // The live objects: the player's car, then the object holding the scripts.
    public static GameObject[] BuildScene()
    {
        var car = new GameObject("Car") { tag = "Car", position = new Vector3(2.5f, 1.24f, 150f) };
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        var trafficCar = new GameObject("Traffic Car") { tag = "Obstacle" };
        trafficCar.AddComponent<Collider>();
        trafficCar.AddComponent<CarMovement>();
        var gasCan = new GameObject("Gas Can");
        gasCan.AddComponent<Collider>();
        gasCan.AddComponent<GasItem>();
        var game = new GameObject("Game");
        Set(game.AddComponent<InputHandler>(), "carHandler", car.AddComponent<CarHandler>());
        Set(game.AddComponent<CarSpawner>(), "carPrefabs", new[] { trafficCar });
        Set(game.AddComponent<GasItemSpawner>(), "gasItemPrefab", gasCan);
        return new[] { car, game };
    }

    // Sets a script's private serialized field, as the scene loader does.
    public static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    public static void Main(string[] args)
    {
        GameObject[] scene = BuildScene();
        Engine.Load(scene);
        for (int frame = 1; frame <= (args.Length > 0 ? float.Parse(args[0]) : 20f) * 60; frame++)
        {
            bool typed = !Console.IsInputRedirected && Console.KeyAvailable;
            Engine.Step(1f / 60f, typed && Enum.TryParse(Console.ReadKey(true).Key.ToString(), out KeyCode key) ? new[] { key } : new KeyCode[0]);
            if (frame % 60 == 0)
            {
                Vector3 p = scene[0].position;
                Console.WriteLine($"{frame / 60} s: car at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})");
            }
            Thread.Sleep(1000 / 60);
        }
    }
}
