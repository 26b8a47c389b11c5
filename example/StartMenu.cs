/*
 * Builds the start menu scene's objects in code. It creates the UI root with its event system and
 * managers, the loading screen, notifications, HUD and every game interface, then the player,
 * cameras and skills, and last the start menu panel. Components get their fields by name through
 * Set and Add, and template objects become prefabs through EngineHost.MakePrefab. Some steps need
 * objects built earlier: the GUIManager gets the notifications and HUD once they exist, the player
 * gets the HUD's gold icon, and the menu explorer's load button is found in the system menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// La scène "StartMenu" comme son fichier de scène la décrit : l'interface du jeu (gardée d'une scène à l'autre),
    /// ses gestionnaires, le joueur, sa caméra, ses compétences et le menu de démarrage
    /// </summary>
    public static partial class Scenes
    {
        private static void StartMenu()
        {
            GameObject mainUI = Obj("MainUI", null);
            // The EventSystem lives under MainUI. Program's click command selects buttons through
            // EventSystem.current.
            Obj("EventSystem", mainUI.transform, typeof(EventSystem));
            Managers(mainUI.transform);

            mainUI.AddComponent<Canvas>();
            mainUI.AddComponent<CanvasGroup>();
            mainUI.AddComponent<GUIManager>();
            // Kept so its loadButton can be set at the end, once the SYSTEM menu exists.
            MenuExplorer explorer = mainUI.AddComponent<MenuExplorer>();

            GameObject loading = Obj("LoadingScreen", mainUI.transform, typeof(RectTransform));
            loading.AddComponent<LoadSceneManager>();
            // Program.Screen prints "loading..." while an object named LoadingLogo is active.
            Picture("LoadingLogo", loading.transform);

            GameObject notifications = Notifications(mainUI.transform);
            GameObject playerInfos = PlayerInfos(mainUI.transform, out Image moneyImage);
            // Program.Screen reads these two GUIManager fields for the HUD and notification lines.
            Set(mainUI.GetComponent<GUIManager>(), ("Notifications", notifications), ("PlayerInfos", playerInfos));

            // These roots are named INVENTORY, QUESTBOOK, OPTION, SYSTEM, DIALOG and TRADE.
            // Program.Interface finds their children by the names given in the builders below.
            Inventory(mainUI.transform);
            QuestBook(mainUI.transform);
            Options(mainUI.transform);
            SystemMenu(mainUI.transform);
            Dialog(mainUI.transform);
            Trade(mainUI.transform);
            CanvasGroup youAreDead = Obj("YouAreDead", mainUI.transform, typeof(RectTransform)).AddComponent<CanvasGroup>();
            Label("Text", youAreDead.transform, "You are dead");

            // The player receives the gold icon image that PlayerInfos returned through its out
            // parameter.
            Player(moneyImage);
            CameraRig();
            MainCamera(new Vector3(0f, 3f, -26f));
            Skills();
            SkillHud(playerInfos.transform);

            // Program.Screen looks this root up by the name "StartMenu" to list the menu buttons.
            GameObject menu = Obj("StartMenu", null, typeof(RectTransform));
            StartMenuManager manager = menu.AddComponent<StartMenuManager>();
            CheckLobbyRef lobby = menu.AddComponent<CheckLobbyRef>();
            RectTransform main = Panel("MainMenu", menu.transform);
            // Play, Load and Quit get no click handler here. They are handed to the
            // StartMenuManager and CheckLobbyRef fields below.
            Button play = ButtonObj("Play", main);
            Button load = ButtonObj("Load", main);
            ButtonObj("Options", main, manager.LaunchOptionsWindow);
            ButtonObj("Credits", main, manager.LaunchCreditsWindow);
            Button quit = ButtonObj("Quit", main);
            RectTransform credits = Panel("Credits", menu.transform);
            Label("Text", credits, "A desert action-adventure");
            ButtonObj("Back", credits, manager.ReturnToMenu);
            Set(manager, ("startButton", play.gameObject), ("loadButton", load.gameObject));
            // Set takes either name/value pairs or a single field name and value. Here
            // CheckLobbyRef receives the three buttons as one list.
            Set(lobby, "activObject", new List<GameObject> { play.gameObject, load.gameObject, quit.gameObject });
            // Finds SYSTEM/LoadGame by name, so SystemMenu must have run first; the call above
            // does that.
            Set(explorer, "loadButton", mainUI.transform.Find("SYSTEM").Find("LoadGame").gameObject);
        }

        // Les gestionnaires du jeu, sous l'interface pour la suivre d'une scène à l'autre
        private static void Managers(Transform _parent)
        {
            GameObject managers = Obj("Managers", _parent);
            managers.AddComponent<LocalizationManager>();
            // The dialogue texts are read from disk now and handed over with the loadOnStart
            // method.
            Add<TextsLoadingManager>(managers, ("loadingMethod", TextLoadingMethod.loadOnStart), ("texts", DialogueTexts()));
            QuestsManager quests = managers.AddComponent<QuestsManager>();
            // Array.Clone gives the manager its own array. The QuestInfo elements inside are still
            // the same objects as in the assets.
            quests.Quests = (QuestInfo[])s_assets.Quests.Clone();
            // The item list is a new List, so changes to it don't alter the assets' item
            // collection.
            Add<ItemManager>(managers, ("items", new List<ItemData>(s_assets.Items)), ("itemObject", ItemObjectPrefab()));
            Add<KeyBunch>(managers, ("keyBunch", new List<Key>()));
            managers.AddComponent<PlayerScenePosition>();
            // The Saver gets the button names "Save" and "Load" as strings, not button objects.
            Add<Saver>(managers, ("saveButton", "Save"), ("loadButton", "Load"));
            managers.AddComponent<SaveDataManager>();
            managers.AddComponent<TeleportationManager>();
        }

        // Les textes de dialogue du jeu (un fichier XML par langue), lus comme des TextAsset
        private static List<TextAsset> DialogueTexts()
        {
            List<TextAsset> texts = new List<TextAsset>();
            // Every .xml file in the Texts folder under Application.dataPath is read.
            // Directory.GetFiles throws if that folder does not exist.
            string[] files = System.IO.Directory.GetFiles(Application.dataPath + "/Texts", "*.xml");
            // An ordinal sort gives the same order on every machine. For example "B.xml" comes
            // before "a.xml" because 'B' (66) is below 'a' (97).
            System.Array.Sort(files, System.StringComparer.Ordinal);
            foreach (string file in files)
            {
                // Each TextAsset is named after its file without the extension, so
                // ".../Texts/Intro.xml" becomes "Intro".
                texts.Add(new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileNameWithoutExtension(file) });
            }
            return texts;
        }

        private static GameObject ItemObjectPrefab()
        {
            GameObject item = Obj("ItemObject", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Rigidbody));
            // Dropped items go on the layer named "Interactable", with a 60 second maxLifeTime.
            item.layer = LayerMask.NameToLayer("Interactable");
            Add<ItemObject>(item, ("maxLifeTime", 60f));
            return EngineHost.MakePrefab(item);
        }

        private static GameObject Notifications(Transform _parent)
        {
            GameObject notifications = Obj("Notifications", _parent, typeof(RectTransform));
            RectTransform viewport = Panel("Viewport", notifications.transform);
            // The notification template has no parent. It becomes a prefab below that the
            // NotificationSystem copies into the Viewport.
            GameObject prefab = Obj("Notification", null, typeof(RectTransform));
            Label("Text", prefab.transform);
            Picture("Icon", prefab.transform);
            // Children are added in the order Name, Background, Fill, so Fill is child index 2.
            // That is the child whose fill amount Program.Screen shows as the boss percentage.
            GameObject bigHpBar = Obj("BigHpBar", notifications.transform, typeof(RectTransform));
            Label("Name", bigHpBar.transform);
            Picture("Background", bigHpBar.transform);
            Picture("Fill", bigHpBar.transform);
            // Starts hidden. The boss line appears on screen only once something activates it.
            bigHpBar.SetActive(false);
            Add<NotificationSystem>(notifications, ("NotificationPrefab", EngineHost.MakePrefab(prefab)), ("Viewport", viewport), ("BigHpBar", bigHpBar));
            return notifications;
        }

        private static GameObject PlayerInfos(Transform _parent, out Image _moneyImage)
        {
            GameObject infos = Obj("PlayerInfos", _parent, typeof(RectTransform));
            Image health = Picture("Health", infos.transform);
            Image mana = Picture("Mana", infos.transform);
            // Program.Screen reads the gold amount from the Text named "Golds".
            Text golds = Label("Golds", infos.transform);
            _moneyImage = Picture("GoldIcon", infos.transform);
            _moneyImage.sprite = s_assets.MoneySprite;
            Add<PlayerUIInfos>(infos, ("keyImg", s_assets.KeySprite), ("health", health), ("mana", mana), ("golds", golds));

            GameObject keys = Obj("KeyFeedback", infos.transform, typeof(RectTransform));
            // KeyCount is the first Text under KeyFeedback, and Program.Screen prints it as the
            // key count.
            Label("KeyCount", keys.transform);
            Obj("KeyAnimation", keys.transform, typeof(Animator));
            keys.AddComponent<KeyFeedback>();
            GameObject bossKey = Obj("BossKeyFeedback", infos.transform, typeof(RectTransform));
            foreach (string part in new[] { "KeyBoss_Foot", "KeyBoss_Head", "KeyBoss_Body" })
            {
                // The three boss key parts all start hidden.
                Picture(part, bossKey.transform).gameObject.SetActive(false);
            }

            GameObject interact = Obj("InteractFeedback", infos.transform, typeof(RectTransform));
            Label("Text", interact.transform);
            interact.AddComponent<InteractFeedback>();
            return infos;
        }

        // Le choix des compétences sur le HUD, construit après le SkillManager qu'il lit à son démarrage
        private static void SkillHud(Transform _hud)
        {
            GameObject swap = Obj("SkillSwap", _hud, typeof(RectTransform), typeof(Animator), typeof(AudioSource), typeof(SkillSwapAnimation));
            Image fusroda = Picture("Spell_Fusroda", swap.transform);
            // Each spell image gets its own Canvas. Fusroda's sortingOrder of 1 draws it above
            // Fire, whose order stays at the default 0.
            fusroda.gameObject.AddComponent<Canvas>().sortingOrder = 1;
            Image fire = Picture("Spell_Fire", swap.transform);
            fire.gameObject.AddComponent<Canvas>();
            Add<UISkillSwap>(swap, ("firstStep", new[] { fusroda.gameObject }), ("secondStep", new[] { fire.gameObject }));

            GameObject circle = Obj("SkillCircle", _hud, typeof(RectTransform));
            RectTransform contain = Panel("Contain", circle.transform);
            // The skill slot template has no parent. It becomes the prefab that UISkillCircle
            // instantiates under Contain.
            GameObject slot = Obj("SkillSlot", null, typeof(RectTransform), typeof(Image), typeof(LayoutElement));
            Picture("Icon", slot.transform);
            Add<UISkillCircle>(circle, ("circleSkillPrefabs", EngineHost.MakePrefab(slot)), ("contain", contain.gameObject),
                ("Arrow", Panel("Arrow", circle.transform)), ("deadSensibility", 0.2f));
        }

        private static void Inventory(Transform _parent)
        {
            GameObject inventory = Obj("INVENTORY", _parent, typeof(RectTransform));
            RectTransform list = Panel("ItemList", inventory.transform);
            list.gameObject.AddComponent<ScrollRect>();
            RectTransform contain = Panel("Content", list);

            // An item line template: its Equiped image is what Program reads to mark an item as
            // equipped.
            GameObject textBox = Obj("ItemTextBox", null, typeof(RectTransform), typeof(Button), typeof(ItemBox));
            Picture("Equiped", textBox.transform);
            Label("Name", textBox.transform).gameObject.AddComponent<LocalisedText>().text = new LocalisedString(2);
            // The sorter fills ItemList/Content from this prefab, and that is the path
            // Program.Interface lists as items.
            Add<UIItemListSorter>(inventory, ("textBoxPrefabs", EngineHost.MakePrefab(textBox)), ("contain", contain));

            GameObject panel = Obj("MainInventoryPanel", inventory.transform, typeof(RectTransform));
            Text description = Label("ItemDescription", panel.transform);
            Text stats = Label("ItemStats", panel.transform);
            Obj("3DViewDisplay", panel.transform, typeof(RectTransform), typeof(RawImage));
            GameObject view = Obj("3DViewObject", panel.transform, typeof(MeshFilter), typeof(MeshRenderer));
            // The 3D preview object is scaled by 100 on every axis.
            view.transform.localScale = Vector3.one * 100f;
            UI3DView view3D = Add<UI3DView>(panel, ("zoomSpeed", 10f), ("dragSpeed", 5f), ("itemDescription", description), ("itemStats", stats));
            // The zoom buttons call the UI3DView built just above, so it must exist before them.
            ButtonObj("ZoomMore", panel.transform, view3D.ZoomMore);
            ButtonObj("ZoomLess", panel.transform, view3D.ZoomLess);
        }

        private static void QuestBook(Transform _parent)
        {
            GameObject book = Obj("QUESTBOOK", _parent, typeof(RectTransform));
            RectTransform questList = Panel("QuestList", book.transform);
            RectTransform details = Panel("Details", book.transform);
            Label("Name", details);
            Label("Description", details);
            RectTransform objectives = Panel("Objectives", details);
            objectives.gameObject.AddComponent<ScrollRect>();
            Panel("Content", objectives);

            // The quest and objective templates have no parent. Both are turned into prefabs for
            // QuestsBookUI.
            GameObject questItem = Obj("QuestItem", null, typeof(RectTransform), typeof(Button));
            Label("Name", questItem.transform);
            Picture("Progress", questItem.transform);
            GameObject objectiveItem = Obj("ObjectiveItem", null, typeof(RectTransform));
            Label("Description", objectiveItem.transform);
            RectTransform bar = Panel("Bar", objectiveItem.transform);
            Label("Progress", Picture("Fill", bar).transform);
            Add<QuestsBookUI>(book, ("QuestList", questList), ("Details", details),
                ("QuestItemPrefab", EngineHost.MakePrefab(questItem)), ("ObjectiveItemPrefab", EngineHost.MakePrefab(objectiveItem)));

            // La carte du monde, dans le livre : une image par lieu (placeholders vides) et la marque du joueur
            Image frame = Picture("WorldMap", book.transform);
            Image map = Picture("Map", frame.transform);
            // The player mark is a child of the map, so its anchoredPosition is relative to the
            // map. Program prints both.
            RectTransform mark = (RectTransform)Picture("PlayerMark", map.transform).transform;
            // Each map sprite is paired with a world size: the 400 by 400 pixel world sprite with
            // 200 by 200 units, and each 300 by 300 dungeon sprite with 100 by 100 units.
            Add<WorldMapDisplay>(frame.gameObject, ("image", map), ("playerPosition", mark),
                ("WorldMapSprite", new Sprite { name = "WorldMap", rect = new Rect(0f, 0f, 400f, 400f) }), ("sizeMapRelativeInWorld", new Vector3(200f, 1f, 200f)),
                ("PyramideSprite", new Sprite { name = "PyramideMap", rect = new Rect(0f, 0f, 300f, 300f) }), ("sizeMapRelativeInPyramid", new Vector3(100f, 1f, 100f)),
                ("Donjon2Sprite", new Sprite { name = "Donjon2Map", rect = new Rect(0f, 0f, 300f, 300f) }), ("sizeMapRelativeInDonjon2", new Vector3(100f, 1f, 100f)));
        }

        private static void Options(Transform _parent)
        {
            GameObject option = Obj("OPTION", _parent, typeof(RectTransform));
            Panel("Tabs", option.transform);
            RectTransform sliders = Panel("AudioSliders", option.transform);
            OptionsManager options = option.AddComponent<OptionsManager>();
            // The four audio sliders span -80 to 0. A Unity Slider clamps its value, so "set
            // General 10" ends at 0.
            Slider(sliders, "General", -80f, 0f, options.setMasterVolume);
            Slider(sliders, "Music", -80f, 0f, options.setMusicVolume);
            Slider(sliders, "Voices", -80f, 0f, options.setVoicesVolume);
            Slider(sliders, "Environement", -80f, 0f, options.setEnvVolume);
            RectTransform camera = Panel("CameraSliders", option.transform);
            // The camera sliders have their own ranges: 0 to 600 for X and 0 to 4 for Y.
            Slider(camera, "SensitivityX", 0f, 600f, options.setCameraSensitivityX);
            Slider(camera, "SensitivityY", 0f, 4f, options.setCameraSensitivityY);
            Dropdown language = Obj("Language", option.transform, typeof(RectTransform)).AddComponent<Dropdown>();
            // Listeners run in the order they were added: the options manager changes language
            // first, then the texts are loaded again.
            language.onValueChanged.AddListener(options.ChangeLanguage);
            language.onValueChanged.AddListener(_ => TextsLoadingManager.instance.forceLoadTexts());
            AudioMixer mixer = new AudioMixer { name = "MainMixer" };
            foreach (string volume in new[] { "MainVolume", "MusicVolume", "VoicesVolume", "EnvVolume" })
            {
                // The mixer starts with its four volume parameters at 0, before it is given to the
                // options manager.
                mixer.SetFloat(volume, 0f);
            }
            Set(options, ("mixer", mixer), ("audioSliders", sliders.transform), ("languageDropDown", language));
            // Back only hides the options interface through the GUIManager singleton.
            ButtonObj("Back", option.transform, () => GUIManager.instance.HideInterface(INTERFACE.OPTION));
        }

        private static void Slider(Transform _parent, string _name, float _min, float _max, UnityEngine.Events.UnityAction<float> _onChange)
        {
            // The slider's onChange listener runs on each value change, including those from the
            // set command.
            Slider slider = Obj(_name, _parent, typeof(RectTransform)).AddComponent<Slider>();
            slider.minValue = _min;
            slider.maxValue = _max;
            slider.onValueChanged.AddListener(_onChange);
        }

        private static void SystemMenu(Transform _parent)
        {
            GameObject system = Obj("SYSTEM", _parent, typeof(RectTransform));
            // Each system button calls a singleton when clicked, so the singleton only has to
            // exist at click time.
            ButtonObj("Resume", system.transform, () => GUIManager.instance.HideEveryHUD());
            ButtonObj("SaveGame", system.transform, () => SaveDataManager.Instance.SaveMainScene());
            ButtonObj("LoadGame", system.transform, () => SaveDataManager.Instance.LoadMainSave());
            ButtonObj("Lobby", system.transform, () => LoadSceneManager.Singleton.ReturnToLobby());
            ButtonObj("QuitGame", system.transform, () => LoadSceneManager.Singleton.LeaveApp());
        }

        private static void Dialog(Transform _parent)
        {
            GameObject dialog = Obj("DIALOG", _parent, typeof(RectTransform));
            Label("UI_PNJ_Name", dialog.transform);
            Label("UI_Dialog_Text", dialog.transform);
            // Answers are added under UI_Dialog_Answers inside this scroll. Program lists the
            // button labels under AnswersScroll.
            RectTransform scroll = Panel("AnswersScroll", dialog.transform);
            scroll.gameObject.AddComponent<ScrollRect>();
            Panel("UI_Dialog_Answers", scroll);
            GameObject answer = Obj("Answer", null, typeof(RectTransform), typeof(Button));
            Label("Text", answer.transform);
            // The answer template is made into a prefab, and its Transform is what DialogManager
            // receives.
            Add<DialogManager>(dialog, ("UIanswerPrefab", EngineHost.MakePrefab(answer).transform), ("typeSpeed", 50f));
        }

        private static void Trade(Transform _parent)
        {
            GameObject trade = Obj("TRADE", _parent, typeof(RectTransform));
            Text pnjName = Label("PNJName", trade.transform);
            Label("PlayerMoney", trade.transform);
            Label("PNJMoney", trade.transform);
            // The item list is nested in a panel named PlayerInventory. The ScrollRect goes on
            // that outer panel, which Program.Lines searches for trading lines.
            RectTransform playerList = Panel("PlayerInventoryList", Panel("PlayerInventory", trade.transform));
            playerList.parent.gameObject.AddComponent<ScrollRect>();
            RectTransform pnjList = Panel("PNJInventoryList", Panel("PNJInventory", trade.transform));
            pnjList.parent.gameObject.AddComponent<ScrollRect>();

            RectTransform box = Panel("TradeBox", trade.transform);
            Label("ObjectName", box);
            Label("NumberHolder", box);
            Label("TotalAvailable", box);
            Label("Description", box);
            ButtonObj("ValidationButton", box);
            // Less and More get no handler here. They are wired further down, once the TradeUI
            // exists.
            ButtonObj("Less", box, null, "-");
            ButtonObj("More", box, null, "+");

            // The trade line template keeps its Name, Quantity and Value labels in TradingButton
            // fields. Program joins these texts for each line.
            GameObject line = Obj("TradeLine", null, typeof(RectTransform), typeof(Button));
            Add<TradingButton>(line, ("name", Label("Name", line.transform)),
                ("quantity", Label("Quantity", line.transform)), ("value", Label("Value", line.transform)));
            TradeUI tradeUI = Add<TradeUI>(trade, ("PlayerInventoryList", playerList), ("PNJInventoryList", pnjList),
                ("textBoxPrefab", EngineHost.MakePrefab(line)), ("pnjName", pnjName.transform));
            // Less calls leClick(-1) and More calls leClick(1), so each click changes the amount
            // by one.
            box.Find("Less").GetComponent<Button>().onClick.AddListener(() => tradeUI.leClick(-1));
            box.Find("More").GetComponent<Button>().onClick.AddListener(() => tradeUI.leClick(1));
            // Close only hides the trade interface.
            ButtonObj("Close", trade.transform, () => GUIManager.instance.HideInterface(INTERFACE.TRADE));
        }
    }
}
