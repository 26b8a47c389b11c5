/*
 * Runs the game from typed lines. Main starts the scenes, prints the command help and the first
 * screen, then reads standard input until the game quits or input ends. Each line goes to Run,
 * which turns it into engine time, input state or a UI action. Run returns an error text or null.
 * After a line that works, Screen rebuilds a text view of the scene, HUD, notifications,
 * projectiles, enemies, menu and open interfaces from the live objects. Because Run advances
 * frames before Screen reads, the printed view already shows the effect of the input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// L'hôte : lance le jeu, lit les entrées du joueur ligne à ligne et affiche ce que montre l'écran après chacune
    /// </summary>
    public static class Program
    {
        public const string Help =
            "frames N | seconds S | press B | hold B | release B | axis A V | key K | scroll V | click NAME | set NAME VALUE | goto NAME | anim EVENT";

        public static void Main()
        {
            // Both the default and the current culture become invariant, so floats joined into
            // strings (hp, mana, slider values) always print with a dot, whatever the machine's
            // locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Start();
            Console.WriteLine(Help);
            Console.WriteLine(Screen());

            string line;
            // The loop stops on whichever comes first: Application.HasQuit turns true, or ReadLine
            // returns null at the end of input.
            while (!Application.HasQuit && (line = Console.ReadLine()) != null)
            {
                // Blank lines and lines starting with '#' are skipped without echo or frame step,
                // so an input script can carry its own remarks.
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                string error = Run(line);
                // A failed line prints only its error and not the screen, because nothing was
                // applied or stepped.
                Console.WriteLine(error ?? Screen());
            }
        }

        // Joue une ligne d'entrée ; renvoie l'erreur de saisie s'il y en a une
        public static string Run(string _line)
        {
            // Splits into at most two parts: the command word and the rest. For example "set Music
            // -20" gives words[0] = "set" and arg = "Music -20".
            string[] words = _line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // Input commands break to the single frame step at the end. frames and seconds return
            // early because they already advance time themselves.
            switch (words[0])
            {
                case "frames":
                    if (!int.TryParse(arg, out int frames))
                    {
                        return "frames needs a whole number";
                    }
                    // Plays exactly the typed number of frames. A non-integer such as "2.5" is
                    // rejected by int.TryParse.
                    EngineHost.Step(frames);
                    return null;
                case "seconds":
                    if (!Number(arg, out float seconds))
                    {
                        return "seconds needs a number";
                    }
                    EngineHost.Seconds(seconds);
                    return null;
                case "press":
                // "key" is only another spelling of "press".
                case "key":
                    Input.Press(arg);
                    break;
                case "hold":
                    Input.Hold(arg);
                    break;
                case "release":
                    Input.Release(arg);
                    break;
                case "axis":
                    // "axis Horizontal 0.5" gives the name "Horizontal" and the value 0.5. Any
                    // words after the second are ignored.
                    string[] axis = arg.Split(' ');
                    if (axis.Length < 2 || !Number(axis[1], out float axisValue))
                    {
                        return "axis needs a name and a number";
                    }
                    Input.SetAxis(axis[0], axisValue);
                    break;
                case "scroll":
                    if (!Number(arg, out float scroll))
                    {
                        return "scroll needs a number";
                    }
                    // Only the vertical scroll is set; x stays 0.
                    Input.mouseScrollDelta = new Vector2(0f, scroll);
                    break;
                case "click":
                    Button button = FindButton(arg);
                    if (button == null)
                    {
                        return "no button \"" + arg + "\" on screen";
                    }
                    // Le pointeur enfoncé sélectionne le bouton ; relâché une frame plus tard, il clique
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button.gameObject);
                    EngineHost.Step();
                    button.Click();
                    break;
                case "set":
                    string[] control = arg.Split(' ');
                    if (control.Length < 2)
                    {
                        return "set needs a name and a value";
                    }
                    // Takes the first active and enabled Selectable with that exact object name.
                    // With none, the match below fails and the line reports an error.
                    Selectable selectable = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(c => c.isActiveAndEnabled && c.name == control[0]);
                    if (selectable is Slider slider)
                    {
                        if (!Number(control[1], out float sliderValue))
                        {
                            return "the slider \"" + control[0] + "\" needs a number";
                        }
                        slider.value = sliderValue;
                    }
                    else if (selectable is Dropdown dropdown)
                    {
                        // The dropdown takes the index of the option whose text equals the value.
                        // With options "A" and "B", "set Language B" gives 1.
                        dropdown.value = dropdown.options.FindIndex(o => o.text == control[1]);
                    }
                    else
                    {
                        return "no slider or list \"" + control[0] + "\" on screen";
                    }
                    break;
                case "goto":
                    GameObject target = GameObject.Find(arg);
                    // A named object alone is not enough: with no PlayerManager instance, goto is
                    // refused.
                    if (target == null || PlayerManager.Instance == null)
                    {
                        return "nothing named \"" + arg + "\" here";
                    }
                    Animations.MoveTo(target.transform);
                    break;
                case "anim":
                    // Play returns false for an event name it does not know, which becomes the
                    // error.
                    if (!Animations.Play(arg))
                    {
                        return "no animation event \"" + arg + "\"";
                    }
                    break;
                default:
                    // An unknown command returns the full help line and plays no frame.
                    return "unknown input: " + Help;
            }
            // One frame after each applied input lets scripts and UI react before Screen reads
            // them.
            EngineHost.Step();
            return null;
        }

        // Un nombre tapé, avec le point pour séparateur décimal
        private static bool Number(string _text, out float _value)
        {
            // NumberStyles.Float with the invariant culture accepts a sign, a dot and an exponent.
            // "1,5" fails and "-2e1" gives -20.
            return float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out _value);
        }

        // Le bouton visible qui porte ce nom ou ce libellé ; "PARENT/NAME" le cherche sous l'objet PARENT
        private static Button FindButton(string _name)
        {
            // Only buttons that are both active and enabled can be clicked.
            Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled).ToArray();
            int slash = _name.IndexOf('/');
            // slash > 0 means a leading '/' is not a parent separator. "MainMenu/Play" keeps
            // buttons with an ancestor named MainMenu and then searches for "Play".
            if (slash > 0)
            {
                string parent = _name.Substring(0, slash);
                buttons = buttons.Where(b => Under(b.transform, parent)).ToArray();
                _name = _name.Substring(slash + 1);
            }
            // An object name match wins over a label match. Labels are trimmed, so a label " Play
            // " matches "Play".
            return buttons.FirstOrDefault(b => b.name == _name) ?? buttons.FirstOrDefault(b => Label(b.transform).Trim() == _name);
        }

        private static bool Under(Transform _t, string _parent)
        {
            // Starts at the parent, so the button's own name never counts as its parent. Every
            // ancestor up to the root is checked.
            for (Transform t = _t.parent; t != null; t = t.parent)
            {
                if (t.name == _parent)
                {
                    return true;
                }
            }
            return false;
        }

        private static string Label(Transform _t)
        {
            // The first Text on the object or its children. An object without one gives an empty
            // label.
            Text text = _t.GetComponentInChildren<Text>();
            return text != null ? text.text : "";
        }

        // Ce que montre l'écran : la scène, le HUD, les notifications, l'interface ouverte et son contenu
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            // The scene name comes first. Every later part starts with "\n", so each part is a
            // line of its own.
            sb.Append("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            PlayerManager player = PlayerManager.Instance;
            if (player != null && player.gameObject.activeInHierarchy)
            {
                Vector3 p = player.transform.position;
                // "0.#" keeps at most one decimal: x = 12.34 prints as 12.3 and 5 prints as 5.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "  player at ({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z));
                if (player.Animator.GetBool("dead"))
                {
                    sb.Append("  DEAD");
                }
            }
            // GameObject.Find only sees active objects, so "loading..." appears only while the
            // LoadingLogo is shown.
            if (GameObject.Find("LoadingLogo") != null)
            {
                sb.Append("\nloading...");
            }
            GUIManager gui = GUIManager.instance;
            // The HUD block needs both an active PlayerInfos and a player, because it reads the
            // player's stats.
            if (gui != null && gui.PlayerInfos.activeInHierarchy && player != null)
            {
                sb.Append("\nhud: hp " + player.Info.Health + "/" + player.Info.HealthMax + "  mana " + player.Info.Mana + "/" + player.Info.ManaMax
                    + "  gold " + gui.PlayerInfos.GetComponent<PlayerUIInfos>().GetComponentsInChildren<Text>().First(t => t.name == "Golds").text
                    + "  keys " + gui.PlayerInfos.transform.Find("KeyFeedback").GetComponentInChildren<Text>().text);
                SkillManager skills = SkillManager.Instance;
                if (skills != null && skills.SelectedSkill != null)
                {
                    sb.Append("\nskill: " + skills.SelectedSkill.Sprite.name + (skills.SelectedSkill.IsActive ? " (active)" : "")
                        + (skills.ExplosiveBreathLock ? "  breath unlocked" : "") + (skills.FireballLock ? "  fireball unlocked" : ""));
                }
                // The true argument also finds an inactive Text. The prompt line is printed only
                // when its text is not empty.
                Text prompt = gui.PlayerInfos.transform.Find("InteractFeedback").GetComponentInChildren<Text>(true);
                if (prompt != null && prompt.text.Length > 0)
                {
                    sb.Append("\nprompt: " + prompt.text);
                }
            }
            if (gui != null && gui.Notifications.activeInHierarchy)
            {
                // Each active child of the notification viewport is one notification, printed with
                // its first Text.
                foreach (Transform n in NotificationSystemViewport())
                {
                    sb.Append("\nnotification: " + Label(n));
                }
            }
            foreach (FireBall ball in UnityEngine.Object.FindObjectsOfType<FireBall>())
            {
                Vector3 b = ball.transform.position;
                sb.Append(string.Format(CultureInfo.InvariantCulture, "\nfireball at ({0:0.#}, {1:0.#}, {2:0.#}){3}", b.x, b.y, b.z, ball.isTargeting ? " aiming" : ""));
            }
            GameObject bigHpBar = gui != null ? gui.Notifications.transform.Find("BigHpBar").gameObject : null;
            if (bigHpBar != null && bigHpBar.activeInHierarchy)
            {
                // The percentage is the fill image on the bar's third child: fillAmount 0.456
                // gives 46%.
                sb.Append("\nboss: " + bigHpBar.GetComponentInChildren<Text>().text + " " + Mathf.Round(bigHpBar.transform.GetChild(2).GetComponent<Image>().fillAmount * 100f) + "%");
            }
            foreach (EnnemyHealthUI bar in UnityEngine.Object.FindObjectsOfType<EnnemyHealthUI>())
            {
                // Only enemy bars within 30 units of the player are listed, and none without a
                // player.
                if (player != null && Vector3.Distance(bar.transform.position, player.transform.position) < 30f)
                {
                    Image fill = (Image)Build.Get(bar, "healthBar");
                    Image locked = (Image)Build.Get(bar, "lockFeedback");
                    sb.Append("\nenemy " + bar.transform.parent.name + ": " + bar.transform.parent.GetComponentInChildren<TextMesh>().text + " " + Mathf.Round(fill.fillAmount * 100f) + "%"
                        + (locked.gameObject.activeSelf ? " (locked)" : ""));
                }
            }
            // Lists the labels of the start menu's active buttons in hierarchy order, joined by "
            // | ".
            GameObject menu = GameObject.Find("StartMenu");
            if (menu != null)
            {
                sb.Append("\nmenu: " + Buttons(menu.transform));
            }
            if (gui != null)
            {
                // Each enum value from INVENTORY up to but excluding nmbInterfaces is checked.
                // Every open interface adds its own line.
                for (INTERFACE i = INTERFACE.INVENTORY; i < INTERFACE.nmbInterfaces; i++)
                {
                    if (gui.IsOpen(i))
                    {
                        sb.Append("\nopen: " + i + Interface(i, gui.getInterfaceGO(i).transform));
                    }
                }
            }
            return sb.ToString();
        }

        private static IEnumerable<Transform> NotificationSystemViewport()
        {
            Transform viewport = (Transform)Build.Get(NotificationSystem.instance, "Viewport");
            // Enumerating a Transform yields its direct children only.
            return viewport.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy);
        }

        private static string Buttons(Transform _root)
        {
            return string.Join(" | ", _root.GetComponentsInChildren<Button>().Select(b => Label(b.transform)));
        }

        private static string Texts(Transform _root)
        {
            // Empty texts are dropped and line breaks become spaces, so one interface keeps to its
            // own few lines.
            return string.Join(" | ", _root.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.text.Replace("\n", " ")));
        }

        private static string Interface(INTERFACE _i, Transform _ui)
        {
            // Dialog, trade, inventory, quest book and options get their own layout. Any other
            // open interface just lists its button labels.
            switch (_i)
            {
                case INTERFACE.DIALOG:
                    return "\n  " + _ui.Find("UI_PNJ_Name").GetComponent<Text>().text + ": " + _ui.Find("UI_Dialog_Text").GetComponent<Text>().text
                        + "\n  answers: " + Buttons(_ui.Find("AnswersScroll"));
                case INTERFACE.TRADE:
                    return "\n  " + _ui.Find("PNJName").GetComponent<Text>().text + " " + _ui.Find("PNJMoney").GetComponent<Text>().text + ": "
                        + Lines(_ui.Find("PNJInventory")) + "\n  you " + _ui.Find("PlayerMoney").GetComponent<Text>().text + ": "
                        + Lines(_ui.Find("PlayerInventory")) + "\n  box: " + Texts(_ui.Find("TradeBox"));
                case INTERFACE.INVENTORY:
                    // Each child of ItemList/Content is one item. It is marked equipped when its
                    // Equiped image has an alpha above 0.
                    return "\n  items: " + string.Join(" | ", _ui.Find("ItemList/Content").Cast<Transform>().Select(b => Label(b)
                        + (b.Find("Equiped").GetComponent<Image>().color.a > 0f ? " (equipped)" : ""))) + "\n  selected: " + Texts(_ui.Find("MainInventoryPanel"));
                case INTERFACE.QUESTBOOK:
                    RectTransform map = _ui.Find("WorldMap/Map") as RectTransform;
                    Vector2 mark = ((RectTransform)map.Find("PlayerMark")).anchoredPosition;
                    return "\n  quests: " + Texts(_ui.Find("QuestList")) + "\n  details: " + Texts(_ui.Find("Details"))
                        + string.Format(CultureInfo.InvariantCulture, "\n  map: {0} {1:0.#}x{2:0.#} at ({3:0.#}, {4:0.#}), player mark at ({5:0.#}, {6:0.#})", map.GetComponent<Image>().sprite.name,
                        map.sizeDelta.x, map.sizeDelta.y, map.anchoredPosition.x, map.anchoredPosition.y, mark.x, mark.y);
                case INTERFACE.OPTION:
                    Dropdown language = _ui.GetComponentInChildren<Dropdown>();
                    return "\n  " + string.Join("  ", _ui.GetComponentsInChildren<Slider>().Select(s => s.name + " " + s.value))
                        + "  language " + (language.options.Count > language.value ? language.options[language.value].text : "");
                default:
                    return ": " + Buttons(_ui);
            }
        }

        private static string Lines(Transform _list)
        {
            // Each trading line is its texts joined by spaces. Lines are separated by " | ".
            return string.Join(" | ", _list.GetComponentsInChildren<TradingButton>().Select(b => string.Join(" ", b.GetComponentsInChildren<Text>().Select(t => t.text))));
        }
    }
}
