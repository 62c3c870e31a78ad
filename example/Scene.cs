// The host's part, which Unity plays for these scripts: builds the scene in C# (no .unity files; art
// is a blank Sprite with a name), sets the scripts' serialized fields, wires the UI buttons and the
// attack clips' events, and runs frames from typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Layer numbers are bit positions: the masks below are 1 &lt;&lt; layer, so the enemy mask is
    /// 1 &lt;&lt; 8 = 256 and the ground mask 1 &lt;&lt; 6 = 64.
    /// </summary>
    public const int GroundLayer = 6, PlayerLayer = 7, EnemyLayer = 8;

    /// <summary>
    /// Objects by name, for the button and select commands; Make overwrites an entry, so when two
    /// objects share a name, the last one made is found.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public readonly GameObject player, knight, enemy, mainCamera, skillMenu, activeSkillMenu, enemyBarCanvas;
    public readonly Image hpBar, manaBar, xpBar, enemyBar;
    public readonly Image[] slots;
    public readonly Text hpNumber;
    public readonly TextMeshProUGUI skillPoints, activePoints, sampleText;

    public static void Main()
    {
        var scene = new Scene();
        // One command per line until standard input ends.
        for (string line; (line = Console.ReadLine()) != null;) scene.Run(line);
    }

    public Scene()
    {
        // Clears the shared objects, clock, timers and input first, so a second Scene starts from
        // an empty world at frame zero.
        Host.Reset();
        // A fixed seed makes any Random.Range call give the same values on every run.
        UnityEngine.Random.InitState(1);
        // The box is centred on the pivot, so the ground at y = -0.5 with height 1 has its top at
        // y = 0; the step's top is at 0.15 + 0.3 / 2 = 0.3.
        Box(Make("Ground", null, 0, -0.5f, 0, GroundLayer), 100, 1, 100);
        Box(Make("Step", null, 8, 0.15f, 4, GroundLayer), 4, 0.3f, 1);

        var canvas = Make("Canvas");
        hpBar = Make("HPBar", canvas).AddComponent<Image>();
        hpNumber = Make("HPNumber", hpBar.gameObject).AddComponent<Text>();
        // The number under the HP bar reads its fill from this image.
        hpNumber.gameObject.AddComponent<FillValueNumber>().TargetImage = hpBar;
        manaBar = Make("ManaBar", canvas).AddComponent<Image>();
        xpBar = Make("XPBar", canvas).AddComponent<Image>();
        xpBar.fillAmount = 0;
        skillPoints = Label("SkillPoints", canvas, "0");
        activePoints = Label("ActivePoints", canvas, "0");
        var slotPanel = Make("SkillSlots", canvas);
        slots = new[] { Make("Slot1", slotPanel).AddComponent<Image>(), Make("Slot2", slotPanel).AddComponent<Image>() };
        // Set is generic, so the returned manager keeps its type for the Heal button's wiring
        // below.
        var slotManager = Set(slotPanel.AddComponent<SkillSlotManager>(), "skillSlots", slots);

        player = Make("Player", null, 0, 1, 0, PlayerLayer);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        var playerAnimator = player.AddComponent<Animator>();
        var controller = player.AddComponent<NewPlayerControlle>();
        var levels = Set(player.AddComponent<PlayerLevelSystem>(),
            "skillPointsText", skillPoints, "experienceBar", xpBar, "activeSkillPointsText", activePoints);
        var stats = Set(player.AddComponent<PlayerStatsController>(), "hpBar", hpBar, "manaBar", manaBar);
        var sword = Weapon(Make("Sword", player, 0, 0, 1));
        // Casting the int gives a LayerMask of bit 8, so the sword only looks for objects on the
        // enemy layer.
        Set(sword.gameObject.AddComponent<PlayerAttack>(), "enemyLayer", (LayerMask)(1 << EnemyLayer), "playerStatsController", stats);
        // The player's clip turns the sword on at 0 s, off at 0.6 s, and sends EndAttack to the
        // player at 0.6 s.
        AttackClip(playerAnimator, 0.6f, sword, player);

        mainCamera = Make("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        Set(mainCamera.AddComponent<isometricCamera>(), "playerTransform", player.transform, "rotation", new Vector3(45, 0, 0));

        var points = new[] { Make("Point1", null, 0, 1, 6), Make("Point2", null, 4, 1, 10), Make("Point3", null, -4, 1, 10) }
            .Select(p => p.transform).ToArray();
        var respawn = Set(Make("RespawnManager").AddComponent<RespawnManager>(), "patrolPoints", points);
        enemy = Make("Enemy", null, 0, 1, 10, EnemyLayer);
        Box(enemy, 1, 2, 1);
        enemy.AddComponent<NavMeshAgent>();
        var enemyAnimator = enemy.AddComponent<Animator>();
        Set(enemy.AddComponent<EnemyAI>(), "patrolPoints", points, "obstacleMask", (LayerMask)(1 << GroundLayer));
        enemyBarCanvas = Make("HealthBarCanvas", enemy, 0, 1.5f, 0);
        enemyBar = Make("HealthBar", enemyBarCanvas).AddComponent<Image>();
        Set(enemy.AddComponent<EnemyHealth>(), "healthBar", enemyBar, "healthBarCanvas", enemyBarCanvas.transform, "respawnManager", respawn);
        var enemySword = Weapon(Make("EnemySword", enemy, 0, 0, 1));
        Set(enemySword.gameObject.AddComponent<EnemyAttack>(), "playerLayer", (LayerMask)(1 << PlayerLayer));
        // With no holder, the enemy's clip only switches the blade; no EndAttack is sent.
        AttackClip(enemyAnimator, 0.5f, enemySword, null);

        knight = Make("Knight", null, 8, 1, 0);
        Box(knight, 0.5f, 2, 0.5f);
        knight.AddComponent<Rigidbody>();
        var knightAnimator = knight.AddComponent<Animator>();
        Set(knight.AddComponent<PlayerMovement>(), "groundCheck", Make("GroundCheck", knight, 0, -1, 0).transform, "groundLayer", (LayerMask)(1 << GroundLayer));
        // With no weapon, the knight's clip only sends EndAttack to the knight at 0.6 s.
        AttackClip(knightAnimator, 0.6f, null, knight);

        skillMenu = Make("SkillMenu", canvas);
        // Each skill button's click calls its own SkillButton.OnClick, and each one shares the
        // same level system, stats and controller.
        Button Skill(string name, SkillButton.SkillType type)
        {
            var button = Make(name, skillMenu).AddComponent<Button>();
            var skill = Set(button.gameObject.AddComponent<SkillButton>(), "skillType", type, "playerLevelSystem", levels,
                "playerStatsController", stats, "newPlayerControlle", controller, "skillButton", button);
            button.onClick.AddListener(skill.OnClick);
            return button;
        }
        var damage = Skill("Damage", SkillButton.SkillType.Damage);
        // The Speed and Health buttons are made here and handed to Damage as its nextSkillButtons.
        Set(damage.GetComponent<SkillButton>(), "nextSkillButtons",
            new[] { Skill("Speed", SkillButton.SkillType.Speed), Skill("Health", SkillButton.SkillType.Health) });
        // Hidden at start; the button command refuses any button under an inactive menu.
        skillMenu.SetActive(false);

        activeSkillMenu = Make("ActiveSkillMenu", canvas);
        var healButton = Make("Heal", activeSkillMenu).AddComponent<Button>();
        var equip = Make("Equip", activeSkillMenu).AddComponent<Button>();
        // Equip starts greyed out, so pressing it before anything enables it only prints the
        // refusal.
        equip.interactable = false;
        var heal = Set(healButton.gameObject.AddComponent<ActiveSkillButton>(), "playerLevelSystem", levels, "skillButton", healButton,
            "nextSkillButtons", new[] { equip }, "skillSlotManager", slotManager, "skillIcon", new Sprite { name = "Heal" },
            "playerStatsController", stats);
        healButton.onClick.AddListener(heal.OnClick);
        // Equip has no script of its own; its click runs the Heal skill's ApplySkillEffect.
        equip.onClick.AddListener(heal.ApplySkillEffect);
        activeSkillMenu.SetActive(false);
        // Set after both menus exist, because the controller is given the finished menus.
        Set(controller, "skillMenu", skillMenu, "activeSkillMenu", activeSkillMenu, "skillSlotManager", slotManager);

        var sample = Make("DropdownSample", canvas);
        var dropdown = Make("Dropdown", sample).AddComponent<TMP_Dropdown>();
        var withPlaceholder = Make("DropdownWithPlaceholder", sample).AddComponent<TMP_Dropdown>();
        // -1 leaves this dropdown with no option picked.
        withPlaceholder.value = -1;
        sampleText = Label("SampleText", sample, "");
        var dropdownSample = Set(sample.AddComponent<DropdownSample>(), "text", sampleText,
            "dropdownWithoutPlaceholder", dropdown, "dropdownWithPlaceholder", withPlaceholder);
        Make("Submit", sample).AddComponent<Button>().onClick.AddListener(dropdownSample.OnButtonClick);

        // One frame runs Start on every active, enabled script, so the first command meets started
        // scripts.
        Host.Step();
    }

    /// <summary>
    /// Position is set after parenting, so x, y and z are local to the parent; for example, Sword
    /// at (0, 0, 1) under the player at (0, 1, 0) sits at (0, 1, 1).
    /// </summary>
    public GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        objects[name] = g;
        return g;
    }

    TextMeshProUGUI Label(string name, GameObject parent, string text)
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static BoxCollider Box(GameObject g, float width, float height, float depth)
    {
        // Only the size is set; the box stays centred on the object's pivot, so the enemy's 2-tall
        // box at y = 1 spans y = 0 to 2.
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    /// <summary>A blade in front of its holder: a trigger, off until a swing switches it on.</summary>
    static BoxCollider Weapon(GameObject blade)
    {
        // 1.2 deep along the holder's forward axis, placed by the caller 1 unit ahead of it.
        var box = Box(blade, 0.3f, 0.3f, 1.2f);
        box.isTrigger = true;
        box.enabled = false;
        return box;
    }

    /// <summary>The Attack clip's events: the weapon is on from its start to its end, then EndAttack.</summary>
    static void AttackClip(Animator animator, float length, Collider weapon, GameObject holder)
    {
        if (weapon != null)
        {
            // At the clip's start, the blade is switched on and ResetDamageFlag goes to every
            // script on the blade.
            animator.AddClipStep("Attack", 0, () => { weapon.enabled = true; weapon.gameObject.SendMessage("ResetDamageFlag"); });
            // Added before EndAttack at the same time, so the blade's off step runs first in that
            // frame.
            animator.AddClipStep("Attack", length, () => weapon.enabled = false);
        }
        if (holder != null) animator.AddClipStep("Attack", length, () => holder.SendMessage("EndAttack"));
    }

    /// <summary>Sets serialized fields by name, as the scene file would.</summary>
    static T Set<T>(T component, params object[] fields)
    {
        // Fields come in name and value pairs; an odd count throws IndexOutOfRangeException and a
        // name that T does not declare throws NullReferenceException.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        return component;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step();
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same in every locale; bad text throws FormatException,
    /// which Run turns into an unknown command.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Echoes the line, then either feeds one command's input into frames or prints a report; a
    /// wrong word or argument count falls out of the switch to the unknown-command message.
    /// </summary>
    public void Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a.FirstOrDefault())
            {
                case null:
                    return;
                // IsDefined rejects numeric text such as "7", which TryParse would accept as a
                // KeyCode.
                case "key" when a.Length == 2 && Enum.TryParse(a[1], out KeyCode key) && Enum.IsDefined(key):
                    // Host.Step clears keys down at the end of the frame, so a key is down for
                    // this one frame only.
                    Input.keysDown.Add(key);
                    Frames(1);
                    return;
                case "move" when a.Length == 4:
                    Input.axes["Horizontal"] = Number(a[1]);
                    Input.axes["Vertical"] = Number(a[2]);
                    // The axes stay held for the given count of frames; for example, "move 1 0 50"
                    // holds right for 50 frames, which is 1 s at 0.02 s a frame.
                    Frames(int.Parse(a[3]));
                    Input.axes.Clear();
                    return;
                case "mouse" when a.Length == 3:
                    Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0);
                    Frames(1);
                    return;
                case "click" when a.Length == 1:
                    Input.mouseButtonsDown.Add(0);
                    Frames(1);
                    return;
                case "button" when a.Length == 2:
                    // g is only read when the lookup succeeds, because a null button
                    // short-circuits the check below first.
                    var button = objects.TryGetValue(a[1], out var g) ? g.GetComponent<Button>() : null;
                    if (button == null || !g.activeInHierarchy || !button.interactable)
                        Console.WriteLine($"Button {a[1]} is not shown or not interactable");
                    else
                        button.onClick.Invoke();
                    // The frame runs even when the press is refused.
                    Frames(1);
                    return;
                // The guard sends any name that is not a dropdown to the unknown-command message.
                case "select" when a.Length == 3 && objects.TryGetValue(a[1], out var d) && d.GetComponent<TMP_Dropdown>() != null:
                    d.GetComponent<TMP_Dropdown>().value = int.Parse(a[2]);
                    Frames(1);
                    return;
                case "wait" when a.Length == 2:
                    // Seconds become frames: "wait 1" is 1 / 0.02 = 50 frames and "wait 0.5" is
                    // 25.
                    Frames((int)Math.Round(Number(a[1]) / Time.deltaTime));
                    return;
                case "show" when a.Length == 1:
                    Show();
                    return;
            }
        }
        catch (FormatException)
        {
        }
        // Reached when no case matched, when a guard failed, or when a number did not parse.
        Console.WriteLine("Unknown command: " + line);
    }

    static string Where(GameObject g) => $"{g.transform.position} facing {Degrees(g.transform.rotation.eulerAngles.y)}";

    /// <summary>
    /// Rounds before taking the remainder, so 359.6 degrees shows as 0, not 360.
    /// </summary>
    static double Degrees(float angle) => Math.Round(angle) % 360;

    /// <summary>
    /// For example, a fill of 0.25 prints as 25%.
    /// </summary>
    static string Percent(Image bar) => $"{bar.fillAmount * 100:F0}%";

    /// <summary>
    /// Reads the menu's own flag, not whether its parents are active.
    /// </summary>
    static string Shown(GameObject menu) => menu.activeSelf ? "open" : "hidden";

    void Show()
    {
        var view = mainCamera.transform.rotation.eulerAngles;
        var enemyAnimator = enemy.GetComponent<Animator>();
        // The first true bool wins, in the order run, walk, idle; a bool that was never set reads
        // false, so "none" means none is true.
        string state = enemyAnimator.GetBool("isRunning") ? "run" : enemyAnimator.GetBool("isWalking") ? "walk"
            : enemyAnimator.GetBool("isIdle") ? "idle" : "none";
        Console.WriteLine($"Player {Where(player)}{(player.activeSelf ? "" : ", inactive")}");
        Console.WriteLine($"Knight {Where(knight)}");
        Console.WriteLine($"Camera {mainCamera.transform.position} pitch {Degrees(view.x)} yaw {Degrees(view.y)}");
        Console.WriteLine($"HP bar {Percent(hpBar)} (number {hpNumber.text}), mana bar {Percent(manaBar)}, XP bar {Percent(xpBar)}");
        Console.WriteLine($"Skill points {skillPoints.text}, active skill points {activePoints.text}");
        Console.WriteLine($"Skill menu {Shown(skillMenu)}, active skill menu {Shown(activeSkillMenu)}");
        // A slot with no sprite prints "empty"; the Heal icon prints its name, "Heal".
        Console.WriteLine("Slots: " + string.Join(", ", slots.Select(s => s.sprite?.name ?? "empty")));
        Console.WriteLine($"Enemy {Where(enemy)}, {(enemy.activeSelf ? "active" : "inactive")}, health bar {Percent(enemyBar)} "
            + $"turned to {Degrees(enemyBarCanvas.transform.rotation.eulerAngles.y)}, {state}");
        Console.WriteLine("Dropdown sample: " + sampleText.text);
    }
}
