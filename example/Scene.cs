// The scene, built in code from the game's own classes: what Unity's scene file and inspector would hold (the host's part).
// Art is left out (blank placeholders); sizes and settings are the scene's values that the scripts expect to be set.
using System.Collections.Generic;
using UnityEngine;
using Melvero;
using Melvero.Entities;
using Melvero.Application;
using Melvero.Application.Entities;
using Melvero.Application.Screens;
using Melvero.Application.Popups;
using Melvero.Application.Misc;
using Melvero.Application.Misc.Buttons;

/// <summary>
/// Builds the whole game scene in code and wires each part into the controller's fields. Build
/// makes the controller first, then the world, the pooled elements, the screens and the popups. The
/// static controller lets Add hand it to every entity it creates, and the static canvas puts the
/// popups under the same parent as the screens. BuildScreens reads the store items that BuildWorld
/// fills, and BuildPopups needs the canvas from BuildScreens, so the order of the Build calls
/// matters. Screens, popups, buttons, texts and prefabs all start hidden.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Add copies this into every Entity it makes, so it has to be set before the first Add call;
    /// Build sets it first.
    /// </summary>
    static Controller controller;
    /// <summary>
    /// Null until BuildScreens runs; BuildPopups hangs every popup under it.
    /// </summary>
    static Node canvas;

    // a game object with one component (an entity gets the controller), under a parent, shown or not
    static T Add<T>(string name, Component parent, bool active = true, string tag = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag;
        if (parent != null)
            gameObject.transform.SetParent(parent.transform, false);
        // The object is shown or hidden before its component is added, so the component starts on
        // an object already in its final state.
        gameObject.SetActive(active);
        T component = gameObject.AddComponent<T>();
        // Components that are not an Entity are returned without a controller.
        if (component is Entity entity)
            entity.controller = controller;
        return component;
    }

    /// <summary>
    /// Adds the component to the owner's own object, so renderers, colliders and audio sources
    /// share the owner's shown state and transform.
    /// </summary>
    static T With<T>(Component owner) where T : Component, new()
    {
        return owner.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A mesh renderer with no mesh or material set, hidden by default; callers pass true only for
    /// parts that must show from the start, such as the background, the ramp and the dust element.
    /// </summary>
    static Node Visual(string name, Component parent, bool active = false)
    {
        Node node = Add<Node>(name, parent, active);
        With<MeshRenderer>(node);
        return node;
    }

    /// <summary>
    /// Program's click command takes the first shown Button with a matching name, so buttons shown
    /// at the same time need distinct names; this is why the back buttons are called store.back,
    /// more.back and wheel.back.
    /// </summary>
    static T Button<T>(string name, Component parent, System.Action click) where T : Button, new()
    {
        T button = Add<T>(name, parent, false);
        button.onClick = click;
        return button;
    }

    static Button Button(string name, Component parent, System.Action click)
    {
        return Button<Button>(name, parent, click);
    }

    /// <summary>
    /// Hidden like buttons; only the format is stored here, and the scene sets a text's words only
    /// for the present label.
    /// </summary>
    static Text Text(string name, Component parent, string format = "{0}")
    {
        Text text = Add<Text>(name, parent, false);
        text.format = format;
        return text;
    }

    /// <summary>
    /// Center and size are in the owner's local space: a box centred at y 40 with height 100 spans
    /// y -10 to 90 above the owner's origin.
    /// </summary>
    static BoxCollider Box(Component owner, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider collider = With<BoxCollider>(owner);
        collider.center = center;
        collider.size = size;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>
    /// The prefab, already hidden and without a parent, moves under its pool with its local
    /// transform kept and is stored in pool.prefab.
    /// </summary>
    static Pool Pool(string name, Component parent, Node prefab)
    {
        Pool pool = Add<Pool>(name, parent);
        prefab.transform.SetParent(pool.transform, false);
        pool.prefab = prefab;
        return pool;
    }

    /// <summary>
    /// Hidden root objects with a mesh renderer and an optional tag; Pool then moves each one under
    /// its pool.
    /// </summary>
    static T Prefab<T>(string name, string tag = null) where T : Node, new()
    {
        T node = Add<T>(name, null, false, tag);
        With<MeshRenderer>(node);
        return node;
    }

    public static Controller Build()
    {
        // Stored in the static field before anything else, because every Add call reads it to wire
        // entities.
        controller = new GameObject("Controller").AddComponent<Controller>();
        controller.shareRenderTexture = new RenderTexture(512, 512, 24);

        BuildWorld();
        BuildElements();
        BuildScreens();
        BuildPopups();
        return controller;
    }

    static void BuildWorld()
    {
        // Global gravity for every rigidbody, including the ball's: -30 on y, about three times
        // the usual -9.81.
        Physics.gravity = new Vector3(0, -30, 0);

        Environment environment = controller.environment = Add<Environment>("Environment", null);
        // Only the background shows from the start; the foreground Visual stays hidden.
        environment.background = Visual("Background", environment, true);
        environment.foreground = Visual("Foreground", environment);
        environment.parent = Add<Node>("Course", null);
        environment.audio.menu = With<AudioSource>(environment);
        environment.audio.game = With<AudioSource>(environment);

        Control control = controller.control = Add<Control>("Control", null);
        // The environment and the controller both point to this one Control.
        environment.control = control;
        With<MeshRenderer>(control);
        // Control.UpdateGame moves the ball sideways by the pointer's travel times sensitivity and
        // clamps the result to plus or minus range. A drag from x 100 to x 350 moves it 250 × 0.02
        // = 5 units, and it never goes past -30 or 30. The press frame itself moves nothing,
        // because it only records the pointer.
        control.sensitivity = 0.02f;
        control.range = 30;

        // The ball starts hidden with the CHARACTER tag; Program shows its position only once
        // states.create is set.
        Character character = controller.character = Add<Character>("Ball", null, false, "CHARACTER");
        With<MeshRenderer>(character);
        With<Rigidbody>(character);
        With<SphereCollider>(character);
        // The trails start hidden and the streak particle objects are left active, but none of
        // them is active in the hierarchy until the ball itself is shown.
        character.trail1 = Add<Node>("Trail 1", character, false);
        character.trail2 = Add<Node>("Trail 2", character, false);
        With<TrailRenderer>(character.trail1);
        With<TrailRenderer>(character.trail2);
        character.streakAnimation1 = Add<Node>("Streak 1", character);
        character.streakAnimation2 = Add<Node>("Streak 2", character);
        With<ParticleSystem>(character.streakAnimation1);
        With<ParticleSystem>(character.streakAnimation2);
        character.decoration = Visual("Landing", character);
        character.audioSources.boost = With<AudioSource>(character);
        character.audioSources.plate = With<AudioSource>(character);
        character.audioSources.streak = With<AudioSource>(character);
        character.audioSources.streakAnimationStart = With<AudioSource>(character);
        character.audioSources.streakAnimationLoop = With<AudioSource>(character);
        character.audioSources.trampoline = With<AudioSource>(character);
        character.audioSources.springboard = With<AudioSource>(character);
        character.rotationDecreaseFactor = 0.5;
        character.speedDecreaseFactor = 0.1;
        character.speedStart = 12;
        character.speedMin = 14;

        // the camera rig follows the ball by sitting under its content
        character.content = Add<Node>("Content", null);
        controller.cameras.parent = Add<Node>("Camera rig", character.content);
        controller.cameras.main = Add<Node>("Main camera", controller.cameras.parent);
        With<Camera>(controller.cameras.main);

        controller.counter = Add<Counter>("Counter", null);
        controller.counter.revives = 1;
        controller.controllers.streak = Add<ControllerStreak>("Streak", null);
        controller.controllers.mission = Add<ControllerMission>("Missions", null);
        // ControllerMission takes the stored mission.index modulo this count of three, and Next
        // advances it with wrap-around, so CURRENCY comes round again after BOOST. Progress is
        // capped at the goal: seven coins toward the CURRENCY goal of 5 save 5.
        controller.controllers.mission.missions = new List<Mission>
        {
            new Mission { type = Mission.Type.CURRENCY, goal = 5, reward = 50 },
            new Mission { type = Mission.Type.JUMP, goal = 5, reward = 50 },
            new Mission { type = Mission.Type.BOOST, goal = 3, reward = 100 },
        };
        controller.controllers.store = Add<ControllerStore>("Store", null);
        controller.controllers.store.items = new List<Item>();
        // Four balls and four plates priced at 100 × index, that is 0, 100, 200 and 300. Only
        // index 0 of each kind is owned from the start. BuildScreens makes one button for each
        // entry in this list.
        for (int i = 0; i < 4; i++)
        {
            controller.controllers.store.items.Add(new Item { type = Item.Type.BALL, index = i, price = 100 * i, owned = i == 0 });
            controller.controllers.store.items.Add(new Item { type = Item.Type.PLATE, index = i, price = 100 * i, owned = i == 0 });
        }
        ControllerNotifications notifications = controller.controllers.notifications = Add<ControllerNotifications>("Notifications", null);
        notifications.score = Visual("New best", notifications);
        notifications.mission = Visual("Mission complete", notifications);

        controller.generator = Add<Generator>("Generator", null);
        controller.generator.distance = 300;
        Melvero.Application.Generators.Plate plates = Add<Melvero.Application.Generators.Plate>("Plates", controller.generator);
        plates.controller = controller;
        plates.active = true;
        // a group's pieces step size.y × 10 down under the first piece's flat collider: at 0.1 a step the coins on the later
        // pieces stay within reach of the rolling ball. space.z stays 5, though the colliders of long groups then reach over
        // the next group's start: wider, the short early groups leave gaps that a springboard flight comes down into
        plates.settings.plate = new Melvero.Application.Generators.Plate.PlateSettings { active = true, minSize = 1, maxSize = 4, size = new Vector3(6, 0.01f, 1), space = new Vector3(10, 5, 5) };
        plates.settings.decoration = new Melvero.Application.Generators.Plate.DecorationSettings { active = true, minCount = 1, maxCount = 3, space1 = 30, space2 = 15 };
    }

    static void BuildElements()
    {
        Elements elements = controller.elements = Add<Elements>("Elements", null);

        // Each decoration kind is a prefab with a hidden Element child, placed in a pool named
        // with an s added, such as Trees.
        Pool Decorations(string name)
        {
            Decoration decoration = Prefab<Decoration>(name);
            decoration.element = Visual("Element", decoration);
            return Pool(name + "s", elements, decoration);
        }
        elements.decoration1 = Decorations("Tree");
        elements.decoration2 = Decorations("Rock");
        elements.decoration3 = Decorations("Tower");
        elements.decoration4 = Decorations("Cloud");

        // a plate: the solid collider that the ball rolls on, the trigger above it that tells a landing; the springboard and
        // the boost sit on the plate's last piece and reach up to the height of its first
        Plate plate = Prefab<Plate>("Plate", "PLATE");
        // Both start as unit boxes at the plate's origin. Program reads collider1's bounds to find
        // the plates ahead of the ball, so collider1 must stay the solid one.
        plate.collider1 = Box(plate, Vector3.zero, Vector3.one, false);
        plate.collider2 = Box(plate, Vector3.zero, Vector3.one, true);
        plate.decoration = Visual("Streak lane", plate);
        // The springboard is hidden while its Ramp child is active, so the ramp shows whenever the
        // springboard does.
        plate.springboard = Add<Springboard>("Springboard", plate, false, "SPRINGBOARD");
        plate.springboard.element = Visual("Ramp", plate.springboard, true);
        // Six wide and two deep, matching the 6-unit plate width in the generator's plate
        // settings.
        Box(plate.springboard, new Vector3(0, 40, 0), new Vector3(6, 100, 2), true);
        plate.boost = Add<Boost>("Boost", plate, false, "BOOST");
        // Eight units further along z than the springboard; the value is relative to the plate
        // because Add keeps local transforms.
        plate.boost.transform.localPosition = new Vector3(0, 0, 8);
        Box(plate.boost, new Vector3(0, 40, 0), new Vector3(6, 100, 2), true);
        elements.plate = Pool("Plates", elements, plate);

        Boost boost = Prefab<Boost>("Boost", "BOOST");
        // The standalone boost's trigger runs from its origin up to y 1 and is six wide, like a
        // plate.
        Box(boost, new Vector3(0, 0.5f, 0), new Vector3(6, 1, 2), true);
        elements.boost = Pool("Boosts", elements, boost);

        Coin coin = Prefab<Coin>("Coin", "COIN");
        coin.audioSources.coin = With<AudioSource>(coin);
        // A half-unit cube resting on the coin's origin, from y 0 to 0.5.
        Box(coin, new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.5f, 0.5f), true);
        elements.coin = Pool("Coins", elements, coin);

        Trampoline trampoline = Prefab<Trampoline>("Trampoline", "TRAMPOLINE");
        // A solid box centred 0.5 below the origin with a height of 1, so its top face sits
        // exactly at the trampoline's origin.
        Box(trampoline, new Vector3(0, -0.5f, 0), new Vector3(4, 1, 4), false);
        elements.trampoline = Pool("Trampolines", elements, trampoline);

        elements.characterDecoration1 = Pool("Sparks", elements, Prefab<CharacterDecoration1>("Spark"));
        elements.characterDecoration2 = Pool("Speed lines", elements, Prefab<CharacterDecoration2>("Speed line"));
        CharacterDecoration3 dust = Prefab<CharacterDecoration3>("Dust");
        // Unlike the decorations' elements, the dust's Element is active, so each dust object
        // shows as soon as its root does.
        dust.element = Visual("Element", dust, true);
        elements.characterDecoration3 = Pool("Dust", elements, dust);
        elements.currency = Pool("Currency", elements, Prefab<Node>("Coin icon"));

        // Made with Add rather than Prefab, so it has a SpriteRenderer but no mesh renderer or
        // tag; its two sprites are named star and coin.
        WheelParticle particle = Add<WheelParticle>("Wheel particle", null, false);
        With<SpriteRenderer>(particle);
        particle.sprites = new List<Sprite> { new Sprite { name = "star" }, new Sprite { name = "coin" } };
        elements.wheelParticle = Pool("Wheel particles", elements, particle);
    }

    static void BuildScreens()
    {
        // The canvas itself is shown; each screen and popup under it starts hidden.
        canvas = Add<Node>("Canvas", null);

        Menu menu = controller.screens.menu = Add<Menu>("Menu", canvas, false);
        Prepare prepare = controller.screens.prepare = Add<Prepare>("Prepare", canvas, false);

        Game game = controller.screens.game = Add<Game>("Game", canvas, false);
        // Each lambda captures its screen's local, so a click calls the handler on that screen's
        // own instance.
        game.buttons.pause = Button("pause", game, () => game.OnPauseButton());
        game.texts.score = Text("score", game);
        game.perfect = Visual("Perfect!", game);

        Revive revive = controller.screens.revive = Add<Revive>("Revive", canvas, false);
        revive.buttons.revive = Button("revive", revive, () => revive.OnRevive());
        revive.buttons.skip = Button("skip", revive, () => revive.OnSkip());

        Melvero.Application.Screens.Store store = controller.screens.store = Add<Melvero.Application.Screens.Store>("Store", canvas, false);
        store.buttons.back = Button("store.back", store, () => store.OnBack());
        // the store lists its items: their buttons are made once and shown with the screen
        foreach (Item item in controller.controllers.store.items)
        {
            Item chosen = item;
            // The click action captures chosen, so each button selects its own item. The name
            // comes out as ball.N or plate.N, which is the word the click command takes.
            Button((item.type == Item.Type.BALL ? "ball." : "plate.") + item.index, store, () => store.OnSelect(chosen)).Create();
        }
        // This item is not in the store's list, so the loop does not make its button; the button
        // is made here with the same Create call.
        Item randomBall = new Item { type = Item.Type.BALL, index = 2001 };
        Button("ball.random", store, () => store.OnSelect(randomBall)).Create();

        More more = controller.screens.more = Add<More>("More", canvas, false);
        more.amount = 50;
        more.buttons.video = Button("more.video", more, () => more.OnVideo());
        more.buttons.back = Button("more.back", more, () => more.OnBack());

        Wheel wheel = controller.screens.wheel = Add<Wheel>("Wheel", canvas, false);
        wheel.prizes = new List<int> { 10, 20, 50, 100 };
        wheel.hours = 6;
        wheel.buttons.spin = Button("spin", wheel, () => wheel.OnSpin());
        wheel.buttons.back = Button("wheel.back", wheel, () => wheel.OnBack());
        wheel.texts.prize = Text("prize", wheel, "+{0}");

        Capture capture = controller.screens.capture = Add<Capture>("Capture", canvas, false);
        capture.element = Visual("Screenshot", capture);
        capture.duration = 1;

        Promotion promotion = controller.screens.promotion = Add<Promotion>("Promotion", canvas, false);
        promotion.counter = 5;
        promotion.url = "https://example.org/another-game";
        promotion.amount = 100;
        promotion.buttons.open = Button("promotion.open", promotion, () => promotion.OnOpen());
        promotion.buttons.close = Button("promotion.close", promotion, () => promotion.OnClose());

        Finish finish = controller.screens.finish = Add<Finish>("Finish", canvas, false);
        finish.counterShareButton = 4;
        finish.counterVideoButton = 2;
        finish.counterApplication = 3;
        finish.buttons.restart = Button("restart", finish, () => finish.OnRestart());
        finish.buttons.store = Button("store", finish, () => finish.OnStore());
        finish.buttons.more = Button("more", finish, () => finish.OnMore());
        // Social buttons go through the helper below, which adds the extra fields they need.
        finish.buttons.facebook = Social("facebook", finish, () => finish.OnFacebook());
        finish.buttons.twitter = Social("twitter", finish, () => finish.OnTwitter());
        finish.buttons.instagram = Social("instagram", finish, () => finish.OnInstagram());
        finish.buttons.rate = Button("rate", finish, () => finish.OnRate());
        finish.buttons.video = Button("video", finish, () => finish.OnVideo());
        finish.buttons.share = Button("share", finish, () => finish.OnShare());
        finish.buttons.share1 = Button("share.small", finish, () => finish.OnSmallShare());
        finish.buttons.unlock1 = Button("unlock", finish, () => finish.OnUnlock1());
        finish.buttons.unlock2 = Button("unlock.video", finish, () => finish.OnUnlock2());
        finish.buttons.wheel = Button("wheel", finish, () => finish.OnWheel());
        // The null click leaves onClick unset; the Present gets the controller and two texts of
        // its own instead.
        Present present = Button<Present>("present", finish, null);
        present.controller = controller;
        present.text1 = Text("present.timer", present, "{0}:{1}");
        // a label: its words are its own text, which the scene sets and nothing changes
        present.text2 = Text("present.open", present);
        present.text2.text = "open!";
        finish.buttons.present = present;
        finish.texts.score = Text("finish.score", finish);
        finish.score = Visual("Best score", finish);
        finish.update = Visual("Update", finish);
        finish.missions = Visual("Missions", finish);
        finish.application = Visual("Our other game", finish);
    }

    /// <summary>
    /// A Button subtype that also gets the controller, a key such as social.facebook, and a hidden
    /// facebook.reward Visual as its background.
    /// </summary>
    static Social Social(string name, Component parent, System.Action click)
    {
        Social social = Button<Social>(name, parent, click);
        social.controller = controller;
        social.index = "social." + name;
        social.background = Visual(name + ".reward", social);
        return social;
    }

    static void BuildPopups()
    {
        Process process = controller.popups.process = Add<Process>("Process", canvas, false);
        process.text = "I'm playing this ball game!";

        Pause pause = controller.popups.pause = Add<Pause>("Pause", canvas, false);
        pause.buttons.resume = Button("resume", pause, () => pause.OnResume());

        CurrencyMission mission = controller.popups.currency.mission = Add<CurrencyMission>("Mission reward", canvas, false);
        mission.texts.amount = Text("mission.reward", mission, "+{0}");
        mission.buttons.close = Button("mission.close", mission, () => mission.OnClose());

        CurrencyPresent present = controller.popups.currency.present = Add<CurrencyPresent>("Present", canvas, false);
        // Only the present popup is given a fixed amount here, 30; the mission and promotion
        // popups get no amount from the scene.
        present.amount = 30;
        present.texts.amount = Text("present.amount", present, "+{0}");
        present.buttons.close = Button("present.close", present, () => present.OnClose());

        CurrencyPromotion promotion = controller.popups.currency.promotion = Add<CurrencyPromotion>("Reward", canvas, false);
        promotion.texts.amount = Text("reward.amount", promotion, "+{0}");
        promotion.buttons.close = Button("reward.close", promotion, () => promotion.OnClose());

        UnlockRandom unlock = controller.popups.unlock.random = Add<UnlockRandom>("Unlock", canvas, false);
        // The unlock text uses its own format, with ball before the value, instead of the +{0}
        // used by the amount texts.
        unlock.texts.item = Text("unlock.item", unlock, "ball {0}");
        unlock.buttons.close = Button("unlock.close", unlock, () => unlock.OnClose());
    }
}
