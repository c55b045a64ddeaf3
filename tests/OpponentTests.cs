/*
 * Tests the opponent car that Play.Car finds: its wheel torque against speed, lane changes around
 * colliders, bullet damage with a delayed retag, and its stop after hitting the bike. Tests set
 * velocity or position directly, call the car's collision and AI methods by hand, then count
 * frames to reach the timed effects.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class OpponentTests
{
    [Fact]
    public void TorqueIsCutAtFortyAndTheCarTakesALane()
    {
        Load();
        var car = Car;
        // At speed 12 the motor torque is zero; back at 10, torque returns to 100 and the car
        // leaves x 0 and turns its w_l wheel.
        car.rigidbody.velocity = new Vector3(0, 0, 12);
        Frames(1);
        Assert.Equal(0, car.wheels_[0].motorTorque);
        car.rigidbody.velocity = new Vector3(0, 0, 10);
        Frames(10);
        Assert.Equal(100, car.wheels_[1].motorTorque);
        Assert.NotEqual(0, car.transform.position.x);
        Assert.NotEqual(0, car.w_l.localEulerAngles.y);
    }

    [Theory]
    [InlineData(0, 3, -3.5f)]
    [InlineData(3.5f, 0, 0)]
    [InlineData(-3.5f, 0, 0)]
    public void LaneRules(float x, float blocker, float lane)
    {
        Load();
        var car = Car;
        // With Ai_ off and AI called once, the car picks a lane: from the middle with a box at x 3
        // it goes to -3.5, and from either side lane it returns to 0.
        car.Ai_ = false;
        car.transform.position = new Vector3(x, 0, 50);
        if (blocker != 0)
        {
            var box = new GameObject("blocker").AddComponent<BoxCollider>();
            box.transform.position = new Vector3(blocker, 0, 50);
            box.size = new Vector3(1, 4, 4);
        }
        Frames(1);
        car.AI();
        Frames(1000);
        Assert.InRange(car.transform.position.x, lane - 0.2f, lane + 0.2f);
    }

    [Fact]
    public void WithNothingBesideItTheCarKeepsItsLane()
    {
        Engine.Reset();
        Engine.build = Level.Build;
        Engine.Load(Level.Name);
        // Turning off the rails on either side leaves nothing beside the car, and it holds x 0
        // through 100 frames.
        GameObject.Find("rail-7").active = GameObject.Find("rail7").active = false;
        Frames(100);
        Assert.Equal(0, Car.transform.position.x);
    }

    [Fact]
    public void BulletsWearThePowerDownAndTheLastExplodesTheCar()
    {
        Load();
        var car = Car;
        var bullet = Engine.Prefab(new GameObject("bullet") { tag = "Bullet" });
        // Two bullet hits, one collision and one trigger, leave power_ at 1. The third destroys
        // the car and puts an explosion at its position, and later hits change power_ no further
        // and spawn no second explosion.
        car.OnCollisionEnter(new Collision(bullet));
        car.OnTriggerEnter(bullet.AddComponent<BoxCollider>());
        Assert.Equal(1, car.power_);
        Assert.False(car.dest_);
        car.OnCollisionEnter(new Collision(bullet));
        Assert.True(car.dest_);
        Assert.Equal(car.transform.position, GameObject.Find("explode(Clone)").transform.position);
        car.OnTriggerEnter(bullet.GetComponent<BoxCollider>());
        Assert.Equal(1, car.power_);
        Assert.Single(Engine.level, g => g.name == "explode(Clone)");
        // The CarDestroy tag arrives between 39 and 41 frames after the kill.
        Frames(39);
        Assert.Equal("Untagged", car.gameObject.tag);
        Frames(2);
        Assert.Equal("CarDestroy", car.gameObject.tag);
    }

    [Fact]
    public void HittingThePlayerStopsTheCarAndEndsItsRunASecondLater()
    {
        Load();
        var car = Car;
        car.rigidbody.velocity = new Vector3(0, 0, 10);
        // Hitting the bike zeroes the car's velocity at once, and game_over turns on between 45
        // and 55 frames later.
        car.OnCollisionEnter(new Collision(Control.bikes_[0]));
        Assert.Equal(0, car.rigidbody.velocity.magnitude);
        Frames(45);
        Assert.False(car.game_over);
        Frames(10);
        Assert.True(car.game_over);
    }
}
