/*
 * Builds the combat scene from blank boxes: a bullet prefab, a shooter whose PlayerInput gets the
 * bullet and a muzzle point, an enemy with 50 health that carries a MoveScript and its own
 * combat-text spawner, a tilted camera, and a canvas whose Back button loads the Game scene.
 */
using UnityEngine;

/// <summary>Combat: a shooter (Fire1), a slowly moving enemy with floating damage texts, and Back.</summary>
public static class CombatScene
{
    public static void Build()
    {
        var bullet = B.Box("Bullet", Vector3.zero, new Vector3(0.3f, 0.3f, 0.6f));
        // B.Box stands the collider on the position; a zero center makes the 0.3 × 0.3 × 0.6 box
        // sit centred on it instead.
        bullet.GetComponent<BoxCollider>().center = Vector3.zero;
        B.Body(bullet, false, false);
        bullet.AddComponent<Bullet>();
        B.Prefab(bullet);

        var shooter = B.Box("Shooter", Vector3.zero, new Vector3(1, 1, 1));
        // The muzzle is a child of the shooter, one unit up and one unit ahead on z.
        var muzzle = B.Obj("Muzzle", shooter, new Vector3(0, 1, 1));
        var input = shooter.AddComponent<PlayerInput>();
        input.bulletPrefab = bullet;
        input.bulletSpawn = muzzle.transform;

        var enemy = B.Box("Enemy", new Vector3(0, 0, 10), new Vector3(4, 2, 1), tag: "Enemy");
        // Like the bullet, the enemy's body has gravity off and is not kinematic.
        B.Body(enemy, false, false);
        // The damage texts hang under their own object: the killing hit's text outlives the enemy.
        var cct = B.Obj("EnemyTexts", null, enemy.transform.position).AddComponent<CrateCombatText>();
        cct.CBTprefab = B.CombatTextPrefab();
        var e = enemy.AddComponent<Enemy>();
        e.health = 50;
        e.combatText = cct;
        var move = enemy.AddComponent<MoveScript>();
        move.speed = new Vector2(0.2f, 0);
        move.direction = new Vector2(-1, 0);

        var cam = B.Obj("CombatCamera", null, new Vector3(0, 5, -8));
        cam.transform.rotation = Quaternion.Euler(20, 0, 0);
        cam.AddComponent<Camera>().orthographicSize = 8;

        var canvas = B.Canvas("CombatCanvas", true);
        var back = canvas.gameObject.AddComponent<GUILoadScene>();
        back.LevelToLoad = "Game";
        B.Button("Back", canvas, back.compute_levelload);
    }
}
