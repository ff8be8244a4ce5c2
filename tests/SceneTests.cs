/*
 * Drives whole scenes through a Play harness with script-like commands, then checks the animator
 * triggers, colliders, spawned text and camera positions that result. Each test builds its own
 * Play, advances simulated time with "run", and fetches objects by name through Play.Get,
 * Play.Object or Engine.SceneObjects. Every test ends with NoExceptions, so a scene that throws
 * still fails even when the asserted state looks right.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 30-32: scenery animations, combat text, the car-select camera.</summary>
public class SceneTests
{
    // ---------- 30. scenery animations ----------

    [Fact]
    public void ZonesFireTheCameraTriggers()
    {
        var play = new Play();
        var cam = Play.Get<Animator>("GameCamera");
        play.Do("click Continue", "click Start", "run 0.5");
        // Triggers keeps growing over the whole run, so the count is remembered before each zone
        // and only later triggers are compared; this keeps triggers fired during the menu clicks
        // out of the check.
        int seen = cam.Triggers.Count;
        play.Do("put Tunnel 0 10", "run 0.5");
        Assert.Equal(new[] { "tunnel" }, cam.Triggers.Skip(seen));
        seen = cam.Triggers.Count;
        play.Do("put Bridge 0 10", "run 0.5");
        Assert.Equal(new[] { "bridge" }, cam.Triggers.Skip(seen));
        play.NoExceptions();
    }

    [Fact]
    public void AmbientObjectFiresWeightedRandomTriggers()
    {
        var play = new Play();
        var mill = Play.Get<Animator>("Windmill");
        play.Do("click Continue", "click Start", "run 2.9");
        Assert.Empty(mill.Triggers);                             // the first comes after 3 s
        play.Do("run 20");
        // At 4 s spacing triggers land at 3, 7, 11, 15 and 19 s, five by 22.9 s; at 2 s spacing
        // ten fit.
        Assert.InRange(mill.Triggers.Count, 5, 11);              // then one every 2 to 4 s
        Assert.All(mill.Triggers, t => Assert.Contains(t, new[] { "spin", "stop" }));
        int stops = mill.Triggers.Count(t => t == "stop");
        // With 8 triggers this allows 1 to 3 stops, so there must be at least one stop and clearly
        // fewer stops than spins.
        Assert.InRange(stops, 1, mill.Triggers.Count / 2 - 1);   // "spin" weighs 3, "stop" 1
        play.NoExceptions();
    }

    [Fact]
    public void DismountEventSwapsTheCarsColliders()
    {
        var play = new Play();
        play.Do("put Car 0 60", "send Car dismount");
        var car = Play.Object("Car");
        // Single fails if there is no child named Wreck under the car, or more than one.
        var wreck = Engine.SceneObjects.Single(o => o.name == "Wreck" && o.transform.parent == car.transform);
        Assert.False(car.GetComponent<BoxCollider>().enabled);
        Assert.True(wreck.GetComponent<BoxCollider>().enabled);
        play.NoExceptions();
    }

    // ---------- 31. combat text ----------

    [Fact]
    public void ShotsShowDamageTextAndKillTheEnemy()
    {
        var play = new Play("Combat");
        var enemy = Play.Object("Enemy");
        float x = enemy.transform.position.x;
        var kinds = new HashSet<string>();
        int shots = 0;
        // The loop ends once the enemy is destroyed and tests false, or after 10 shots as a guard;
        // shots ends up as the number fired.
        for (; enemy && shots < 10; shots++)
        {
            // The snapshot lets Except return only the objects spawned by this shot.
            var before = Engine.SceneObjects.ToList();
            play.Do("button Fire1", "run 1");
            var text = Engine.SceneObjects.Except(before).LastOrDefault(o => o.name == "CombatText(Clone)");
            Assert.True(text != null, "no damage text after shot " + (shots + 1));   // the killing hit's too
            Assert.Equal("10", text.GetComponent<Text>().text);
            kinds.UnionWith(text.GetComponent<Animator>().Triggers);
            if (enemy) Assert.True(enemy.transform.position.x < x);   // MoveScript drifts it to -x
        }
        Assert.Equal(5, shots);                                  // 50 health, 10 a hit
        // The enemy is already gone, so another shot must not log a hit.
        Assert.DoesNotContain("Hit enemy", play.Do("button Fire1", "run 2.5"));
        // Over all the shots, both text animations must have played at least once.
        Assert.Equal(new[] { "Crit", "Hit" }, kinds.OrderBy(k => k));
        play.NoExceptions();
    }

    // ---------- 32. car-select camera ----------

    [Fact]
    public void CarSelectCameraEasesToTheNextCar()
    {
        var play = new Play("CarSelect");
        var cam = Play.Object("CarSelectCam").transform;
        play.Do("run 1");
        Assert.Equal(0f, cam.position.x, 1);
        play.Do("click CarRight", "run 0.1");
        // Partway between 0 and 6 after 0.1 s shows the camera eases rather than jumps.
        Assert.InRange(cam.position.x, 1f, 5f);                  // on its way
        play.Do("run 1");
        Assert.Equal(6f, cam.position.x, 1);
        Assert.Equal(4f, cam.position.y, 1);
        Assert.Equal(-10f, cam.position.z, 1);
        play.NoExceptions();
    }

    [Fact]
    public void CarSelectWrapsAtBothEnds()
    {
        var play = new Play("CarSelect");
        play.Do("click CarLeft", "run 1");                       // before the first: the last car
        // Moving left from the first car wraps to x 18, three 6-unit steps from the start.
        Assert.Equal(18f, Play.Object("CarSelectCam").transform.position.x, 1);
        play.Do("click CarRight", "run 1");
        Assert.Equal(0f, Play.Object("CarSelectCam").transform.position.x, 1);
        play.NoExceptions();
    }
}
