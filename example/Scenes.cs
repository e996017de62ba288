// The two scenes of the game as the engine's editor would hold them: objects, prefabs and their plain
// scene values. Art is blank placeholders: empty textures and white materials.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The parent is set before the local position, so x, y, z are measured from the parent; with
    /// no parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float z, GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent)
            g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Made at the origin with the prefab flag set; each one is only handed to a script field or
    /// array below.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Make(name, tag, 0, 0, 0);
        g.prefab = true;
        return g;
    }

    /// <summary>
    /// A box collider, and a rigidbody and a renderer where asked.
    /// </summary>
    static GameObject Body(GameObject g, float x, float y, float z, bool trigger = false, bool rigidbody = false, bool renderer = true)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        if (rigidbody)
            g.AddComponent<Rigidbody>();
        if (renderer)
            g.AddComponent<Renderer>();
        return g;
    }

    /// <summary>
    /// Only the name is set; the GUI stub records a drawn texture by its name, so GAME OVER appears
    /// as text in the screen listing.
    /// </summary>
    static Texture2D Blank(string name) => new Texture2D { name = name };

    public static void Menu()
    {
        // Tagged MainCamera, the tag Camera.main looks for; it stands 500 above the origin.
        Make("_cam_Main Camera", "MainCamera", 0, 500, 0).AddComponent<Camera>();
        Make("Menu", "Untagged", 0, 0, 0).AddComponent<Menu>();
        var ship = Make("MenuShip", "Untagged", 0, 0, 0);
        ship.AddComponent<Renderer>();
        ship.AddComponent<MenuRotateShip>();
    }

    public static void Game()
    {
        var camera = Make("_cam_Main Camera", "MainCamera", 0, 500, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AxisMover>().speed = 100;
        // A trigger box 1 by 20 by 1 with no renderer, kept as a prefab and handed to the camera's
        // BoxManager.
        var selectionBox = Body(Prefab("SelectionBox"), 1, 20, 1, trigger: true, renderer: false);
        selectionBox.AddComponent<SelectionBox>();
        camera.AddComponent<BoxManager>().selection_box = selectionBox;

        var manager = Make("Allmighty", "Manager", 0, 0, 0);
        manager.AddComponent<Logger>();
        var game = manager.AddComponent<GameManager>();
        game.starting_money = 100;
        game.time_step = 1;
        game.texture_GAME_OVER = Blank("GAME OVER");
        // Both shots are shared: slowShot goes only to DEBILITADORA, and shot goes to the other
        // five towers and the player's ship.
        var shot = Projectile("Tiro", false);
        var slowShot = Projectile("TiroLento", true);
        // Must be set before the Tower calls below, which copy it into base_torre; if it were set
        // after them, each tower would get null.
        towerBase = Body(Prefab("base_torre"), 10, 10, 10, trigger: true);
        // Arguments are name, cost, damage, cooldown, range and projectile: EXPLOSIVA costs 150,
        // deals 20 with a cooldown of 1 and targets within 100.
        game.tower_list = new[]
        {
            Tower("ATIRADORA", 100, 10, 0.5f, 100, shot),
            Tower("EXPLOSIVA", 150, 20, 1, 100, shot),
            Tower("MATADORA", 200, 30, 1, 120, shot),
            Tower("DEBILITADORA", 120, 5, 1, 100, slowShot),
            Tower("DEFENSORA", 250, 15, 0.5f, 80, shot),
            Tower("DESTRUIDORA", 1000, 50, 0.5f, 150, shot)
        };
        // Equal to the six entries of tower_list.
        game.tower_list_size = 6;
        // Arguments are name, health, shield, speed, damage, kill value and spawn time: rainha has
        // 500 health, 100 shield and speed 20, deals 50, is worth 200 and has a spawn time of 2.
        game.enemy_list = new[]
        {
            Enemy("mosca", 20, 10, 50, 10, 10, 0.5f),
            Enemy("formiga", 30, 10, 40, 10, 15, 0.5f),
            Enemy("barata", 80, 20, 30, 20, 30, 1),
            Enemy("zangao", 60, 20, 60, 15, 25, 0.5f),
            Enemy("besouro", 200, 50, 25, 30, 60, 1),
            Enemy("rainha", 500, 100, 20, 50, 200, 2)
        };

        // LevelBuilder gets one prefab for each piece: a building, four arrow triggers 30 by 40 by
        // 30, a start with no collider and an end trigger.
        var level = Make("LevelBuilder", "Untagged", 0, 0, 0).AddComponent<LevelBuilder>();
        level.building = Body(Prefab("Building", "Building"), 40, 10, 40);
        level.building.AddComponent<Building>();
        level.right_arrow = Body(Prefab("RightArrow", "RightArrow"), 30, 40, 30, trigger: true);
        level.down_arrow = Body(Prefab("DownArrow", "DownArrow"), 30, 40, 30, trigger: true);
        level.left_arrow = Body(Prefab("LeftArrow", "LeftArrow"), 30, 40, 30, trigger: true);
        level.up_arrow = Body(Prefab("UpArrow", "UpArrow"), 30, 40, 30, trigger: true);
        level.start = Prefab("Start", "Start");
        level.end = Body(Prefab("End", "End"), 30, 40, 30, trigger: true);
        // Its box is centred at -9 and is 20 high, so its top is at y = 1; being no trigger, it is
        // what a raycast from the mouse lands on, since Raycast skips triggers.
        Body(Make("Plane", "Plane", 0, -9, 0), 2000, 20, 2000);

        PlayerShip(shot);
    }

    /// <summary>
    /// A trigger box with a rigidbody, so its overlaps raise OnTriggerEnter; the constant force of
    /// 1000 along its own +z pushes it forward at each physics step.
    /// </summary>
    static GameObject Projectile(string name, bool slow)
    {
        var g = Body(Prefab(name), 2, 2, 2, trigger: true, rigidbody: true);
        g.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 1000);
        var projectile = g.AddComponent<Projectile>();
        projectile.slow_effect = slow;
        // Every shot carries a slow of 0.5 for 2, but slow_effect is true only for TiroLento.
        projectile.slow_time = 2;
        projectile.slow_power = 0.5f;
        return g;
    }

    /// <summary>
    /// Shared by every tower; Game sets it before any Tower call.
    /// </summary>
    static GameObject towerBase;

    static GameObject Tower(string name, int cost, float damage, float cooldown, float range, GameObject projectile)
    {
        // Each tower is a trigger box 10 by 20 by 10 with a rigidbody, plus a minimap marker child
        // 30 above it.
        var g = Body(Prefab(name), 10, 20, 10, trigger: true, rigidbody: true);
        Make("Minimap_marker", "Untagged", 0, 30, 0, g).AddComponent<Renderer>();
        var tower = g.AddComponent<Tower>();
        // The current cost starts equal to the starting cost; cost_adjust is 20 for every tower.
        tower.starting_cost = tower.cost = cost;
        tower.cost_adjust = 20;
        tower.faction = Factions.PLAYER;
        tower.damage = damage;
        tower.cooldown = cooldown;
        tower.aquireTarget_range = range;
        // One weapon point, 5 above the tower's centre.
        tower.weapons = new[] { Make("weapon", "Untagged", 0, 5, 0, g) };
        tower.projectile = projectile;
        tower.base_torre = towerBase;
        return g;
    }

    static GameObject Enemy(string name, int health, int shield, float speed, int damage, int value, float spawnTime)
    {
        // Enemies are solid boxes with rigidbodies, so against a tower's trigger they raise
        // trigger messages and against the plane they raise collision messages.
        var g = Body(Prefab(name, "Enemy"), 10, 10, 10, rigidbody: true);
        var ship = g.AddComponent<Spaceship>();
        ship.faction = Factions.ENEMY;
        ship.maxHealth = health;
        ship.maxShield = shield;
        ship.speed = speed;
        ship.damage = damage;
        ship.kill_value = value;
        ship.spawn_time = spawnTime;
        return g;
    }

    /// <summary>
    /// A slow ship of the player's off the path, with its build menu (a station that gathers money)
    /// and a weapon pointed down ahead of it.
    /// </summary>
    static void PlayerShip(GameObject shot)
    {
        // Kinematic, so the physics step does not move it, yet with a rigidbody it still takes
        // part in contacts.
        var station = Body(Prefab("Station"), 10, 10, 10, rigidbody: true);
        station.GetComponent<Rigidbody>().isKinematic = true;
        var structure = station.AddComponent<Spaceship>();
        // Unlike the enemies and the ship, it sets health as well as maxHealth, to 50.
        structure.maxHealth = structure.health = 50;
        structure.spawn_time = 1;
        var gatherer = station.AddComponent<Gatherer>();
        gatherer.quantity = 10;
        gatherer.max_strY = 20;
        station.AddComponent<Station>();

        // Not a prefab: the one ship live in the scene, at x -400, z -200 and 25 up, tagged
        // Spaceship.
        var g = Body(Make("Nave", "Spaceship", -400, 25, -200), 10, 10, 10, rigidbody: true);
        var marker = Make("_obj_SelectionMarker", "Untagged", 0, 10, 0, g);
        marker.AddComponent<Renderer>();
        var weapon = Make("weapon", "Untagged", 0, 0, 5, g);
        // Tilted 45 degrees about x, so forward (0, 0, 1) turns to about (0, -0.71, 0.71), down
        // and ahead.
        weapon.transform.localRotation = Quaternion.Euler(45, 0, 0);
        var ship = g.AddComponent<Spaceship>();
        ship.faction = Factions.PLAYER;
        ship.speed = 5;
        ship.maxHealth = 100;
        // Its one buildable is the Station prefab made above.
        g.AddComponent<Builder>().buildings = new[] { station };
        var fighter = g.AddComponent<Fighter>();
        fighter.damage = 10;
        fighter.cooldown = 0.5f;
        fighter.aquireTarget_range = 60;
        fighter.weapons = new[] { weapon };
        fighter.projectile = shot;
        var control = g.AddComponent<PlayerControl>();
        control.selection = marker;
        // Two blank textures, named build and station, used as button art.
        control.GUIbuttons = new[] { Blank("build"), Blank("station") };
    }
}
