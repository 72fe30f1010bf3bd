/*
 * Builds the scene with Program.BuildScene, loads all or part of it into the static Engine, and
 * steps it at 60 frames a second, then checks positions, spawned objects and the console output.
 * xUnit makes a new instance for each test, so each test gets a fresh scene from the field
 * initializer, and the constructor points Console at that test's own log. Play and Live are shared
 * helpers: Play presses keys on one frame only, and Live reads what is in the engine's scene,
 * clones included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests take the static engine one at a time.
public class GameTests
{
    /// <summary>
    /// A "\n" NewLine makes WriteLine output match the expected strings on every platform.
    /// </summary>
    private readonly StringWriter log = new StringWriter { NewLine = "\n" };
    private readonly GameObject[] scene = Program.BuildScene();

    public GameTests() => Console.SetOut(log);

    private static void Play(int frames, params KeyCode[] pressed)
    {
        // Keys go to the first step only, so GetKeyDown sees a single press.
        Engine.Step(1f / 60f, pressed);
        for (int frame = 1; frame < frames; frame++)
        {
            Engine.Step(1f / 60f);
        }
    }

    private static GameObject[] Live<T>() where T : Component => Engine.scene.Where(o => o.GetComponent<T>() != null).ToArray();

    [Fact]
    public void CarDrivesTowardNegativeZInItsLane()
    {
        Engine.Load(scene);
        Play(60);
        // The car goes from z 150 to 135 in 60 frames of 1/60 s, which is 15 units a second.
        Assert.Equal(135f, scene[0].position.z, 0.01f);
        Assert.Equal(2.5f, scene[0].position.x);
    }

    [Fact]
    public void DAndAEaseTheCarBetweenLanes()
    {
        Engine.Load(scene);
        Play(120, KeyCode.D);
        Assert.Contains("MoveLeft: New TargetXPosition = -2.5", log.ToString());
        Assert.Equal(-2.5f, scene[0].position.x, 0.01f);
        Play(120, KeyCode.A);
        Assert.Equal(2.5f, scene[0].position.x, 0.01f);
    }

    [Fact]
    public void GasBurnsTenASecondUntilGameOver()
    {
        // Only the car is loaded, with no spawners. 630 frames is 10.5 s, which leaves time for
        // ten burns of 10 from 100 and then game over.
        Engine.Load(scene[0]);
        Play(630);
        string[] burns = Enumerable.Range(1, 10).Select(i => $"Gas consumed! Current gas: {100 - 10 * i}").ToArray();
        Assert.Equal(string.Join("\n", burns) + "\nGame Over! No gas left.\n", log.ToString());
    }

    [Fact]
    public void GasCansSpawnEveryTwoSecondsOnTheRoad()
    {
        Engine.Load(scene[1]);
        // At 110 frames, just under two seconds, one can exists; after 130 frames there are two.
        Play(110);
        Assert.Single(Live<GasItem>());
        Play(20);
        Assert.Equal(2, Live<GasItem>().Length);
        Assert.All(Live<GasItem>(), can => Assert.True(can.position.y == 1.24f && Math.Abs(can.position.x) <= 2.5f && can.position.z >= -103f && can.position.z <= 120f));

        GasItemSpawner spawner = scene[1].GetComponent<GasItemSpawner>();
        // Clearing the prefab and calling SpawnGasItem directly reaches its error branch.
        Program.Set(spawner, "gasItemPrefab", null);
        spawner.SpawnGasItem();
        Assert.Contains("Error: Gas Item Prefab is not assigned!", log.ToString());
    }

    [Fact]
    public void TrafficSpawnsInTheLeftLaneEachTwoToFiveLower()
    {
        Engine.Load(scene[1]);
        var spawns = new List<(int step, Vector3 position)>();
        for (int step = 0; step < 800; step++)
        {
            Engine.Step(0.5f);
            // Instantiate appends clones to the scene, so skipping those already recorded leaves
            // only this step's new cars.
            spawns.AddRange(Live<CarMovement>().Skip(spawns.Count).Select(o => (step, o.position)));
        }
        Assert.Equal((0, new Vector3(-2.5f, 1.24f, 123f)), spawns[0]);
        Assert.All(spawns, s => Assert.Equal((-2.5f, 1.24f), (s.position.x, s.position.y)));
        for (int i = 1; i < spawns.Count; i++)
        {
            // 4 to 11 steps of 0.5 s is 2 to 5.5 seconds between spawns.
            Assert.InRange(spawns[i].step - spawns[i - 1].step, 4, 11);
            // Each spawn is 2 to 5 lower than the last. Once z reaches -116 the drop may be zero.
            Assert.InRange(spawns[i - 1].position.z - spawns[i].position.z, spawns[i].position.z == -116f ? 0f : 1.99f, 5.01f);
        }
        Assert.Equal(-116f, spawns.Last().position.z);

        Program.Set(scene[1].GetComponent<CarSpawner>(), "carPrefabs", new GameObject[0]);
        // Load clears the started set, so Start runs again with the empty array.
        Engine.Load(scene[1]);
        Play(1);
        Assert.Contains("Error: Car Prefabs are not assigned!", log.ToString());
    }

    [Fact]
    public void TrafficDrivesTowardPositiveZAtTen()
    {
        Engine.Load(scene[1]);
        Play(61);
        GameObject car = Live<CarMovement>().Single();
        // The car spawns at z 123 on the first frame, then gains 10 over the next 60 frames.
        Assert.Equal(133f, car.position.z, 0.01f);
    }

    [Fact]
    public void CarHitsOncomingTrafficOnceAndLosesGas()
    {
        Engine.Load(scene);
        // D moves the car into the traffic lane. The touching set keeps the pair from entering
        // twice while it overlaps, so the hit lines appear once.
        Play(90, KeyCode.D);
        string hit = "Hit an obstacle! Gas consumed.\nCollided with: Traffic Car(Clone)\n";
        Assert.EndsWith("Gas consumed! Current gas: 90\nGas consumed! Current gas: 80\n" + hit, log.ToString());
    }

    [Theory]
    [InlineData("Car", "Gas increased! Current gas: 130")]
    [InlineData("Untagged", "Warning: CarHandler not found. Please make sure the car has the 'Car' tag.")]
    public void CarPicksUpGasCanItTouchesOnlyWhenTaggedCar(string carTag, string message)
    {
        scene[0].tag = carTag;
        Engine.Load(scene);
        Play(1);
        GameObject can = Live<GasItem>().Single();
        // The can is placed ahead of the car in its lane, 10 units from its start, so the car
        // reaches it within the next 59 frames.
        can.position = new Vector3(2.5f, 1.24f, 140f);
        Play(59);
        Assert.Contains(message, log.ToString());
        Assert.Equal(carTag != "Car", Engine.scene.Contains(can));
    }
}
