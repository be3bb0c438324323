// The engine's part: the game's prefabs and its two scenes, built in code as the engine would load
// them from its files (which can't be had here). Every sprite is a blank placeholder.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class scenes
{
    /// <summary>
    /// Layer numbers, not masks: wherever a mask is needed the code shifts them, so enemy_layer 6
    /// becomes 1 &lt;&lt; 6 = 64, item_layer 7 becomes 128 and obstacle_layer 8 becomes 256.
    /// </summary>
    public const int enemy_layer = 6, item_layer = 7, obstacle_layer = 8;
    /// <summary>
    /// One mixer is shared by every settings panel in both scenes, and start.show reads the master,
    /// music and effects volumes back from it.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Prefabs and UI templates are made once by setup, before any scene loads, and the scene
    /// builders below only pass references to them around.
    /// </summary>
    static GameObject bullet, point, heart, magnet, zombie, boss, annihilation, full_heart, empty_heart, card, kept;

    // Registers the display, the prefabs, the Resources enemies and the scenes by build index.
    public static void setup()
    {
        // Each refresh rate is a ratio, so 59940 / 1000 gives 59.94 Hz, while 60 / 1 and 144 / 1
        // are whole rates.
        Screen.resolutions = new[] { resolution(1280, 720, 60, 1), resolution(1920, 1080, 59940, 1000), resolution(2560, 1440, 144, 1) };

        // The damage popup prefab is handed to the bullet below as its damage_deal. Its single
        // text object serves both as damage_deal's text and as the text that text_tags rewrites,
        // so shake tags are stripped from what the popup shows.
        GameObject popup = make("damage popup");
        popup.AddComponent<Rigidbody2D>();
        damage_deal deal = popup.AddComponent<damage_deal>();
        deal.force = 4;
        deal.tags = popup.AddComponent<text_tags>();
        deal.tags.text = deal.text = text("damage", popup.transform);

        // The bullet is a weightless trigger circle with a radius of 0.1 on the default layer, so
        // it detects hits without pushing anything.
        bullet = body("bullet", "Untagged", 0, 0.1f, true, 0);
        bullet b = bullet.AddComponent<bullet>();
        b.effect = make("effect");
        b.damage_deal = popup;

        // The items must be built before the enemies, because enemy() copies the static point,
        // heart and magnet fields into every enemy. Built after the enemies, those references
        // would still be null.
        point = item("point", item_type.point);
        heart = item("heart", item_type.heart);
        magnet = item("magnet", item_type.magnet);
        // The zombie has 10 hp and speed 1.5. The boss has 100 hp, speed 1 and the boss flag.
        zombie = enemy("zombie", 10, 1.5f, false);
        boss = enemy("boss", 100, 1, true);
        // These keys make Resources.Load find the enemy prefabs. They match prefab_name, so
        // "zombie" is found under "prefabs/zombie".
        host.resources["prefabs/zombie"] = zombie;
        host.resources["prefabs/boss"] = boss;

        annihilation = make("annihilation");
        // These are UI templates. The card carries both a Button and a TMP text because
        // skills.create reads both from each copy: it sets the text to the skill's name and hooks
        // the click.
        full_heart = make("heart", null, true);
        empty_heart = make("empty heart", null, true);
        card = make("card", null, true);
        card.AddComponent<Button>();
        card.AddComponent<TextMeshProUGUI>();
        // The kept template carries dont_destroy and is handed to the menu's dont_destroy_control.
        // While a copy exists, start.show reports "kept object".
        kept = make("kept");
        kept.AddComponent<dont_destroy>();

        // The build index is what load_scene and host.load take: 0 is the menu and 1 is the run,
        // so every "Menu" button loads 0.
        host.scenes[0] = menu;
        host.scenes[1] = run;
    }

    static void menu()
    {
        camera();
        app_control app = make("app").AddComponent<app_control>();
        Transform canvas = make("canvas", null, true).transform;
        button("New game", canvas, app.new_game);
        app.button_continue = button("Continue", canvas, app.continue_game);
        button("Quit", canvas, app.quit);
        // The option order matches the type enum, pistol, auto, sawed_off, so the index that
        // set_type receives is the weapon's number.
        dropdown("weapon", canvas, app.set_type).AddOptions(new[] { "pistol", "auto", "sawed_off" }.ToList());
        toggle("fast", canvas, app.set_fast);
        toggle("hard", canvas, app.set_hard);
        settings(canvas);
        make("load_scene").AddComponent<load_scene>();
        make("dont_destroy_control").AddComponent<dont_destroy_control>().dont_destroy = kept;
        // The cursor is a root object with a SpriteRenderer, so start.show lists it under world.
        make("cursor").AddComponent<SpriteRenderer>().gameObject.AddComponent<cursor>();
    }

    static void run()
    {
        camera();
        load_scene loader = make("load_scene").AddComponent<load_scene>();

        // The player is a solid, weightless circle with a radius of 0.5, tagged Player.
        GameObject p = body("player", "Player", 0, 0.5f, false, 0);
        p.AddComponent<Animator>();
        p.AddComponent<Light2D>();
        player player = p.AddComponent<player>();
        // The player gets masks, not layer numbers: item_layer 7 gives 128 and enemy_layer 6 gives
        // 64.
        player.item_layer = 1 << item_layer;
        player.enemy_layer = 1 << enemy_layer;
        player.annihilation_effect = annihilation;

        // All three guns share this one UI cursor and its image child. The cursor bullet count
        // text below is also made under the cursor, so it moves with it.
        RectTransform cursor = (RectTransform)make("gun cursor", null, true).transform;
        RectTransform cursor_image = (RectTransform)make("gun cursor image", cursor, true).transform;
        cursor_image.gameObject.AddComponent<Image>();
        // The arguments are, in order: shots, bullets, damage, rate, spread, reload, reduction.
        // The pistol fires 1 shot from 7 bullets for 15 damage every 0.4 with no spread and a
        // reload of 1. The auto has 30 bullets, 8 damage, rate 0.1, spread 10 and reload 2. The
        // sawed_off fires 5 shots from 2 bullets with spread 40 and sets reduction.
        gun pistol = gun("pistol", p.transform, cursor, cursor_image, 1, 7, 15, 0.4f, 0, 1, false);
        gun auto = gun("auto", p.transform, cursor, cursor_image, 1, 30, 8, 0.1f, 10, 2, false);
        gun sawed_off = gun("sawed_off", p.transform, cursor, cursor_image, 5, 2, 10, 0.8f, 40, 1.5f, true);

        Transform hud = make("hud", null, true).transform;
        control control = make("control").AddComponent<control>();
        control.level = text("level", hud);
        control.killcount = text("kills", hud);
        control.countdown = text("countdown", hud);
        control.bulletcount = text("bullets", hud);
        control.cursorbulletcount = text("cursor bullets", cursor);
        // health and max_health are empty containers, and start.show counts their child transforms
        // as filled and total hearts.
        control.health = make("health", hud, true).transform;
        control.max_health = make("max health", hud, true).transform;
        control.heart = full_heart;
        control.empty_heart = empty_heart;
        // panel() leaves every panel inactive and tagged Panel until control or a button turns it
        // on.
        control.skills_menu = panel("skills menu", hud);
        control.victory = panel("victory", hud);
        // Each of the three Menu buttons in this scene loads build index 0 through the scene's
        // load_scene.
        button("Menu", control.victory.transform, () => loader.load(0));
        control.lose = panel("lose", hud);
        button("Menu", control.lose.transform, () => loader.load(0));
        control.menu = panel("menu", hud);
        control.settings = panel("settings", hud);
        // Resume has two listeners that run in the order they were added: the first lifts the
        // pause, the second hides the menu panel.
        Button resume = button("Resume", control.menu.transform, control.remove_pause);
        resume.onClick.AddListener(() => control.menu.SetActive(false));
        button("Settings", control.menu.transform, () => control.settings.SetActive(true));
        button("Menu", control.menu.transform, () => loader.load(0));
        settings(control.settings.transform);

        spawner spawner = make("spawner").AddComponent<spawner>();
        // A wave's time is in seconds, and its rate is the interval in seconds between spawns. The
        // last wave lists five enemies and the spawner picks one at random per spawn, so a boss is
        // a 1 in 5 pick; the spawner never moves past the last wave, so it continues after its 900
        // seconds.
        spawner.spawners = new[] { wave(60, 3, zombie), wave(240, 1.5f, zombie), wave(900, 1, zombie, zombie, zombie, zombie, boss) };

        skills skills = make("skills").AddComponent<skills>();
        // With a null callback, slider() adds no listener, so the experience bar only shows the
        // value that skills.update_slider writes.
        skills.slider = slider("experience", hud, null);
        // Skill cards are instantiated under this content object inside the skills menu panel, and
        // apply_skill destroys them all once a choice is made.
        skills.content = make("content", control.skills_menu.transform, true).transform;
        skills.card = card;

        control.spawner = spawner;
        control.player = player;
        control.skills = skills;

        gameplay gameplay = make("gameplay").AddComponent<gameplay>();
        gameplay.pistol = pistol.gameObject;
        gameplay.auto = auto.gameObject;
        gameplay.sawed_off = sawed_off.gameObject;
        gameplay.point = point;
        gameplay.heart = heart;
        gameplay.magnet = magnet;
        gameplay.spawner = spawner;
        gameplay.control = control;
        gameplay.skills = skills;
        gameplay.player = player;

        // The obstacle is solid and stands on obstacle_layer, which is the layer each item's
        // obstacle mask (256) looks for.
        GameObject obstacle = make("obstacle");
        obstacle.layer = obstacle_layer;
        obstacle.AddComponent<CircleCollider2D>().radius = 1;
        obstacle.AddComponent<SpriteRenderer>();
        obstacle.transform.position = new Vector3(3, -2);

        // The backgrounds are 200 pixels wide, centred at x 200, 960 and 1720 with y 200, which
        // gives left, middle and right on the default 1920-wide screen. start's hold and release
        // commands find the joysticks by these names.
        joystick<FixedJoystick>("fixed", hud, 200);
        joystick<FloatingJoystick>("floating", hud, 960);
        joystick<DynamicJoystick>("dynamic", hud, 1720);
    }

    /// <summary>
    /// The RectTransform is added before the parent is set because adding it replaces the
    /// Transform. A parent set first would stay linked to the replaced Transform and be lost from
    /// the object.
    /// </summary>
    public static GameObject make(string name, Transform parent = null, bool ui = false)
    {
        GameObject g = new GameObject(name);
        if (ui) g.AddComponent<RectTransform>();
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    /// <summary>
    /// This is the common base for every physical prefab: a Rigidbody2D with the given gravity
    /// scale, one CircleCollider2D that is either trigger or solid, and a SpriteRenderer.
    /// </summary>
    static GameObject body(string name, string tag, int layer, float radius, bool trigger, float gravity)
    {
        GameObject g = make(name);
        g.tag = tag;
        g.layer = layer;
        g.AddComponent<Rigidbody2D>().gravityScale = gravity;
        CircleCollider2D collider = g.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    // A trigger to be picked up by the player, and a smaller solid circle that obstacles push.
    static GameObject item(string name, item_type type)
    {
        // Items use gravity scale 1. Their 0.3 pickup radius is a trigger, and the extra 0.2
        // circle added next is solid.
        GameObject g = body(name, "Untagged", item_layer, 0.3f, true, 1);
        g.AddComponent<CircleCollider2D>().radius = 0.2f;
        item item = g.AddComponent<item>();
        item.type = type;
        // This is the obstacle mask, 1 << 8 = 256.
        item.obstacle = 1 << obstacle_layer;
        return g;
    }

    static GameObject enemy(string name, float hp, float speed, bool is_boss)
    {
        // Enemies are solid, weightless circles with a radius of 0.4, tagged Enemy, on
        // enemy_layer.
        GameObject g = body(name, "Enemy", enemy_layer, 0.4f, false, 0);
        enemy enemy = g.AddComponent<enemy>();
        enemy.hp = hp;
        enemy.speed = speed;
        enemy.boss = is_boss;
        enemy.prefab_name = name;
        enemy.point = point;
        enemy.heart = heart;
        enemy.magnet = magnet;
        return g;
    }

    static gun gun(string name, Transform player, RectTransform cursor, RectTransform cursor_image, int shots, int bullets, float damage, float rate, float spread, float reload, bool reduction)
    {
        GameObject g = make(name, player);
        g.AddComponent<SpriteRenderer>();
        gun gun = g.AddComponent<gun>();
        gun.cursor = cursor;
        gun.cursor_image = cursor_image;
        gun.bullet = bullet;
        gun.shots = shots;
        // A gun starts with a full magazine: bullets and max_bullets get the same number.
        gun.bullets = gun.max_bullets = bullets;
        gun.damage = damage;
        gun.rate = rate;
        gun.spread = spread;
        gun.reload = reload;
        gun.reduction = reduction;
        gun.camera_clamp = new Vector4(-30, 30, -30, 30);
        return gun;
    }

    static spawner.spawner_wave wave(float time, float rate, params GameObject[] enemies) =>
        new spawner.spawner_wave { time = time, rate = rate, enemies = enemies };

    /// <summary>
    /// Camera.main looks for an enabled camera tagged MainCamera. The camera sits at z -10, behind
    /// the sprites at z 0.
    /// </summary>
    static void camera()
    {
        GameObject g = make("Main Camera");
        g.tag = "MainCamera";
        g.AddComponent<Camera>();
        g.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// The sliders, toggle, dropdown and save button are made as siblings of the settings object
    /// under the same parent, not as its children. The settings component only holds references to
    /// them.
    /// </summary>
    static void settings(Transform parent)
    {
        settings settings = make("settings", parent).AddComponent<settings>();
        settings.mixer = mixer;
        settings.master_volume = slider("master", parent, settings.set_master);
        settings.music_volume = slider("music", parent, settings.set_music);
        settings.effects_volume = slider("effects", parent, settings.set_effects);
        settings.fullscreen = toggle("fullscreen", parent, settings.set_fullscreen);
        settings.resolution = dropdown("resolution", parent, settings.set_resolution);
        button("Save settings", parent, settings.save);
    }

    static GameObject panel(string name, Transform parent)
    {
        GameObject g = make(name, parent, true);
        g.tag = "Panel";
        g.SetActive(false);
        return g;
    }

    static TextMeshProUGUI text(string name, Transform parent) => make(name, parent, true).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// onClick takes a UnityAction, so the System.Action is wrapped in a lambda rather than passed
    /// directly.
    /// </summary>
    static Button button(string name, Transform parent, System.Action click)
    {
        Button button = make(name, parent, true).AddComponent<Button>();
        button.onClick.AddListener(() => click());
        return button;
    }

    static Slider slider(string name, Transform parent, System.Action<float> change)
    {
        Slider slider = make(name, parent, true).AddComponent<Slider>();
        if (change != null) slider.onValueChanged.AddListener(change);
        return slider;
    }

    static Toggle toggle(string name, Transform parent, System.Action<bool> change)
    {
        Toggle toggle = make(name, parent, true).AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(change);
        return toggle;
    }

    static TMP_Dropdown dropdown(string name, Transform parent, System.Action<int> change)
    {
        TMP_Dropdown dropdown = make(name, parent, true).AddComponent<TMP_Dropdown>();
        dropdown.onValueChanged.AddListener(change);
        return dropdown;
    }

    /// <summary>
    /// Each joystick gets a 200 by 200 background at (x, 200) with the handle as its child,
    /// starting at the background's centre.
    /// </summary>
    static void joystick<T>(string name, Transform hud, float x) where T : Joystick, new()
    {
        T joystick = make(name, hud, true).AddComponent<T>();
        joystick.background = (RectTransform)make(name + " background", joystick.transform, true).transform;
        joystick.background.anchoredPosition = new Vector2(x, 200);
        joystick.background.sizeDelta = new Vector2(200, 200);
        joystick.handle = (RectTransform)make(name + " handle", joystick.background, true).transform;
    }

    static Resolution resolution(int width, int height, uint numerator, uint denominator) =>
        new Resolution { width = width, height = height, refreshRateRatio = new RefreshRate { numerator = numerator, denominator = denominator } };
}
