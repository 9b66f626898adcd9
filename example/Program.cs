// The host's part for the game's scripts: builds what the Loading, Game and MainMenu scenes would
// hold, runs the frames and takes typed commands as the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Survival;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts the game and plays it from typed commands, printing what the screen shows after
    /// each one.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// At 1/60 s against the fixed step of 0.02 s, one frame alone may run no FixedUpdate, but
        /// two frames add 0.0333 s to a leftover below 0.02 and so always run one or two physics
        /// steps at a time scale of 1.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        /// <summary>
        /// The buttons that click can press, by name.
        /// </summary>
        private static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        /// <summary>
        /// Set by BuildGame before MakeWeapon parents the weapon models to it; null until Game is
        /// built, which go and walk check.
        /// </summary>
        private static Transform player;

        public static void Main()
        {
            // The Loading frames are printed before any command is read.
            Start().ForEach(Console.WriteLine);
            string command;
            // ReadLine returns null at the end of input, which ends the program.
            while ((command = Console.ReadLine()) != null)
            {
                Console.WriteLine(Run(command));
            }
        }

        /// <summary>
        /// Registers the scenes and loads Loading, frame by frame until it has loaded Game; returns
        /// the screen after each frame.
        /// </summary>
        public static List<string> Start()
        {
            Engine.AddScene("Loading", BuildLoading);
            Engine.AddScene("Game", BuildGame);
            // MainMenu builds nothing, but it still needs an entry, because Engine.Load indexes
            // the scene dictionary directly and would throw for an unknown name.
            Engine.AddScene("MainMenu", () => { });
            // Touches stay held across frames until cleared, so none may carry into the first
            // frame.
            Input.touches.Clear();
            // LoadLevel only records the name; the load takes place at the start of the next
            // Engine.Frame.
            Application.LoadLevel("Loading");
            var lines = new List<string>();
            // The do-while runs at least one frame and returns only once a load of Game has taken
            // effect, so the last line describes the first Game frame.
            do
            {
                Engine.Frame(FrameTime);
                lines.Add(Show());
            }
            while (Engine.scene != "Game");
            return lines;
        }

        /// <summary>
        /// Carries out one command and, but for frames, runs two frames after it, long enough for
        /// a physics step; returns the screen, or why the command changed nothing.
        /// </summary>
        public static string Run(string command)
        {
            // Runs of spaces collapse, and an empty line gives no words, so FirstOrDefault is null
            // and the default case reports an unknown command.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The second word serves every case that needs an argument; later words are ignored
            // except by touch.
            string name = words.Length > 1 ? words[1] : "";
            int frames = 2;
            switch (words.FirstOrDefault())
            {
                case "frames":
                    // A failed parse sets frames to 0, but the method returns at once. "frames 0"
                    // runs nothing and just shows the screen.
                    if (!int.TryParse(name, out frames) || frames < 0)
                    {
                        return "frames takes a count: " + command;
                    }
                    break;
                // Any other key name fails the guard and falls through to unknown command.
                case "key" when name == "escape":
                    // Engine.Frame clears keysDown at the end of each frame, so Escape is seen
                    // only during the first of the two frames.
                    Input.keysDown.Add(KeyCode.Escape);
                    break;
                case "click":
                    // A button counts only if it is registered and active up its whole parent
                    // chain, so hidden panels cannot be clicked.
                    if (!buttons.TryGetValue(name, out Button button) || !button.gameObject.activeInHierarchy)
                    {
                        return "no button shown: " + name;
                    }
                    // Listeners run now, before the frames, in the order they were added.
                    button.onClick.Invoke();
                    break;
                case "select":
                    // Slots are matched by the name of their BagUIItem type, compared exactly, and
                    // only among the children of the bag grid.
                    BagUIItem slot = Game.Instance.bag.BagItems.gameObject.GetComponentsInChildren<BagUIItem>().FirstOrDefault(s => s.type.ToString() == name);
                    if (slot == null || !slot.gameObject.activeInHierarchy)
                    {
                        return "no slot shown: " + name;
                    }
                    slot.OnSelect();
                    break;
                // The case applies only to exactly three words with two numbers parsed with a dot
                // as the decimal mark; anything else reaches the default.
                case "touch" when words.Length == 3
                    && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                    Input.touches.Clear();
                    // The new touch replaces any earlier one and stays held through later commands
                    // until release or another touch.
                    Input.touches.Add(new Touch { position = new Vector2(x, y) });
                    break;
                case "release":
                    Input.touches.Clear();
                    break;
                case "go":
                case "walk":
                    // The player is excluded so that go cannot target itself, which would give a
                    // zero offset.
                    GameObject target = GameObject.Find(name);
                    if (target == null || player == null || target == player.gameObject)
                    {
                        return "nothing named " + name;
                    }
                    Vector3 to = target.transform.position - player.position;
                    // Only the horizontal offset is used, so the player keeps its height of 1.
                    to.y = 0f;
                    if (words[0] == "walk")
                    {
                        // Walk lands exactly on the target's x and z, for example inside a
                        // pickup's trigger.
                        player.position += to;
                    }
                    else
                    {
                        // A near-zero offset cannot be normalized, so the current facing is kept.
                        // Example: from (0,1,0) to the wolf at (-4,1,8), direction is about
                        // (-0.447,0,0.894) and the player ends at about (-3.33,1,6.66), 1.5 short
                        // and within the weapons' distance of 2.
                        Vector3 direction = to.sqrMagnitude > 0.0001f ? to.normalized : player.forward;
                        player.rotation = Quaternion.LookRotation(direction, Vector3.up);
                        player.position += to - direction * 1.5f;
                    }
                    break;
                default:
                    return "unknown command: " + command;
            }
            // The frames let scripts and physics react to the command before the screen is read.
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(FrameTime);
            }
            return Show();
        }

        /// <summary>
        /// One line: the scene, the time scale, Game's state, every active object with what it
        /// shows, the music's volume and the last sound.
        /// </summary>
        public static string Show()
        {
            string line = Engine.scene + " time=" + F(Time.timeScale);
            if (Game.Instance != null)
            {
                line += " state=" + Game.Instance.state;
            }
            // Roots are copied before walking. Prefabs were taken out of roots and never appear.
            line += string.Concat(Engine.roots.ToList().Select(Describe));
            if (MusicPlayer.Instance != null)
            {
                // " paused" is added whenever the source is not playing.
                line += " music=" + F(MusicPlayer.Instance.source.volume) + (MusicPlayer.Instance.source.isPlaying ? "" : " paused");
            }
            // lastPlayed keeps the last clip until another one plays, so a sound can show again on
            // later screens.
            if (UISounds.Instance != null && UISounds.Instance.source.lastPlayed != null)
            {
                line += " sound=" + UISounds.Instance.source.lastPlayed.name;
            }
            return line;
        }

        /// <summary>
        /// An active object and its children: a sprite (:name), a fill (=0.50), a tint, a text
        /// ('text'), a pulse (~), an animal's health, a tree's HP, a stone's progress, the
        /// animation played and the flame.
        /// </summary>
        private static string Describe(GameObject go)
        {
            // An inactive object hides itself and all its children.
            if (!go.activeSelf)
            {
                return "";
            }
            string text = "";
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                // Fill is printed only below 1, so full bars show no value.
                text += (image.sprite != null ? ":" + image.sprite.name : "") + (image.fillAmount < 1f ? "=" + F(image.fillAmount) : "") + Tint(image.color);
            }
            Text label = go.GetComponent<Text>();
            text += label != null ? "'" + label.text + "'" : "";
            UITween tween = go.GetComponent<UITween>();
            text += tween != null && tween.Enabled ? "~" : "";
            Animal animal = go.GetComponent<Animal>();
            text += animal != null ? " health=" + F(animal.Health) : "";
            Survival.Tree tree = go.GetComponent<Survival.Tree>();
            text += tree != null ? " hp=" + F(tree.HP) : "";
            Stone stone = go.GetComponent<Stone>();
            text += stone != null ? " progress=" + F(stone.progress) : "";
            MeshRenderer mesh = go.GetComponent<MeshRenderer>();
            // Mesh tint comes from the material's _TintColor property.
            text += mesh != null ? Tint(mesh.material.GetColor("_TintColor")) : "";
            Animator animator = go.GetComponent<Animator>();
            text += animator != null && animator.state != null ? ":" + animator.state : "";
            ParticleSystem flame = go.GetComponent<ParticleSystem>();
            text += flame != null ? " flame=" + F(flame.emissionRate) : "";
            // Each shown child begins with a space, and Trim drops the first one inside the
            // brackets.
            string children = string.Concat(Enumerable.Range(0, go.transform.childCount).Select(i => Describe(go.transform.GetChild(i).gameObject)));
            if (children != "")
            {
                text += "[" + children.Trim() + "]";
            }
            // Objects that show nothing and have no Behaviour are left out. A script-bearing
            // object is named even when it shows nothing else.
            return text != "" || go.GetComponent<Behaviour>() != null ? " " + go.name + text : "";
        }

        private static string Tint(Color c)
        {
            // Green and red are tested first, so a transparent red prints only " red". Example:
            // redRect's (1,1,1,0) gives " alpha=0.00", while opaque white prints nothing.
            return c.g > c.r ? " green" : c.r > c.g ? " red" : c.a < 1f && c.r == 1f ? " alpha=" + F(c.a) : "";
        }

        private static string F(float value)
        {
            // 0.5 becomes "0.50" with a dot in any culture.
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static void BuildLoading()
        {
            Loading loading = new GameObject("Loading").AddComponent<Loading>();
            loading.loadingBar = Add<Image>("loadingBar", new GameObject("Canvas").transform);
            // Starting at 0, the bar shows "=0.00" until it is filled.
            loading.loadingBar.fillAmount = 0f;
        }

        /// <summary>
        /// The Game scene: Game with its panels, HUD and bag screen, the player, building, and a
        /// world of named objects.
        /// </summary>
        private static void BuildGame()
        {
            // Game is rebuilt on every load of it. Buttons from the earlier build belong to
            // destroyed objects and must not stay clickable.
            buttons.Clear();
            Transform canvas = new GameObject("Canvas").transform;
            Game game = new GameObject("Game").AddComponent<Game>();
            game.gameObject.AddComponent<Craft>();
            // Two crystals match the "0/2" label and the two crystal pickups.
            game.gameObject.AddComponent<Quests>().crystalMaxCount = 2;
            MusicPlayer music = game.gameObject.AddComponent<MusicPlayer>();
            music.source = game.gameObject.AddComponent<AudioSource>();
            music.source.clip = new AudioClip { name = "music" };
            UISounds sounds = new GameObject("Sounds").AddComponent<UISounds>();
            sounds.source = sounds.gameObject.AddComponent<AudioSource>();
            // UISounds finds clips by name, so these names must equal the strings passed to
            // PlaySound; a missing name yields a null clip.
            sounds.clips = "click inventory paper food bag tree mining attack".Split(' ').Select(clip => new AudioClip { name = clip }).ToArray();

            Button start = Btn("start", canvas, game.Play);
            // This second listener hides start once it has been pressed.
            start.onClick.AddListener(() => start.gameObject.SetActive(false));
            game.gameGUI = Obj("gameGUI", canvas);
            game.pauseGUI = Obj("pauseGUI", canvas);
            game.loseGUI = Obj("loseGUI", canvas);
            game.actionGUI = Obj("actionGUI", canvas);
            game.mapGUI = Obj("mapGUI", canvas);
            game.bagGUI = Obj("bagGUI", canvas);
            game.buildingGUI = Obj("buildingGUI", canvas);

            Transform hud = game.gameGUI.transform;
            Btn("pause", hud, game.Pause);
            game.attackButton = Btn("attack", hud, null);
            game.attackButtonSprite = Add<Image>("weapon", game.attackButton.transform);
            game.attackButtonSprite.gameObject.SetActive(false);
            game.healthBar = Add<Image>("healthBar", hud);
            game.healthBarTweener = game.healthBar.gameObject.AddComponent<UITween>();
            game.healthBarHighlight = Add<Image>("highlight", game.healthBar.transform).gameObject;
            game.satietyBar = Add<Image>("satietyBar", hud);
            game.satietyBarTweener = game.satietyBar.gameObject.AddComponent<UITween>();
            game.redRect = Add<Image>("redRect", hud);
            // Transparent white: invisible until its alpha is raised.
            game.redRect.color = new Color(1f, 1f, 1f, 0f);
            game.healthButton = Btn("health", hud, null);
            game.satietyButton = Btn("satiety", hud, null);
            // These buttons get a UITween through Btn's types, so they can pulse.
            game.mapButton = Btn("map", hud, game.OnShowMapButton, typeof(UITween));
            game.bagButton = Btn("bag", hud, game.OnOpenBagButton, typeof(UITween));
            game.torchButton = Btn("torch", hud, null, typeof(UITween));
            game.torchButtonFilling = Add<Image>("filling", game.torchButton.transform);
            game.crystalCount = Add<Text>("crystals", hud);
            game.crystalCount.text = "0/2";
            game.enemyBar = Obj("enemyBar", hud);
            game.enemyBarProgress = Add<Image>("fill", game.enemyBar.transform);
            game.enemyBarLabel = Add<Text>("label", game.enemyBar.transform);
            game.treeBar = Obj("treeBar", hud);
            game.treeBarProgress = Add<Image>("fill", game.treeBar.transform);
            game.treeBarLabel = Add<Text>("label", game.treeBar.transform);
            game.stoneBar = Obj("stoneBar", hud);
            game.stoneBarProgress = Add<Image>("fill", game.stoneBar.transform);
            Btn("resume", game.pauseGUI.transform, game.Play);
            Btn("restart", game.loseGUI.transform, game.Restart);
            Btn("menu", game.loseGUI.transform, game.LoadMenu);
            Btn("closeMap", game.mapGUI.transform, game.OnCloseMapButton);
            game.buildingOKButton = Btn("ok", game.buildingGUI.transform, null);
            game.buildingCancelButton = Btn("cancel", game.buildingGUI.transform, game.OnStopBuildingButton);

            Transform bagPanel = game.bagGUI.transform;
            BagUI bag = game.bag = game.bagGUI.AddComponent<BagUI>();
            // The cast relies on RectTransform being among the types given to the new object.
            bag.BagItems = (RectTransform)Obj("items", bagPanel, typeof(RectTransform)).transform;
            foreach (Items.ItemTipe type in Enum.GetValues(typeof(Items.ItemTipe)))
            {
                // Reflection requires a public BagUI field for every item type, named by the
                // lowercased type plus "ItemPref". GetField returns null for a missing one, and
                // SetValue then throws.
                typeof(BagUI).GetField(type.ToString().ToLowerInvariant() + "ItemPref").SetValue(bag, Slot(type));
            }
            bag.usingButton = Btn("use", bagPanel, bag.UseItem).gameObject;
            bag.torchField = Field("craftTorch", bag.CraftTorch, bagPanel, out bag.torchFieldBackground);
            bag.bonfireField = Field("craftBonfire", bag.CraftBonfire, bagPanel, out bag.bonfireFieldBackground);
            bag.bowField = Field("craftBow", bag.CraftBow, bagPanel, out bag.bowFieldBackground);
            bag.craftBar = Obj("craftBar", bagPanel);
            bag.craftProgressBar = Add<Image>("progress", bag.craftBar.transform);
            // The craft bar is hidden until crafting shows it.
            bag.craftBar.SetActive(false);
            Btn("closeBag", bagPanel, game.OnCloseBagButton);

            GameObject body = Thing("Player", 0f, 0f, 0, 0.5f);
            // This must come before the MakeWeapon calls, which parent the models to player.
            player = body.transform;
            PlayerController pc = body.AddComponent<PlayerController>();
            pc.bag = body.AddComponent<Bag>();
            pc.maxHealth = 100f;
            pc.sphereForCast = body.AddComponent<SphereCollider>();
            pc.sphereForCast.radius = 0.3f;
            pc.sphereForCast.enabled = false;
            // Arrow raycasts with the mask 1 << 8, that is 256, so only objects on layer 8 can be
            // shot; the animals below get this layer.
            pc.enemiesLayer = 8;
            pc.treesLayer = 9;
            pc.stonesLayer = 10;
            pc.anim = Add<Animator>("model", player);
            pc.anim.gameObject.AddComponent<PlayerAnimatorListener>();
            pc.pickaxe = MakeWeapon(Weapon.WeaponType.Pickaxe, 10f, 0.8f, pc.anim, "HitTarget");
            pc.axe = MakeWeapon(Weapon.WeaponType.Axe, 20f, 0.8f, pc.anim, "HitTarget");
            // The bow's own damage is 0; its harm comes from the arrow's damage of 30.
            pc.bow = MakeWeapon(Weapon.WeaponType.Bow, 0f, 1f, pc.anim, "BowShot");
            pc.arrowPos = Obj("arrowPos", player).transform;
            pc.arrowPos.localPosition = new Vector3(0f, 0.3f, 0.5f);
            // The arrow is kept out of the scene and copied for each shot.
            pc.arrowPref = Prefab(new GameObject("arrow", typeof(Arrow)));
            pc.arrowPref.GetComponent<Arrow>().damage = 30f;
            // Layer 2 is Unity's Ignore Raycast layer.
            Obj("shaft", pc.arrowPref.transform).layer = 2;
            pc.arrowVelocity = 20f;
            pc.torch = Obj("torchHand", player, typeof(Torch), typeof(Light), typeof(ParticleSystem));
            pc.torchScript = pc.torch.GetComponent<Torch>();
            pc.torchScript.light = pc.torch.GetComponent<Light>();
            pc.torchScript.flame = pc.torch.GetComponent<ParticleSystem>();
            pc.torchScript.flameRate = 30f;
            // The torch in hand starts hidden. Describe prints its particle system's rate as
            // flame.
            pc.torch.SetActive(false);
            Camera camera = Add<Camera>("Main Camera", player);
            // The tag lets scripts find this as the main camera.
            camera.gameObject.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0f, 0.7f, 0f);

            Building building = new GameObject("Building").AddComponent<Building>();
            building.cam = camera;
            building.terrainLayer = 11;
            building.bonfirePref = Prefab(new GameObject("bonfire", typeof(MeshRenderer)));
            building.bonfireHighlightedPref = Prefab(new GameObject("bonfireHighlighted", typeof(MeshRenderer)));

            // A sphere of radius 1000 centred at y -1000 has its top at y 0, below the objects
            // placed at y 1.
            Thing("ground", 0f, 0f, building.terrainLayer, 1000f).transform.position = new Vector3(0f, -1000f, 0f);
            Thing("cliff", 10f, 10f, building.terrainLayer, 1.5f);
            // Meat carries the Food tag and component, like the food pickup. Prefab removes it
            // from the scene after Pickup placed it at x 0.
            GameObject meat = Prefab(Pickup("meat", 0f, "Food", typeof(Food)));
            GameObject wood = Prefab(Pickup("wood", 0f, "Wood"));
            foreach (string name in new[] { "wolf", "deer" })
            {
                // Wolf at (-4,1,8), deer at (4,1,8). Animal's Awake copies maxHealth into Health,
                // so the value must be set before the animal wakes.
                Animal animal = Thing(name, name == "wolf" ? -4f : 4f, 8f, pc.enemiesLayer, 0.5f).AddComponent<Animal>();
                animal.maxHealth = 50f;
                animal.meatPref = meat;
            }
            foreach (string name in new[] { "oak", "pine" })
            {
                Survival.Tree tree = Thing(name, name == "oak" ? -4f : 4f, -8f, pc.treesLayer, 0.5f).AddComponent<Survival.Tree>();
                // Tree's Awake copies maxHP into hp, so it needs this value first. Oak stands at
                // (-4,1,-8), pine at (4,1,-8).
                tree.maxHP = 50f;
                tree.woodPref = wood;
            }
            Thing("rock", 8f, 0f, pc.stonesLayer, 0.5f).AddComponent<Stone>().hardness = 20f;
            string[] pickups = { "food", "wood1", "wood2", "wood3", "pickaxe", "axe", "bow", "map", "torch", "crystal1", "crystal2" };
            // Parallel to pickups and of the same length: each name takes the tag at its index.
            string[] tags = { "Food", "Wood", "Wood", "Wood", "Pickaxe", "Axe", "Bow", "Map", "Torch", "Crystal", "Crystal" };
            for (int i = 0; i < pickups.Length; i++)
            {
                // Pickups run along z 20 at x = -15 + 3i, from food at -15 to crystal2 at 15. Only
                // Food-tagged ones get a Food component.
                Pickup(pickups[i], -15f + 3f * i, tags[i], tags[i] == "Food" ? new[] { typeof(Food) } : new Type[0]);
            }
        }

        private static GameObject Obj(string name, Transform parent, params Type[] types)
        {
            // The types are attached along with the new object.
            var go = new GameObject(name, types);
            go.transform.parent = parent;
            return go;
        }

        private static T Add<T>(string name, Transform parent) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        private static Button Btn(string name, Transform parent, UnityAction onClick, params Type[] types)
        {
            Button button = Obj(name, parent, types).AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            // Registering by name means a later button of the same name replaces the earlier one
            // for click.
            buttons[name] = button;
            return button;
        }

        /// <summary>
        /// A craft field: a button whose background the bag screen tints.
        /// </summary>
        private static RectTransform Field(string name, UnityAction craft, Transform parent, out Image background)
        {
            // The field is itself a button, and its Image serves as the background.
            Button field = Btn(name, parent, craft, typeof(RectTransform), typeof(Image));
            background = field.GetComponent<Image>();
            return (RectTransform)field.transform;
        }

        /// <summary>
        /// An object kept out of the scene, for Instantiate.
        /// </summary>
        private static GameObject Prefab(GameObject go)
        {
            // Engine walks only roots for frames, Awake after a load and Show, so a removed root
            // and its children get none of them.
            Engine.roots.Remove(go);
            return go;
        }

        /// <summary>
        /// A bag slot prefab named after its item type.
        /// </summary>
        private static GameObject Slot(Items.ItemTipe type)
        {
            GameObject slot = Prefab(new GameObject(type.ToString(), typeof(RectTransform), typeof(Image), typeof(BagUIItem)));
            BagUIItem item = slot.GetComponent<BagUIItem>();
            item.background = slot.GetComponent<Image>();
            // The count label is a child named "count" under the slot.
            item.countLabel = Add<Text>("count", slot.transform);
            return slot;
        }

        /// <summary>
        /// A weapon as the Inspector would set it: its model in hand, hidden, and its attack clip's
        /// event.
        /// </summary>
        private static Weapon MakeWeapon(Weapon.WeaponType type, float damage, float delay, Animator anim, string hitEvent)
        {
            string name = type.ToString().ToLowerInvariant();
            // Models are parented to player, which must already be set, and start hidden.
            GameObject model = Obj(name + "Model", player, typeof(MeshRenderer));
            model.SetActive(false);
            // Each attack clip gets one event, hitEvent, at 0.3, keyed by the same name as
            // attackAnimationName.
            anim.events[name + "Attack"] = new List<(float, string)> { (0.3f, hitEvent) };
            return new Weapon
            {
                type = type,
                model = model,
                damage = damage,
                distance = 2f,
                delay = delay,
                animationSpeed = 1f,
                sprite = new Sprite { name = name },
                attackAnimationName = name + "Attack",
                takeOutAnimationName = name + "TakeOut"
            };
        }

        /// <summary>
        /// A world object at (x, 1, z) with a sphere collider on the given layer.
        /// </summary>
        private static GameObject Thing(string name, float x, float z, int layer, float radius, params Type[] types)
        {
            var go = new GameObject(name, types);
            go.layer = layer;
            // Every world object stands at y 1; callers may move it afterwards, as the ground
            // does.
            go.transform.position = new Vector3(x, 1f, z);
            go.AddComponent<SphereCollider>().radius = radius;
            return go;
        }

        /// <summary>
        /// A tagged trigger to walk into, on the row of pickups at z 20.
        /// </summary>
        private static GameObject Pickup(string name, float x, string tag, params Type[] types)
        {
            GameObject go = Thing(name, x, 20f, 0, 0.5f, types);
            go.tag = tag;
            // A trigger lets the player walk into it rather than be blocked.
            go.GetComponent<SphereCollider>().isTrigger = true;
            return go;
        }
    }
}
